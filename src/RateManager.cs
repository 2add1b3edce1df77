using UnityEngine;

/// <summary>
/// The prompt that asks the player to rate the game. The answer is saved, so GameManager asks again
/// at later play counts only after Later.
/// </summary>
public class RateManager : MonoBehaviour
{
    public enum RateStatus { NotAsked, Later, Rated }

    [SerializeField]
    UIElement ratePanel;
    [SerializeField]
    string storePageURL = "YOUR_STORE_PAGE_URL";

    public RateStatus rateStatus
    {
        get { return (RateStatus)PlayerPrefs.GetInt("RateStatus", 0); }
        private set { PlayerPrefs.SetInt("RateStatus", (int)value); }
    }

    public void SetActive()
    {
        ratePanel.SetActive();
    }

    public void RateNow()
    {
        Application.OpenURL(storePageURL);
        Answer(RateStatus.Rated);
    }

    public void RateLater()
    {
        Answer(RateStatus.Later);
    }

    void Answer(RateStatus status)
    {
        rateStatus = status;
        ratePanel.SetInactive();
        MainManager.instance.gameManager.ShowEndScreen();
    }
}
