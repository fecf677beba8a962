using UnityEngine;

public class LogRollerScript : Weapon
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only stores the grid position and offsets. It claims no tiles and does not register with the
    /// GameManager.
    /// </summary>
    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
    }
}
