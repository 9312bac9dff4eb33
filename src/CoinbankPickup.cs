using UnityEngine;

public class CoinbankPickup : MonoBehaviour
{
    public GameObject coin;
    public int amount = 5;

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < amount; i++)
        {
            Instantiate(coin, transform.position, transform.rotation);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
