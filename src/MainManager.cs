using UnityEngine;

/// <summary>
/// The scene's entry point. Holds the managers that every script reaches through instance, sets up
/// ads and leaderboards, and switches between the title screen and a run.
/// </summary>
public class MainManager : MonoBehaviour
{
    public static MainManager instance;

    public GameManager gameManager;
    public SaveManager saveManager;
    public UIManager uiManager;
    public SoundManager soundManager;
    public AdmobManager admobManager;
    public LeaderboardsManager leaderManager;
    public RateManager rateManager;
    public PurchasesManager purchasesManager;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        admobManager.Init();
        // GameManager.SetGameOver shows the banner, so it is requested once here.
        admobManager.RequestBanner();
        leaderManager.Init();
        ShowTitleScreen();
    }

    public void StartGame()
    {
        uiManager.titleScreen.SetInactive();
        uiManager.endScreen.SetInactive();
        uiManager.inGamePanel.SetActive();
        gameManager.StartGame();
    }

    public void ShowTitleScreen()
    {
        uiManager.inGamePanel.SetInactive();
        uiManager.pausePanel.SetInactive();
        uiManager.endScreen.SetInactive();
        uiManager.titleScreen.SetActive();
    }
}
