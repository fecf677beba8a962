/*
 * Drives a player-controlled ally through a small job queue each frame. Update lets the base class
 * advance the queue and run the current event, or wanders when there is none. Jobs come from
 * AllyEventManager through FindClosest, AddNewPlank and AddNewHarvest, each of which picks the
 * nearest free target and queues one event. When an event finishes, EventComplete reports back to
 * the manager, which can queue the same job again, so gathering repeats while its toggle stays on.
 * GameManager events cancel jobs whose resource is full, change speed and switch the collider;
 * MyManager must be set before any of this runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllyScript : Friendlies
{
    public AllyEventManager MyManager { get; set; }   //Script for selecting ally events

    private float idleTime = 7f;                    //How long the ally waits before doing anything in game if there is no event
    private float idleTimer;                        //Timer to count up the idle time
    private float debugTimer;
    private float debugTime = 0.1f;

    public AllyTurretScript myTurret;

    void Start()
    {
        characterAnimation = GetComponent<Animator>();
        // Static GameManager events; OnDestroy removes the same handlers.
        GameManager.MaxResource += MaxResources;
        GameManager.UpdateMedia += UpdateSpeed;
        GameManager.DisableColliders += DisableCollider;
        GameManager.EnableColliders += EnableCollider;
        maxCarryWeight = 15;
    }

    /// <summary>
    /// Keeps at most one pending job behind the entry at index 0. With two or more entries, the one
    /// at index 1 is dropped before appending, so [A, B] plus C becomes [A, C].
    /// </summary>
    public override void AddToMyQueue(EventObject newEvent)
    {
        if (myQueue.Count <= 1)
        {
            myQueue.Add(newEvent);
        }
        else
        {
            myQueue.RemoveAt(1);
            myQueue.Add(newEvent);
        }
    }

    /// <summary>
    /// An interrupted event keeps oldEvent, so ChoseEvent only reacts to a different toggle. A
    /// finished event clears it, so the toggle still on starts the same job again.
    /// </summary>
    public override void EventComplete()
    {
        if (currentEvent != null)
        {
            if (!currentEvent.IsInterupted)
            {
                MyManager.oldEvent = -1;
            }
            myQueue.Remove(currentEvent);
            currentEvent = null;
            MyManager.ChoseEvent(true);
        }
    }

    #region ObjectFunctions
    /// <summary>
    /// Cancels only when the full resource is the one the current event gathers; other jobs
    /// continue.
    /// </summary>
    public override void MaxResources(State resource)
    {
        if ((currentEvent != null) && (currentEvent.Event == resource))
        {
            MyManager.CancelCurrent();
        }
    }
    public void ClearQueue()
    {
        myQueue.Clear();
    }

    #endregion

    #region HandleFunctions
    void Update()
    {
        HandleQueue();
        if (currentEvent != null)
        {
            HandleEvent();
        }
        else
        {
            Idle();
        }
    }

    /// <summary>
    /// Does nothing without a current event. Otherwise it stops the job the same way
    /// AllyEventManager.CancelCurrent does, but leaves the toggles alone.
    /// </summary>
    public void SwitchEvents()
    {
        if (currentEvent != null)
        {
            if (!gameObject.activeSelf)
            {
                MyManager.SetActive();
                CancelBuildingResourceEvent();
            }
            else
            {
                InteruptEvent();
            }
        }
    }
    #endregion

    private void Idle()
    {
        // Counts game time, so a higher GameSpeed makes the ally wander sooner.
        idleTimer += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;

        if (idleTimer >= idleTime)
        {
            idleTimer = 0;
            // Random.Range with ints excludes the upper bound, so each offset is -3 to 3, and the
            // result is clamped to X 15..25 and Y 19..29. Example: at (24,20), offsets (+3,-3)
            // give (27,17), which is clamped to (25,19).
            int x = Random.Range(-3, 4);
            int y = Random.Range(-3, 4);
            Point p = new Point(Mathf.Clamp(GridPosition.X + x, 15, 25), Mathf.Clamp(GridPosition.Y + y, 19, 29));
            // The timer has already been reset, so a point that fails InBounds just waits another
            // 7 seconds of game time.
            if (Singleton<LevelManager>.Instance.InBounds(p))
            {
                WalkEvent we = new WalkEvent(p);
                SetPath(p);
                // Set directly as the current event, bypassing the queue.
                currentEvent = we;
            }
        } 
    }

    /// <summary>
    /// With a turret, the ally enters it only from an orthogonally adjacent tile (Manhattan
    /// distance 1): the turret starts attacking and the ally is hidden. From anywhere else it
    /// queues a walk to the turret. Without a turret, the ally hides once on the golden tile or
    /// walks to it.
    /// </summary>
    public override void CallMyManagerInactive(TileScript goldenTile)
    {
        if(myTurret != null)
        {
            Point differnce = GridPosition - myTurret.GridPosition;
            int distance = Mathf.Abs(differnce.X) + Mathf.Abs(differnce.Y);
            if(Mathf.Abs(distance) == 1)
            {
                myTurret.StartAttacking();
                MyManager.SetInActive();
            }
            else
            {
                WalkEvent walkToTurret = new WalkEvent(myTurret.GridPosition);
                AddToMyQueue(walkToTurret);
            }
        }
        else if (GridPosition == goldenTile.GridPosition)
        {
            MyManager.SetInActive();
        }
        else
        {
            WalkEvent we = new WalkEvent(goldenTile.GridPosition);
            // Appended directly, so unlike AddToMyQueue this can grow the queue past two entries.
            myQueue.Add(we);
        }
    }

    public override void CallMyManagerActive()
    {
        MyManager.SetActive();
    }

    public void AddNewPlank()
    {
        // Finds the nearest plank maker by Manhattan distance that has no friendly assigned;
        // strict < keeps the first of equal distances.
        int closest = int.MaxValue;
        PlankScript bestPlank = null;
        List<PlankScript> planks = Singleton<GameManager>.Instance.GetPlanks();
        foreach(PlankScript plank in planks)
        {
            int distance = Mathf.Abs(plank.GridPosition.X - GridPosition.X) + Mathf.Abs(plank.GridPosition.Y - GridPosition.Y);
            if(distance < closest && !plank.currentlyHasFriendly)
            {
                closest = distance;
                bestPlank = plank;
            }
        }

        if(bestPlank != null)
        {
            PlankEvent newPlankEvent = new PlankEvent(bestPlank.goldenTile.GridPosition, bestPlank);
            AddToMyQueue(newPlankEvent);
        }
        else
        {
            // With no free plank maker, the job is cancelled through the manager, which resets the
            // toggles to Idle.
            MyManager.CancelCurrent();
            Debug.Log("I go here?");
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("No available plank maker",2f);
        }
        
    }

    public void AddNewHarvest()
    {
        int closest = int.MaxValue;
        HarvestScript bestHarvest = null;
        for (int i = 0; i < Singleton<LevelManager>.Instance.CoconutTrees.Count; i++)
        {
            HarvestScript currentHarvest = Singleton<LevelManager>.Instance.CoconutTrees[i];
            int distance = Mathf.Abs(currentHarvest.GridPosition.X - GridPosition.X) + Mathf.Abs(currentHarvest.GridPosition.Y - GridPosition.Y);
            // Trees that are resetting are skipped; if none qualify, nothing is queued and no
            // message is shown.
            if (distance < closest && !currentHarvest.resetting)
            {
                closest = distance;
                bestHarvest = currentHarvest;
            }
        }

        if(bestHarvest != null)
        {
            Point newHarvestPoint;
            // The ally stands on the side of the tree nearer the hut's column. With the hut at X
            // 20, a tree at (23,25) gives (22,25), and a tree at (17,25) gives (18,25).
            if (bestHarvest.GridPosition.X > Singleton<GameManager>.Instance.HutPosition.X)
            {
                newHarvestPoint = new Point(bestHarvest.GridPosition.X - 1, bestHarvest.GridPosition.Y);
                HarvestEvent harvestEvent = new HarvestEvent(newHarvestPoint, bestHarvest);
                AddToMyQueue(harvestEvent);
            }
            else
            {
                newHarvestPoint = new Point(bestHarvest.GridPosition.X + 1, bestHarvest.GridPosition.Y);
                HarvestEvent harvestEvent = new HarvestEvent(newHarvestPoint, bestHarvest);
                AddToMyQueue(harvestEvent);
            }
        }
    }

    /// <summary>
    /// Spiral walk state for FindClosest: current cell, step direction, and progress along the
    /// current side.
    /// </summary>
    int x;
    int y;
    int di;
    int dj;
    int segment_length = 1;
    int segment_passed;

        /// <summary>
        /// Searches outward in a square spiral, so nearer rings are checked first. The first
        /// in-bounds tile holding a tree (Chopping) or rock (Minning) is queued and the search
        /// stops. Side-squared steps, with side twice the larger map dimension, cover the map from
        /// any start. If nothing is found, or another State is passed, nothing is queued.
        /// </summary>
        public void FindClosest(State resource)
        {
            int side = 2 * Mathf.Max(Singleton<LevelManager>.Instance.mapSize.X, Singleton<LevelManager>.Instance.mapSize.Y);
            int iterations = side * side;
            x = GridPosition.X;
            y = GridPosition.Y;
            di = 1;
            dj = 0;
            segment_length = 1;

            segment_passed = 0;

            for (int k = 0; k < iterations; ++k)
            {
                x += di;
                y += dj;
                ++segment_passed;

                Point p = new Point(x, y);
                if (Singleton<LevelManager>.Instance.InBounds(p))
                {
                    if (resource == State.Chopping && Singleton<LevelManager>.Instance.Tiles[p].myTree != null)
                    {
                        TreeScript tree = Singleton<LevelManager>.Instance.Tiles[p].myTree;
                        ChopEvent chopEvent = new ChopEvent(tree.GridPosition, tree);
                        AddToMyQueue(chopEvent);
                        break;
                    }
                    else if (resource == State.Minning && Singleton<LevelManager>.Instance.Tiles[p].myRock != null)
                    {
                        RockScript rock = Singleton<LevelManager>.Instance.Tiles[p].myRock;
                        MineEvent mineEvent = new MineEvent(rock.GridPosition, rock);
                        AddToMyQueue(mineEvent);
                        break;
                    }
                }
                
                // After each side the direction turns 90 degrees, (di,dj) becoming (-dj,di), and
                // the side grows after every second turn, giving lengths 1,1,2,2,3 and so on. From
                // (10,10) the cells visited are (11,10), (11,11), (10,11), (9,11), (9,10), (9,9),
                // (10,9) and onward.
                if (segment_passed == segment_length)
                {
                    segment_passed = 0;
                    int buffer = di;
                    di = -dj;
                    dj = buffer;

                    if (dj == 0)
                    { ++segment_length; }
                }


            }
        }

    public void WalkToTurret()
    {
        // Without a turret the ally goes to the hut's golden tile. Either way its speed is raised
        // until SetActive calls DecreaseSpeed.
        WalkEvent we;
        if (myTurret != null)
        {
            Debug.Log("Walking too my turret");
            we = new WalkEvent(myTurret.GridPosition);
        }
        else
        {
            we = new WalkEvent(Singleton<GameManager>.Instance.MyHut.goldenTile.GridPosition);
        }

        AddToMyQueue(we);
        IncreaseSpeed();
    }

    public void GetOutOfTurret()
    {
        if(myTurret != null)
        {
            myTurret.StopAttacking();
        }
    }

    private void OnMouseOver()
    {
        // Ignores presses while the pointer is over a UI element, so pressing Select on a panel
        // above the ally does not toggle it.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetKeyDown(Singleton<KeyManager>.Instance.Select))
        {
            Singleton<InterfaceManager>.Instance.ToggleAlly();
        }
    }

    private void EnableCollider()
    {
        GetComponent<Collider2D>().enabled = true;
    }
    private void DisableCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    }
    private void OnDestroy()
    {
        GameManager.UpdateMedia -= UpdateSpeed;
        GameManager.MaxResource -= MaxResources;
        GameManager.DisableColliders -= DisableCollider;
        GameManager.EnableColliders -= EnableCollider;
    }

    public void WalkToHut()
    {
        Point p = Singleton<GameManager>.Instance.HutPosition;
        // Targets the tile at X-1 beside the hut and has the GameManager follow this ally.
        WalkEvent walkToHut = new WalkEvent(new Point(p.X - 1, p.Y));
        AddToMyQueue(walkToHut);
        Singleton<GameManager>.Instance.FollowTarget(this.gameObject);
    }

    private void ChopTest()
    {
        debugTimer += Time.deltaTime;
        if (debugTimer >= debugTime)
        {
            debugTimer = 0;

            Debug.Log("Testing a theory");
            x += di;
            y += dj;
            ++segment_passed;

            Singleton<LevelManager>.Instance.Tiles[new Point(x, y)].GetComponent<SpriteRenderer>().color = Color.blue;

            if (segment_passed == segment_length)
            {
                segment_passed = 0;
                int buffer = di;
                di = -dj;
                dj = buffer;

                if (dj == 0)
                { ++segment_length; }
            }
        }
    }
}
