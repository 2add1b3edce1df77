using UnityEngine;

/// <summary>
/// An on-screen button that acts every frame while it is held: gas accelerates, left and right
/// steer. Releasing it brakes or ends the turn.
/// </summary>
public class HoldButton : MonoBehaviour
{
    public enum ButtonType { gas, left, right }

    [SerializeField]
    ButtonType buttonType;

    bool pressed;

    public void StartPress()
    {
        pressed = true;
    }

    public void StopPress()
    {
        pressed = false;
        if (buttonType == ButtonType.gas)
        {
            MainManager.instance.gameManager.DoCarBrake();
        }
        else
        {
            MainManager.instance.gameManager.DoCarEndTurn();
        }
    }

    void Update()
    {
        if (!pressed)
            return;

        switch (buttonType)
        {
            case ButtonType.gas:
                MainManager.instance.gameManager.DoCarAccelerate();
                break;
            case ButtonType.left:
                MainManager.instance.gameManager.DoCarTurnLeftButton();
                break;
            case ButtonType.right:
                MainManager.instance.gameManager.DoCarTurnRightButton();
                break;
        }
    }
}
