/*
 * Breakable obstacle. When the object named Player enters its trigger, it spawns the optional
 * effect and pickup prefabs at its own position and rotation, adds one to the player's
 * broken-circle count, and destroys itself.
 */
using UnityEngine;

public class BrakeableBlocks : MonoBehaviour
{
    public GameObject brakeEffect;
    public GameObject pickUp;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matching is by object name, so only a collider named exactly Player breaks the block.
        if(other.name == "Player")
        {
            if(brakeEffect != null)
            {
                Instantiate(brakeEffect, transform.position, transform.rotation);
            }

            if (pickUp != null)
            {
                Instantiate(pickUp, transform.position, transform.rotation);
            }

            GameManager.Instance.player.circlesBroken++;

            Destroy(gameObject);
        }
    }


}
