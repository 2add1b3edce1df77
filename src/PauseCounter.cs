using System.Collections;
using UnityEngine;

/// <summary>
/// The countdown shown after the pause panel's resume: 3, 2, 1 a second apart, then the run goes on.
/// </summary>
public class PauseCounter : UIElement
{
    [SerializeField]
    int countFrom = 3;

    public void StartCounter()
    {
        SetActive();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        for (int i = countFrom; i > 0; i--)
        {
            SetValue(i);
            yield return new WaitForSeconds(1f);
        }
        SetInactive();
        MainManager.instance.gameManager.ResumeGame();
    }
}
