/*
 * Each frame, places this object at the mouse cursor's world position with z set to zero.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    private Vector2 position;


    void Update()
    {
        transform.position = Vector2.Lerp(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition), 1f);
    }
}
