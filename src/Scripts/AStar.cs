using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static pathfinder over the level's tile grid. The node cache is shared by every caller.
/// </summary>
public static class AStar
{
    //A dictionary with key type Point and value type Node
    private static Dictionary<Point, Node> nodes;

    //Method that creates all the nodes we need to path
    private static void CreateNodes()
    {
        // Built once, on the first GetPath call. Later searches reuse these same Node objects, so
        // their G, H, F and Parent values carry over from earlier searches.
        nodes = new Dictionary<Point, Node>();

        foreach(TileScript tile in Singleton<LevelManager>.Instance.Tiles.Values)
        {
            // Add throws if two tiles report the same grid position.
            nodes.Add(tile.GridPosition, new Node(tile));
        }
    }

    //Method used to return the path from cheapest to most expensive to let out goal
    public static Stack<Node> GetPath(Point start, Point goal)
    {
        //If there are no nodes yet we create them
        if(nodes == null)
        {
            CreateNodes();
        }

        // declaring all the variables
        HashSet<Node> openList = new HashSet<Node>();
        HashSet<Node> closeList = new HashSet<Node>();
        Stack<Node> path = new Stack<Node>();
        // Throws KeyNotFoundException if start is not a tile position.
        Node currentNode = nodes[start];

        //Adding our starting node to the openlist
        openList.Add(currentNode);

        //A* pathfinding
        //Loop that runs while our node has tiles to check
        while (openList.Count > 0)
        {
            //A loop that goes through each neighbour of the current node
            for (int x = -1; x <= 1; x++)
            {
                for(int y = -1; y <= 1; y++)
                {
                    // Offsets of -1..1 on both axes give the 8 surrounding cells plus the node
                    // itself, which the next check skips.
                    Point neighborPosition = new Point(currentNode.GridPosition.X - x, currentNode.GridPosition.Y - y);

                    // InBounds must be checked first, because Tiles is indexed directly below.
                    if(Singleton<LevelManager>.Instance.InBounds(neighborPosition) && neighborPosition != currentNode.GridPosition)
                    {
                        if(Singleton<LevelManager>.Instance.Tiles[neighborPosition].walkable)
                        {
                            //Movement cost
                            int gcost = 0;

                            //if neighbour is orthogonal it cost 10
                            if (Math.Abs(x - y) == 1)
                            {
                                // Abs(x - y) is 1 only when exactly one offset is zero, which is a
                                // side step. Diagonal offsets give 0 or 2. Side steps cost 10 and
                                // diagonals 14, about 10 times the square root of 2.
                                gcost = 10;
                            }
                            else
                            {
                                //If neighbour is diagonal it cost 14
                                if (!DiagonallyConnected(currentNode, nodes[neighborPosition]))
                                {
                                    // A diagonal step is skipped when either tile beside the
                                    // corner is blocked, so paths never cut corners.
                                    continue;
                                }


                                gcost = 14;
                            }

                            //Get the neighbour node
                            Node neighbourNode = nodes[neighborPosition];

                            //If our open list contains our neighbour node
                            if(openList.Contains(neighbourNode))
                            {
                                //Compare G score to see if it is more efficient
                                if(currentNode.G + gcost < neighbourNode.G)
                                {
                                    // Only a strictly cheaper route re-parents the neighbour.
                                    neighbourNode.calcValues(currentNode, gcost, nodes[goal]);
                                }
                            }
                            else if(!closeList.Contains(neighbourNode))
                            {
                                //We add the neighbour if it is not in either list
                                openList.Add(neighbourNode);

                                // First visit sets the neighbour's Parent, G and H from this node.
                                neighbourNode.calcValues(currentNode, gcost, nodes[goal]);
                            }
                        }
                        else if(neighborPosition == goal)
                        {
                            //if neighbour is not walkable
                            if(Math.Abs(x - y) == 1)
                            {
                                // An unwalkable goal can never be entered. The search stops beside
                                // it, orthogonally, and returns the path to the current node. If
                                // the current node is start, that path is empty.
                                if(!Singleton<LevelManager>.Instance.Tiles[goal].walkable)
                                {
                                    while (currentNode.GridPosition != start)
                                    {
                                        path.Push(currentNode);

                                        currentNode = currentNode.Parent;
                                    }

                                    return path;
                                }
                            }
                        }
                    }      
                }
            }

            //after every loop our current node has been checked and is removed from open list
            openList.Remove(currentNode);

            closeList.Add(currentNode);

            //We sort our node
            if (openList.Count > 0)
            {
                // Picks the lowest F. Ties are broken by HashSet enumeration order.
                currentNode = openList.OrderBy(n => n.F).First();
            }

            //if our node is the same we we have reached to goal and backtrack to the start node
            if (currentNode == nodes[goal])
            {
                //Backtracking the path
                while (currentNode.GridPosition != start)
                {
                    // Pushing from the goal backwards means Pop yields the first step after start
                    // first. Start itself is never on the stack.
                    path.Push(currentNode);

                    currentNode = currentNode.Parent;
                }

                break;
            }
        }

        // If the open list empties before the goal is reached, the stack comes back empty.
        return path;
    }

    /// <summary>
    /// Scores each building tile as Manhattan distance + blocked orthogonal neighbours + 10 per
    /// enemy. For example, 3 away with 1 blocked side and 2 enemies gives 3 + 1 + 20 = 24. The
    /// strict &lt; keeps the first lowest in dictionary order. With no walkable tile, bestTile
    /// stays null and the Node constructor throws on it.
    /// </summary>
    public static Node WalkToBuilding(Point currentPosition, Dictionary<Point, Direction> buildingTiles)
    {
        TileScript bestTile = null;

        int lowestCost = int.MaxValue;
        int cost = 0;

        //iterating for every unit in our list of tiles
        foreach (KeyValuePair<Point, Direction> unit in buildingTiles)
        {
            // Throws if a building tile key is not in the level's tiles.
            TileScript checkTile = Singleton<LevelManager>.Instance.Tiles[unit.Key];

            //calculating the cost
            cost = Math.Abs(currentPosition.X - unit.Key.X) + Math.Abs(currentPosition.Y - unit.Key.Y) + LookAtwalkableNeighbours(checkTile) + (EnemiesOnTile(checkTile) * 10);

            // if the tile is a better option and walkable assign it as the best option
            if (cost < lowestCost && checkTile.walkable)
            {
                lowestCost = cost;
                bestTile = checkTile;
            }
        }

        return new Node(bestTile);
    }

    //Number of enemies on the tile
    private static int EnemiesOnTile(TileScript tile)
    {
        return tile.numberOfEnemies;
    }

    //Counts the unwalkable tiles in the row and column directly beside the tile
    public static int LookAtwalkableNeighbours(TileScript currentCheck)
    {
        // Counts out-of-bounds neighbours as open, so the result is 0 to 4.
        int count = 0;

        //row 1
        int x = currentCheck.GridPosition.X;
        int y = currentCheck.GridPosition.Y;
        x--;
        while (x <= currentCheck.GridPosition.X + 1)
        {
            Point neighbourPosition = new Point(x, y);
            if (Singleton<LevelManager>.Instance.InBounds(neighbourPosition) && neighbourPosition != currentCheck.GridPosition)
            {
                if (!Singleton<LevelManager>.Instance.Tiles[neighbourPosition].walkable)
                {
                    count++;
                }
            }
            x++;
        }

        //column
        x = currentCheck.GridPosition.X;
        y = currentCheck.GridPosition.Y;
        y--;
        while (y <= currentCheck.GridPosition.Y + 1)
        {
            Point neighbourPosition = new Point(x, y);
            if (Singleton<LevelManager>.Instance.InBounds(neighbourPosition) && neighbourPosition != currentCheck.GridPosition)
            {
                if (!Singleton<LevelManager>.Instance.Tiles[neighbourPosition].walkable)
                {
                    count++;
                }
            }
            y++;
        }

        return count;
    }

    //Method that checks if we can connect diagonally
    private static bool DiagonallyConnected(Node current, Node neighbour)
    {
        // For a diagonal neighbour, each component of this difference is -1 or 1.
        Point currentNeighborDir = neighbour.GridPosition - current.GridPosition;

        Point checkHorizontal = new Point(current.GridPosition.X + currentNeighborDir.X, current.GridPosition.Y);
        Point checkVertical = new Point(current.GridPosition.X, current.GridPosition.Y + currentNeighborDir.Y);

        // Edge cells outside the grid never block a diagonal.
        if(Singleton<LevelManager>.Instance.InBounds(checkHorizontal))
        {
            if(!Singleton<LevelManager>.Instance.Tiles[checkHorizontal].walkable)
            {
                return false; 
            }
        }
        if (Singleton<LevelManager>.Instance.InBounds(checkVertical))
        {
            if (!Singleton<LevelManager>.Instance.Tiles[checkVertical].walkable)
            {
                return false;
            }
        }

        return true;             
    }
}
