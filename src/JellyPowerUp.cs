/*
 * Temporarily turns the lava into a bouncy jelly surface. TurnOnJelly puts out the player's fire,
 * enables the jelly collider and renderer, hides the lava and splash, and starts TurnJellyGreen.
 * TurnJellyGreen fades from lava colour to jelly colour over half a second, then starts
 * TurnOffJelly. TurnOffJelly waits jellyTime seconds, blinks between the two colours, and then
 * restores the lava and splash and disables the jelly. While the jelly is active, touching the
 * object named Player launches it upward, detaches it from its web, counts the bounce, and resets
 * its airtime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellyPowerUp : MonoBehaviour
{
    public GameObject lava;
    public GameObject splashEffect;
    public SpriteRenderer jellyRenderer;
    public BoxCollider2D jellyCollider;
    private AudioSource bounceSound;
    public Color lavaColor;
    /// <summary>
    /// Taken from the renderer's inspector colour in Start, before that colour is replaced with
    /// lavaColor.
    /// </summary>
    private Color jellyColor;
    private float jellyTime = 5;
    // Start is called before the first frame update
    void Start()
    {
        bounceSound = GetComponent<AudioSource>();
        jellyCollider.enabled = false;
        jellyRenderer.enabled = false;
        jellyColor = jellyRenderer.color;
        // The jelly starts in lava colour so the later fade begins from it.
        jellyRenderer.color = lavaColor;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Player")
        {
            bounceSound.Play();
            // Horizontal speed gains 2 and vertical speed is set to a fixed 10, whatever the
            // impact speed. For example, a velocity of (6, -8) becomes (8, 10).
            GameManager.Instance.player.rb2D.velocity = new Vector2(GameManager.Instance.player.rb2D.velocity.x + 2, 10);
            GameManager.Instance.player.DetachFromWeb();
            GameManager.Instance.player.bounceOnJelly++;
            GameManager.Instance.player.airtimeCounter = 0;
        }
    }

    /// <summary>
    /// All the work happens before the first yield. As an iterator it runs nothing unless it is
    /// started as a coroutine.
    /// </summary>
    public IEnumerator TurnOnJelly()
    {
        StartCoroutine(GameManager.Instance.player.TurnOffFire());
        jellyCollider.enabled = true;
        jellyRenderer.enabled = true;
        splashEffect.SetActive(false);
        lava.SetActive(false);
        StartCoroutine(TurnJellyGreen());
        yield return null;
    }

    public IEnumerator TurnJellyGreen()
    {
        float duration = 0.5f;

        for(float f = 0; f <= 1; f+= Time.deltaTime / duration)
        {
            jellyRenderer.color = Color.Lerp(lavaColor, jellyColor, f);
            yield return null;
        }

        // Chaining from here means the turn-off timer starts only after the half-second fade.
        StartCoroutine(TurnOffJelly());

    }

    public IEnumerator TurnOffJelly()
    {
        // Time from here to the end is jellyTime 5 plus six half-second waits, which is 8 seconds.
        yield return new WaitForSeconds(jellyTime);
        
        jellyRenderer.color = lavaColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = jellyColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = lavaColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = jellyColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = lavaColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = jellyColor;

        yield return new WaitForSeconds(0.5f);

        jellyRenderer.color = lavaColor;

        // The collider is disabled only here, so the jelly keeps bouncing during the blinks even
        // while it shows lava colour.
        lava.SetActive(true);
        jellyCollider.enabled = false;
        jellyRenderer.enabled = false;
        splashEffect.SetActive(true);
    }
}
