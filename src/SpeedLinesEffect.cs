/*
 * Starts the speed-lines particles when the player's speed rises above the player's
 * highSpeedThreshold and stops them when it falls below.
 */
using UnityEngine;

public class SpeedLinesEffect : MonoBehaviour
{

    private ParticleSystem linesEffect;
    private float speedThreshold = 16f;
    /// <summary>
    /// True while the effect is off; Play and Stop are each called once per crossing, and a speed
    /// exactly at the threshold changes nothing.
    /// </summary>
    bool switchEffect = true;

    // Use this for initialization
    void Start ()
    {
        linesEffect = GetComponent<ParticleSystem>();
        speedThreshold = GameManager.Instance.player.highSpeedThreshold;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (switchEffect)
        {
            if (GameManager.Instance.player.rb2D.velocity.magnitude > speedThreshold)
            {
                linesEffect.Play();
                switchEffect = false;
            }
        }
        else
        {
            if (GameManager.Instance.player.rb2D.velocity.magnitude < speedThreshold)
            {
                linesEffect.Stop();
                switchEffect = true;
            }
        }
		
	}
}
