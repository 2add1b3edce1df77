using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen, panel or label of the UI that scripts show, hide and write to.
/// </summary>
public class UIElement : MonoBehaviour
{
    [SerializeField]
    Text text;

    public void SetActive()
    {
        gameObject.SetActive(true);
    }

    public void SetInactive()
    {
        gameObject.SetActive(false);
    }

    public void SetText(string value)
    {
        text.text = value;
    }

    public void SetValue(int value)
    {
        SetText(value.ToString());
    }
}
