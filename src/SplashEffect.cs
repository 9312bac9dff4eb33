/*
 * Keeps the splash under the player's x at its starting height, emitting more the closer the
 * player is.
 */
using UnityEngine;

public class SplashEffect : MonoBehaviour {

    float startY;

    ParticleSystem PS;

	// Use this for initialization
	void Start () {
        PS = GetComponent<ParticleSystem>();
        startY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
        var em = PS.emission;
        // clamp01(2 - distance) * 30: 0.5 units gives 30, 1.5 gives 15, 2 or more gives 0.
        float value = Mathf.Clamp01(2f - Vector3.Distance(transform.position, GameManager.Instance.player.transform.position)) * 30;
        em.rateOverTime = value;
        transform.position = new Vector3(GameManager.Instance.player.transform.position.x, startY, -1);
    }
}
