using UnityEngine;

public class KillParticles : MonoBehaviour
{
    private ParticleSystem PS;

    // Start is called before the first frame update
    void Start()
    {
        PS = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!PS.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
