/*
 * Pulls every live particle of the attached ParticleSystem toward target at speed units per
 * second.
 */
using UnityEngine;

[ RequireComponent (typeof (ParticleSystem))]
public class particleAttractorMove : MonoBehaviour {

    ParticleSystem ps;
    ParticleSystem.Particle[] m_Particles;
    public Transform target;
    int numParticlesAlive;
    public float speed = 5;


	// Use this for initialization
	void Start ()
    {
        ps = GetComponent<ParticleSystem>();
        if(!GetComponent<Transform>())
        {
            GetComponent<Transform>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The buffer is sized to the maximum particle count each frame, and only the live
        // particles from GetParticles are moved and written back.
        m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];
        numParticlesAlive = ps.GetParticles(m_Particles);

        float step = speed * Time.deltaTime;

        for (int i = 0; i < numParticlesAlive; i++)
        {

            // MoveTowards never overshoots; at speed 5 and a 0.02 s frame a particle moves 0.1
            // units.
            m_Particles[i].position = Vector3.MoveTowards(m_Particles[i].position, target.position, step);
            
        }
        ps.SetParticles(m_Particles, numParticlesAlive);
    }
}
