/*
 * Follows the target horizontally in FixedUpdate, easing x toward the target's x plus Xoffset at
 * four times the frame time, while y and z stay at the camera's starting position.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject target;
    public float Xoffset = 4;
    private Vector3 startOffset;
    // Start is called before the first frame update
    void Start()
    {
        startOffset = transform.position;
    }

    private void FixedUpdate()
    {
        transform.position = new Vector3(Mathf.Lerp(transform.position.x, target.transform.position.x + Xoffset,Time.deltaTime * 4), startOffset.y, startOffset.z);
    }
}
