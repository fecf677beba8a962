using UnityEngine;

public class Log : MonoBehaviour
{
    private Vector2 target;
    private bool ready;
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
    }
    Direction direction;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Stores the target and direction and sets ready, the flag Update checks; only this method
    /// sets it.
    /// </summary>
    public void SetUp(Vector2 targetPosition, Direction directionTarget)
    {
        // set the positions that need to be held.
        target = targetPosition;
        direction = directionTarget;
        ready = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (ready)
        {
        }
    }
}
