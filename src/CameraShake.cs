using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 camOgPos;
    public AnimationCurve shakeCurve;

    public float shakeTime = 0.2f;
    private float shakeCurveCounter = 0f;

    // Start is called before the first frame update
    void Start()
    {
         camOgPos = GameManager.Instance.GameCamera.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (shakeCurveCounter <= 1)
        {
            GameManager.Instance.GameCamera.transform.localPosition = camOgPos + Random.insideUnitSphere * shakeCurve.Evaluate(shakeCurveCounter);

            shakeCurveCounter += Time.deltaTime/ shakeTime;
        }
    }
}
