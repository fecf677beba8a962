/*
 * Makes this object trail a target smoothly and grow or shrink with the main camera's zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraOutline : MonoBehaviour
{

    public Transform target;
    [SerializeField]
    public Vector3 offest;

    public float smoothSpeed = 0.125f;
    void FixedUpdate()
    {
        Vector3 desiredPosition = target.position + offest;
        Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
        transform.position = smoothedPosition;

        float zoomSize = Camera.main.orthographicSize *2;
        // Scale is proportional to view height, so an orthographic size of 15 gives 30/30 = 1.
        transform.localScale = Vector3.one * zoomSize/30f;
    }


}
