/*
 * Animates the coin counters. ClaimCoins queues mission rewards and keeps the animator's
 * ClaimNumber equal to the queue length. SetClaimAmount dequeues the oldest reward and counts the
 * current label up to it over half a second. StartTransfer moves the current amount into the total
 * over one second, then stores the total in GameManager and saves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsUI : MonoBehaviour
{
    public Text currentCoinsText;
    public Text totalCoinsText;
    public Animator animator;

    Coroutine claimRoutine;
    int currentClaimAmount;

    /// <summary>
    /// Pending reward amounts, oldest first. The queue is created in Start, so ClaimCoins and
    /// SetClaimAmount must run after Start.
    /// </summary>
    Queue<int> amountQueue;

    private void Start()
    {
        amountQueue = new Queue<int>();
    }

    public void StartTransfer()
    {
        StartCoroutine(C_Transfer());
    }

    public void ClaimCoins(int amount)
    {
        amountQueue.Enqueue(amount);
        animator.SetInteger("ClaimNumber", amountQueue.Count);
    }

    public void SetClaimAmount()
    {
        // Dequeue throws on an empty queue, so this must only be called while at least one claim
        // is queued.
        StartCoroutine(C_Claim(amountQueue.Dequeue()));
        animator.SetInteger("ClaimNumber", amountQueue.Count);
    }

    IEnumerator C_Claim(int amount)
    {
        float duration = 0.5f;

        for(float f = 0; f <= 1; f+= Time.deltaTime / duration)
        {
            // CeilToInt shows at least 1 as soon as progress starts. For example, amount 10 at f
            // 0.05 gives 0.5, which shows as 1.
            currentCoinsText.text = Mathf.CeilToInt(Mathf.Lerp(0, amount, f)).ToString();
            yield return null;
        }

        // The loop can stop short of f = 1, so the exact amount is written afterwards.
        currentCoinsText.text = amount.ToString();
    }


    IEnumerator C_Transfer()
    {
        float duration = 1f;
        // Both starting values are parsed from the labels, so the labels must hold plain integers;
        // int.Parse throws otherwise.
        int currentCoins = int.Parse(currentCoinsText.text);
        int totalCoins = int.Parse(totalCoinsText.text);


        for (float f = 0; f <= 1; f += Time.deltaTime / duration)
        {

            // The total rounds up and the current amount rounds down. For example, a total of 100
            // and current 7 at f 0.5 show 104 and 3.
            totalCoinsText.text = Mathf.CeilToInt(Mathf.Lerp(totalCoins, totalCoins + currentCoins, f)).ToString();
            currentCoinsText.text = Mathf.FloorToInt(Mathf.Lerp(currentCoins, 0, f)).ToString();

            yield return null;
        }

        totalCoinsText.text = (totalCoins + currentCoins).ToString();
        currentCoinsText.text = "0";
        // The final total is copied to GameManager before saving, because SaveCoins writes
        // GameManager's field.
        GameManager.Instance.totalCoinsCollected = totalCoins + currentCoins;
        GameManager.Instance.SaveCoins();
    }
}
