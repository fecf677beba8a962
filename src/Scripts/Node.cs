using UnityEngine;
using System;

// Node that hold vital information about our tile
public class Node
{
    //The node has a refernce to the parent node
    public Node Parent { get; private set; }

    //The node has a refernce to the position
    public Point GridPosition { get; private set; }

    //G score
    public int G { get; set; }

    //H score
    public int H { get; set; }

    //F score
    public int F { get; set; }

    public Vector2 worldPostion;

    public TileScript TileRef { get; private set; }

    /// <summary>
    /// Reads tileRef immediately, so a null tile throws here. G, H and F start at 0 and Parent is
    /// null until calcValues runs.
    /// </summary>
    public Node(TileScript tileRef)
    {
        TileRef = tileRef;

        GridPosition = tileRef.GridPosition;

        worldPostion = tileRef.WorldPosition;
    }

    //Method used to calculate our costs
    public void calcValues(Node parent, int gCost, Node goal)
    {
        this.Parent = parent;

        // G is the parent's G plus the step cost. For example, 20 + 14 for a diagonal gives 34.
        this.G = parent.G + gCost;
        
        //Manhattan heuristic score
        this.H = (Math.Abs(GridPosition.X - goal.GridPosition.X) + Math.Abs(goal.GridPosition.Y - GridPosition.Y)) * 10;

        // H is 10 per row or column away. A goal 3 columns and 2 rows off gives H = 50.
        this.F = this.G + this.H;
    }

}
