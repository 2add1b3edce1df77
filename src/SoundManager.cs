using UnityEngine;

/// <summary>
/// The game's sound effects.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public GameSound collisionCar;
    public GameSound explosionCar;
    public GameSound gameOver;
    public GameSound extraTime;
    public GameSound collectCoin;
}
