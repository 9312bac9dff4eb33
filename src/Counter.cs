/*
 * Countdown overlay. StartCounter stores an optional callback, enables the animator, and shows 3.
 * LowerNumber decrements the shown number, Tap plays the tick sound, and CounterFinished hides the
 * overlay and invokes the stored callback. Those three are public methods for other code to call
 * as the countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    public Text numberText;
    public Animator animator;
    public AudioSource sound;

    private int currentNumber;

    private System.Action counterFinishedCallback;

    public void LowerNumber()
    {
        currentNumber--;
        numberText.text = currentNumber.ToString();
    }

    public void StartCounter(System.Action _callback = null)
    {
        // Replaces any earlier callback. Null is allowed and is skipped when the counter finishes.
        counterFinishedCallback = _callback;
        animator.SetBool("Enabled", true);
        currentNumber = 3;
        numberText.text = currentNumber.ToString();
    }

    public void Tap()
    {
        sound.Play();
    }

    public void CounterFinished()
    {
        animator.SetBool("Enabled", false);

        if (counterFinishedCallback != null)
        {
            counterFinishedCallback();
        }
    }
}
