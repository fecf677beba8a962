/*
 * Moves the main camera in one of three modes, picked on every physics step. It either follows a
 * target set by SetTarget, runs a timed shake started by ShakeCamera, or pans and zooms by hand
 * from keys, screen edges and the scroll wheel. Following outranks shaking, and hand control runs
 * only when neither is active. The follow and hand modes clamp to bounds that stay zero until
 * SetLimits is called, and the shake does not clamp at all.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    const int AMOUNTOFDIRECTIONS = 4;

    [SerializeField]
    Vector2 scrollLimit;
    float camSpeed = 15f;
    float scrollSpeed = 1f;

    public float xMax;
    float xMin;

    float yMax;
    public float yMin;

    float panBorderThicknes = 20f;

    public bool isShaking;

    int shaker;
    float shakeTimer;

    float shakeLeng = 0.1f;

    float left = 1f;
    float right = 2f;
    float up = 1.5f;
    float down = 3f;
    /// <summary>
    /// A shake lasts 70 steps of 0.1 s each, about 7 seconds.
    /// </summary>
    int numberOfshakes = 70;


    bool followTarget;

    Transform target;
    float myTimer;
    float timeToSwitchOff = 2f;

    [SerializeField]
    public Vector3 offest;

    public float smoothSpeed = 0.125f;
    void FixedUpdate()
    {

        if(followTarget)
        {
            // focus on the newly created target for a minute
            FollowTarget();
        }
        else if(isShaking)
        {
            // if there is an onslaught shake the camera back and forth
            Shake();

        }
        else
        {
            // otherwise move the camera to show different aspects of the map
            MoveCamera();
        }

    }

    void MoveCamera()
    {
        // Both keys and a 20-pixel band at each screen edge pan the view. Opposite directions can
        // apply in the same step and cancel out.
        if (Input.GetKey(Singleton<KeyManager>.Instance.MoveUp) || Input.mousePosition.y >= Screen.height - panBorderThicknes)
        {
            transform.Translate(Vector3.up * camSpeed * Time.deltaTime);
        }
        if (Input.GetKey(Singleton<KeyManager>.Instance.MoveDown) || Input.mousePosition.y <= panBorderThicknes)
        {
            transform.Translate(Vector3.down * camSpeed * Time.deltaTime);
        }
        if (Input.GetKey(Singleton<KeyManager>.Instance.MoveLeft) || Input.mousePosition.x <= panBorderThicknes)
        {
            transform.Translate(Vector3.left * camSpeed * Time.deltaTime);
        }
        if (Input.GetKey(Singleton<KeyManager>.Instance.MoveRight) || Input.mousePosition.x >= Screen.width - panBorderThicknes)
        {
            transform.Translate(Vector3.right * camSpeed * Time.deltaTime);
        }
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), Mathf.Clamp(transform.position.y, yMin, yMax), -10);

         //Zoom and clamp magnitute
         Camera cam = GetComponent<Camera>();
         float scroll = Input.GetAxis("Mouse ScrollWheel");
         // Scroll input is scaled by 100. For example, a 0.1 scroll over 0.02 s shrinks the size
         // by 0.2, and a larger size shows more of the map.
         cam.orthographicSize -= scroll * scrollSpeed * 100f * Time.deltaTime;

         // scrollLimit.x is the smallest allowed size and scrollLimit.y the largest.
         cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, scrollLimit.x, scrollLimit.y);
    }

    public void SetLimits(Vector3 maxTile,float tileSize)
    {
        // required because the camera is orthographic
        Vector3 cornerPosition = Camera.main.ViewportToWorldPoint(new Vector3(1,0));
        // multiple by 1 so that the screen cannot see anything off of the grid. I would use less if I didn't want to see up to the seam of the grid
        xMax = maxTile.x - tileSize -  cornerPosition.x;
        // Left and top stop one tile in. The other two bounds subtract the bottom-right view
        // corner, so they hold only for the camera position and zoom at the time of the call.
        xMin = tileSize;
        yMax = - tileSize;
        yMin = maxTile.y - cornerPosition.y - tileSize;
    }
    public void PlaceCamera(Vector3 newPosition)
    {
        // The z is forced to -10, the same value every clamp in this class uses.
        newPosition.z = -10;
        transform.position = newPosition;

    }

    /// <summary>
    /// A timer of zero or less is never reached by FollowTarget, so the camera follows until
    /// SwitchOffTarget is called.
    /// </summary>
    public void SetTarget(GameObject newTarget,float timer)
    {
        // reset timers
        timeToSwitchOff = timer;
        followTarget =true;
        target = newTarget.transform;
        myTimer = 0;
    }

    public void SwitchOffTarget()
    {
        followTarget = false;
        target = null;
    }

    void FollowTarget()
    {

        // Uses plain frame time, so the follow duration ignores GameSpeed.
        myTimer +=Time.deltaTime;
        // it is possible to pass in a timer of -1 so that the camera will follow a target forever
        if(myTimer >= timeToSwitchOff && timeToSwitchOff >0)
        {
            myTimer =0;
            SwitchOffTarget();
        }
        else
        {
            Vector3 desiredPosition = target.position + offest;
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            transform.position = smoothedPosition;
            // Clamped after the lerp so following cannot pull the view past the map limits.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, xMin, xMax), Mathf.Clamp(transform.position.y, yMin, yMax), -10);
        }

    }
    /// <summary>
    /// Restores the starting sizes that the last shake wore down.
    /// </summary>
    public void ShakeCamera()
    {
        isShaking = true;
        shaker = 0;
        left = 1f;
        right = 2f;
        up = 1.5f;
        down = 3f;
    }
    void Shake()
    {
        shakeTimer +=Time.deltaTime;
        if (shakeTimer >= shakeLeng)
        {
            shakeTimer =0;

            // Every 0.1 s, shaker mod 3 picks one of three offsets: left; right and up; or right
            // by left and down. The lerp moves only 0.125 of the way, so left = 1 gives a 0.125
            // step.
            Vector3 desiredPosition;

            // alternates between 3 different movements to get a more erratic shake
            if(shaker%(AMOUNTOFDIRECTIONS-1) == 0)
            {
                desiredPosition = new Vector3(transform.position.x - left,transform.position.y,transform.position.z);
            }
            else if(shaker%(AMOUNTOFDIRECTIONS-1) == 1)
            {
                desiredPosition = new Vector3(transform.position.x + right ,transform.position.y + up,transform.position.z);
            }
            else
            {
                desiredPosition = new Vector3(transform.position.x + left, transform.position.y - down,transform.position.z);
            }
            // The sizes shrink by 0.005 per step, so after 70 steps left is 0.65.
            left-= .005f;
            right -= .005f;
            up -= .005f;
            down -= .005f;

            shaker++;
            Vector3 smoothedPosition = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);
            transform.position = smoothedPosition;

            if (shaker >= numberOfshakes)
            {
                isShaking = false;
            }
        }

    }

}
