using UnityEngine;
using UnityEngine.UI;

public class MiniMapScript : Singleton<MiniMapScript>
{

    float xMax;
    float yMin;

    GameObject player;
    public void SetPlayer(GameObject newPlayer)
    {
        player = newPlayer;

    }

    public void LateUpdate()
    {
        if(player != null)
        {
        // squarbe is 10x10 cost the charcater is centered on thw wall of that square, once character goes beyond 4
        // the water is shown. the same holds for verticle movemnet
        transform.position = new Vector3(Mathf.Clamp(player.transform.position.x, 0, xMax), Mathf.Clamp(player.transform.position.y, yMin+8, -8), -10);
        }

    }

    internal void SetLimits(CameraMovement moveCamera)
    {
        xMax = moveCamera.xMax;
        // LateUpdate adds 8 more, so y is clamped between camera yMin+12 and -8, and x between 0
        // and xMax.
        yMin =moveCamera.yMin + 4;

    }
}
