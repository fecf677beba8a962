/*
 * Moves an enemy tile by tile along a path from AStar and sets its walking animation. SetPath
 * builds the path and starts the first step; Update then calls Move while isActive, popping the
 * next node each time the enemy reaches a tile. When the path runs out, movement stops, the
 * animation goes idle, and walkComplete is set for other code to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstEnemy : MonoBehaviour
{
    protected Vector3 destination;
    /// <summary>
    /// The top of the stack is the next tile to walk to.
    /// </summary>
    protected Stack<Node> path = new Stack<Node>();
    public Point GridPosition { get; set; }
    private Animator enemyAnimator;
    private bool isActive;
    public bool walkComplete;
    private float speed = 3f;
    void OnEnable()
    {
        enemyAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        if (isActive)
        {
            Move();
        }

    }

    public void SetPath(Point startPos, Point goal)
    {
        path = AStar.GetPath(startPos, goal);
        SetGridPosition();
    }

    /// <summary>
    /// Does nothing for a null or empty path, so isActive and walkComplete keep their old values.
    /// GridPosition becomes the next tile as soon as movement toward it starts, not on arrival.
    /// </summary>
    public void SetGridPosition()
    {
        if (path != null && path.Count > 0)
        {
            AinimateEnemyWalking(GridPosition, path.Peek().GridPosition);
            GridPosition = path.Peek().GridPosition;
            destination = path.Pop().worldPostion;
            isActive = true;
        }
    }

    void Move()
    {
        // MoveTowards lands exactly on destination once it is within one step, so the equality
        // check is reached. The step is 3 units per second times GameSpeed.
        transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed);
        if (transform.position == destination)
        {
            if (path != null && path.Count > 0)
            {
                // Draw order follows the row of the tile just reached.
                GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
                AinimateEnemyWalking(GridPosition, path.Peek().GridPosition);
                GridPosition = path.Peek().GridPosition;
                destination = path.Pop().worldPostion;
            }
            else
            {
                isActive = false;
                walkComplete = true;
                enemyAnimator.SetInteger("Horizontal", 0);
                enemyAnimator.SetInteger("Verticle", 0);
            }
        }
    }

    /// <summary>
    /// Sets Horizontal and Verticle to -1, 0 or 1 according to the direction of the step; equal
    /// points give 0 and 0. Example: (5,5) to (5,6) sets 0 and 1, and (5,5) to (6,5) sets -1 and 0.
    /// </summary>
    private void AinimateEnemyWalking(Point currentPosition, Point nextPositoin)
    {
        if(currentPosition.Y == nextPositoin.Y && currentPosition.X == nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 0);
            enemyAnimator.SetInteger("Verticle", 0);
        }
        else if (currentPosition.Y > nextPositoin.Y && currentPosition.X == nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 0);
            enemyAnimator.SetInteger("Verticle", -1);
        }
        else if (currentPosition.Y < nextPositoin.Y && currentPosition.X == nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 0);
            enemyAnimator.SetInteger("Verticle", 1);
        }
        else if (currentPosition.Y == nextPositoin.Y && currentPosition.X < nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", -1);
            enemyAnimator.SetInteger("Verticle", 0);
        }
        else if (currentPosition.Y == nextPositoin.Y && currentPosition.X > nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 1);
            enemyAnimator.SetInteger("Verticle", 0);
        }
        //Start of diagonals
        else if (currentPosition.Y < nextPositoin.Y && currentPosition.X < nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 1);
            enemyAnimator.SetInteger("Verticle", -1);
        }
        else if (currentPosition.Y < nextPositoin.Y && currentPosition.X > nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", -1);
            enemyAnimator.SetInteger("Verticle", -1);
        }
        else if (currentPosition.Y > nextPositoin.Y && currentPosition.X < nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", 1);
            enemyAnimator.SetInteger("Verticle", 1);
        }
        else if (currentPosition.Y > nextPositoin.Y && currentPosition.X > nextPositoin.X)
        {
            enemyAnimator.SetInteger("Horizontal", -1);
            enemyAnimator.SetInteger("Verticle", 1);
        }
    }
}
