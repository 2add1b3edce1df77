using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game over screen with the run's score and the best score.
/// </summary>
public class EndScreen : UIElement
{
    [SerializeField]
    Text highScoreText;

    public void ShowScreen(int score, int highScore)
    {
        SetActive();
        SetValue(score);
        highScoreText.text = highScore.ToString();
    }
}
