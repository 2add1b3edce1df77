using UnityEngine;

/// <summary>
/// The values kept between sessions.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public SavedInt highScore = new SavedInt("HighScore");
    public SavedInt gameplayCount = new SavedInt("GameplayCount");
    // 0 steers with the on-screen buttons, 1 tilts the phone.
    public SavedInt userControl = new SavedInt("UserControl");
    public SavedInt totalCoins = new SavedInt("TotalCoins");
}
