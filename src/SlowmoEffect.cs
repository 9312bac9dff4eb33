/*
 * Runs Time.timeScale once along timeCurve over about slomoTime seconds, then leaves it at the
 * last value.
 */
using UnityEngine;

public class SlowmoEffect : MonoBehaviour
{

    public AnimationCurve timeCurve;
    private float timeCurveCounter;
    public float slomoTime = 0.2f;

    // Use this for initialization
    void Start ()
    {
	}

    private void FixedUpdate()
    {
        if (timeCurveCounter <= 1f)
        {
            Time.timeScale = timeCurve.Evaluate(timeCurveCounter);
            timeCurveCounter += Time.deltaTime / slomoTime;
        }
    }

}
