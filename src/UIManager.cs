using UnityEngine;

/// <summary>
/// Holds the screens, panels, buttons and labels that the managers show and write to.
/// </summary>
public class UIManager : MonoBehaviour
{
    public UIElement titleScreen;
    public UIElement inGamePanel;
    public UIElement pausePanel;
    public UIElement notifsPanel;
    public UIElement extraTimeMessage;
    public UIElement collisionAnim;
    public PauseCounter pauseCounter;

    public HoldButton gasButton;
    public HoldButton leftButton;
    public HoldButton rightButton;

    public EndScreen endScreen;
    public UIElement inGameScore;
    public UIElement inGameTime;

    [SerializeField]
    GameObject collectedCoinIcon;
    [SerializeField]
    float collectedCoinTime = 0.5f;

    /// <summary>
    /// Shows a coin icon at the screen point where a coin was collected, for a short while.
    /// </summary>
    public void AddCollectedCoin(Vector3 screenPos)
    {
        GameObject icon = Instantiate(collectedCoinIcon);
        icon.transform.parent = transform;
        icon.transform.position = screenPos;
        Destroy(icon, collectedCoinTime);
    }
}
