using UnityEngine;

public class LavaSound : MonoBehaviour
{
    private AudioSource lavaSpashSound;
    private float lavaStartY;
    // Start is called before the first frame update
    void Start()
    {
        lavaSpashSound = GetComponent<AudioSource>();
        lavaStartY = transform.position.y;
        
    }

    // Update is called once per frame
    void Update()
    {
        lavaSpashSound.volume = Mathf.Clamp01(1 - Mathf.Abs((lavaStartY - GameManager.Instance.player.transform.position.y) * 0.5f));
    }
}
