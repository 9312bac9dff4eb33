/*
 * When the object named "Player" enters its trigger, spawns an effect, bumps SpecialPickUps,
 * grants the jelly or the shield, then destroys itself.
 */
using UnityEngine;

public class SpecialPickUp : MonoBehaviour
{

    public GameObject PickUpEffect;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            if(PickUpEffect != null)
            {
                Instantiate(PickUpEffect, transform.position, transform.rotation);
            }
            GameManager.Instance.player.SpecialPickUps++;
            PickRandomPowerUp();
            Destroy(gameObject);
        }
    }

    private void PickRandomPowerUp ()
    {
        // With both power-ups active nothing is granted; otherwise re-rolls continue until they
        // hit the free one, so the recursion ends.
        if (GameManager.Instance.jelly.jellyCollider.isActiveAndEnabled && GameManager.Instance.player.shieldActive)
        {
            return;
        }

        // Random.Range with ints excludes 2, so each call picks 0 or 1.
        int powerUpNumber = Random.Range(0, 2);

        if (powerUpNumber == 0)
        {
            if (!GameManager.Instance.jelly.jellyCollider.isActiveAndEnabled)
            {
                StartCoroutine(GameManager.Instance.jelly.TurnOnJelly());
            }
            else
            {
                PickRandomPowerUp();
            }
        }

        else if (powerUpNumber == 1)
        {
            if (!GameManager.Instance.player.shieldActive)
            {
                GameManager.Instance.player.ActivateShield();
            }
            else
            {
                PickRandomPowerUp();
            }
                
        }
    }

}
