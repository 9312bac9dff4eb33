/*
 * Coin pickup. On spawn it gets a random push. Each frame it is pulled toward the player while
 * attraction is positive. When the object named Player touches it, it adds a coin to the player,
 * spawns the optional effect, and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Rigidbody2D RB;
    public Vector2 startForce;
    public Vector2 startForceRand;
    public float attraction;
    public GameObject pickUpEffect;
    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        // For each axis the force is drawn between startForce and startForceRand, so the two
        // vectors act as the ends of the range.
        RB.AddForce(new Vector2(Random.Range(startForce.x, startForceRand.x), Random.Range(startForce.y, startForceRand.y)));
    }

    // Update is called once per frame
    void Update()
    {
        if(attraction > 0)
        {
            // The direction is normalized, so the pull has the fixed size attraction whatever the
            // distance to the player.
            RB.AddForce((GameManager.Instance.player.transform.position - transform.position).normalized * attraction);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            GameManager.Instance.player.AddCoin();

            if (pickUpEffect != null)
            {
                Instantiate(pickUpEffect, transform.position, transform.rotation);
            }

            Destroy(gameObject);
        }
    }
}
