using UnityEngine;

/// <summary>
/// One sound effect, played from its AudioSource.
/// </summary>
public class GameSound : MonoBehaviour
{
    [SerializeField]
    AudioSource audioSource;

    public void PlaySound()
    {
        audioSource.Play();
    }
}
