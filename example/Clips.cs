using System.Collections;
using UnityEngine;

// Stand-ins for the scenes' animation clips: each fires the animation events that the game's scripts expect.

// The counter's clip: a tap each second while it counts 3, 2, 1, then CounterFinished.
public class CounterClip : MonoBehaviour
{
    private Animator animator;
    private bool running;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (!running && animator.GetBool("Enabled"))
        {
            StartCoroutine(CountDown());
        }
    }

    IEnumerator CountDown()
    {
        running = true;
        for (int i = 0; i < 3; i++)
        {
            if (i > 0)
            {
                gameObject.SendMessage("LowerNumber");
            }
            gameObject.SendMessage("Tap");
            yield return new WaitForSeconds(1);
        }
        gameObject.SendMessage("CounterFinished");
        running = false;
    }
}

// The coins panel's clip: counts up each claim, then transfers it; transfers the run's coins when gameplay ends.
public class CoinsClip : MonoBehaviour
{
    private Animator animator;
    private bool wasGameplay;
    private bool claiming;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        bool gameplay = animator.GetBool("Gameplay");
        if (wasGameplay && !gameplay)
        {
            gameObject.SendMessage("StartTransfer");
        }
        wasGameplay = gameplay;

        if (!claiming && animator.GetInteger("ClaimNumber") > 0)
        {
            StartCoroutine(Claim());
        }
    }

    IEnumerator Claim()
    {
        claiming = true;
        gameObject.SendMessage("SetClaimAmount");
        yield return new WaitForSeconds(0.6f);
        gameObject.SendMessage("StartTransfer");
        yield return new WaitForSeconds(1.1f);
        claiming = false;
    }
}

// The main menu's clip: a new tip each time the menu opens again.
public class MainMenuClip : MonoBehaviour
{
    public Tips tips;
    private Animator animator;
    private bool wasEnabled = true;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        bool open = animator.GetBool("Enabled");
        if (open && !wasEnabled)
        {
            tips.UpdateTip();
        }
        wasEnabled = open;
    }
}
