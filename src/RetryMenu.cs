/*
 * Sets the retry menu's two labels depending on whether ads have been removed, offering a plain
 * continue or an ad-gated one.
 */
using UnityEngine;
using UnityEngine.UI;

public class RetryMenu : MonoBehaviour
{
    public CanvasGroup CanvasGroup;

    public Text continueText;
    public Text noThanksText;

    public void UpdateTexts ()
    {
        if (GameManager.Instance.HasRemovedAds)
        {
            continueText.text = "CONTINUE";
            noThanksText.text = "EXIT";
        }
        else
        {
            continueText.text = "WATCH AD TO CONTINUE";
            noThanksText.text = "NO, THANKS";
        }
    }
}
