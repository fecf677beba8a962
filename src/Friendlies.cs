/*
 * Drives friendly characters through a queue of events, one at a time. Each frame a subclass calls
 * HandleQueue, which takes the front event when idle and sets it up, and then HandleEvent, which
 * runs the handler chosen by currentState. Work alternates between walking an A* path (state
 * Walking) and acting at the goal. The event's CurrentState of Fetching or DroppingOff records
 * whether the character is heading for a source or for storage. Gathered goods pile up in carrying
 * and are deposited at the nearest storage or the hut. PlayerScript fills in the abstract hooks,
 * caps the queue and changes stats per level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// All friendyl characters -> Player and workers derive from this class
/// ------I realize this is probably not the best way to do this, I now 
/// classes and interfaces are a much better way to go about things but
/// I oringinaly built the game without this info and do not have time
/// to go back and change it all///
/// </summary>
public abstract class Friendlies : MonoBehaviour
{
    /// <summary>
    /// Assigned by the subclass (PlayerScript.Start); every animation call here depends on it being
    /// set.
    /// </summary>
    protected Animator characterAnimation;

    [SerializeField]
    protected float speed;

    [SerializeField]
    protected Text woodCounter;

    [SerializeField]
    protected Text plankCounter;

    [SerializeField]
    protected Text stoneCounter;

    [SerializeField]
    protected Text coconutCounter;

    [SerializeField]
    protected GameObject woodImage;

    [SerializeField]
    protected GameObject stoneImage;

    [SerializeField]
    protected GameObject plankImage;

    [SerializeField]
    protected GameObject coconutImage;

    /// <summary>
    /// Goods currently held. Gathering stops once carrying.Total() reaches maxCarryWeight.
    /// </summary>
    protected Resources carrying = new Resources(0, 0, 0, 0);

    protected int maxCarryWeight = 20;

    /// <summary>
    /// Null means idle. HandleQueue only takes a new event while this is null. The event stays in
    /// myQueue until EventComplete removes it.
    /// </summary>
    protected EventObject currentEvent;

    /// <summary>
    /// Walking while following path; on arrival Move switches this to the event's own state, so
    /// HandleEvent runs the work handler.
    /// </summary>
    protected State currentState;

    protected List<EventObject> myQueue = new List<EventObject>();

    /// <summary>
    /// Seconds of game-scaled time per gathered unit. At 0.8 and GameSpeed 1, filling 20 slots
    /// takes 16 seconds.
    /// </summary>
    protected float gatherRate = .8f;

    protected float timer;

    /// <summary>
    /// World position of the tile being walked to; Move steps toward it and pops the next node on
    /// arrival.
    /// </summary>
    protected Vector3 destination;

    /// <summary>
    /// Remaining route from AStar; the top node is the next tile.
    /// </summary>
    protected Stack<Node> path = new Stack<Node>();

    protected TreeScript currentTree;

    protected HarvestScript currentNut;

    protected RockScript currentRock;

    //research refs
    protected ResearchScript currentHammock;

    //construction refs
    protected ConstructionScript currentConstruction;

    protected PlankScript currentPlank;

    protected BuildingsSuperClass currentUpgrade;

    /// <summary>
    /// Storage chosen by the last search; DepositResources, Plank and Build deposit into or take
    /// from it.
    /// </summary>
    protected Building closestStorage;


    public Point GridPosition {
        get;
        set;
    }

    public virtual void RemoveEvent(int index)
    {
       
        myQueue.RemoveAt(index);
    }

    /// <summary>
    /// Assign the first event in the queue as current event
    /// and then set the worker to that event.
    /// </summary>
    /// <returns></returns>
    protected void HandleQueue()
    {
        // The event is read but not removed, so myQueue[0] stays the current event while it runs.
        if (myQueue.Count > 0 && currentEvent == null)
        {
            currentEvent = myQueue[0];

            // Each setup method paths somewhere and sets currentState to Walking; SetPlank can
            // instead drop the event and leave currentEvent null.
            switch (currentEvent.Event)
            {
                case State.Walking:
                    SetPath(currentEvent.Goal);
                    break;
                case State.Chopping:
                    SetTree();
                    break;

                case State.Harvest:
                    SetNut();
                    break;

                case State.Minning:
                    SetRock();
                    break;

                case State.Researching:
                    SetHammock();
                    break;

                case State.Building:
                    SetConstruction();
                    break;

                case State.Planking:
                    SetPlank();
                    break;

                case State.Upgrading:
                    SetUpgrade();
                    break;
            }
        }
    }
       
    protected void HandleEvent()
    {
        // Upgrading shares Build, which picks the drop-off target from the event type.
        switch (currentState)
        {
            case State.Walking:
                Move();
                break;
            case State.Chopping:
                Chop();
                break;

            case State.Harvest:
                Harvest();
                break;

            case State.Minning:
                Mine();
                break;

            case State.Researching:
                Research();
                break;

            case State.Building:
                Build();
                break;

            case State.Planking:
                Plank();
                break;
            case State.Upgrading:
                Build();
                break;
        }
    }

    /// <summary>
    /// Called after the new walk has been appended. If the current event is a walk, emptying its
    /// path makes Move finish it at the next tile. The loop then removes queued walks between the
    /// current event at index 0 and the newest one. For example [walk, chop, walk, walkNew] becomes
    /// [walk, chop, walkNew]. Counting down keeps removals from shifting indexes still to be
    /// visited.
    /// </summary>
    public void AddWalk(EventObject newWalk)
    {
        if (currentEvent != null)
        {
            if (currentEvent.Event == State.Walking)
            {
                ClearPath();
            }

            for (int i = myQueue.Count - 2; i >= 1; i--)
            {
                if (myQueue[i].Event == State.Walking)
                {
                    EventObject oldWalk = myQueue[i];
                    myQueue.Remove(oldWalk);
                }
            }
        }
    }

    public void InteruptEvent()
    {
        // Setting IsCompleted as well as IsInterupted sends the state handlers into their
        // finishing branches on later frames.
        if (currentEvent != null)
        {
            currentEvent.IsInterupted = true;
            currentEvent.IsCompleted = true;

            // A plank maker is told to stop. An empty-handed walker just halts. A loaded walker
            // heads to storage through StopEvent. Any other working state stops its animations and
            // walks to storage with what it holds.
            if (currentEvent.Event == State.Planking)
            {
                currentPlank.InterruptPlanking();
                StopEvent();
            }
            else if (currentState == State.Walking && carrying.Total() == 0)
            {
                ClearPath();
                StopResources();
            }
            else if (currentState == State.Walking && carrying.Total() > 0)
            {
                StopEvent();
            }
            else
            {
                StopResources();
                WalkToStorage();
            }
        }
    }

    public void EmptyQueu()
    {
        // EventComplete drops the current event, then Clear empties the rest, so the body runs at
        // most once before the interface is refreshed.
        while (myQueue.Count > 0)
        {
            EventComplete();
            myQueue.Clear();
            Singleton<InterfaceManager>.Instance.DisplayEvent(myQueue);
        }
    }

    /// <summary>
    /// Walks evenly always have current divded by 32(32x32pixel tiles)
    /// goTo is set as path[path.count - 1]
    /// current is the current world position
    /// </summary>
    protected void Move()
    {
        // MoveTowards returns the target exactly once it is within one step, so the equality check
        // below does trigger on arrival. The step is scaled by the global GameSpeed.
        transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed);

        if (transform.position == destination)
        {
            // Sorting by grid Y draws characters on lower rows over those above.
            GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;

            /*** check for animations ***/
            if (path != null && path.Count > 0)
            {
                // Face the direction of the next tile before taking it as the new grid position
                // and destination.
                AnimateWalking(GridPosition, path.Peek().GridPosition);

                GridPosition = path.Peek().GridPosition;
                destination = path.Pop().worldPostion;
            }
            else
            {
                characterAnimation.SetInteger("Horizontal", 0);
                characterAnimation.SetInteger("Verticle", 0);

                // Path exhausted. A walk event is finished here. Any other event switches
                // currentState to its own type, so the work handler runs from the next frame.
                if (currentEvent.Event == State.Walking)
                {
                    
                    // While the EventManager reports shooting, held goods go straight into the hut
                    // and the character is sent to the hut's golden tile.
                    if (Singleton<EventManager>.Instance.isShooting)
                    {
                        if (carrying.Total() > 0)
                        {
                            Singleton<GameManager>.Instance.MyHut.Deposite(carrying);
                            carrying.Reset();
                            DisplayCarrying();
                        }

                        CallMyManagerInactive(Singleton<GameManager>.Instance.MyHut.goldenTile);
                    }

                    EventComplete();    
                }
                else
                {
                    /*** start the next event state ***/
                    currentState = currentEvent.Event;
                }
            }
        }
    }

    /// <summary>
    /// finds the shortest path from current position to goal
    /// </summary>
    /// <param name="goTo"></param>
    protected void SetPath(Point target)
    {   
        // Popping the first node at once gives Move a destination, so movement starts on the next
        // frame.
        path = AStar.GetPath(GridPosition, target);
        SetGridPosition();
        currentState = State.Walking;
    }

    protected void SetGridPosition()
    {
        if (path != null && path.Count > 0)
        {
            AnimateWalking(GridPosition, path.Peek().GridPosition);

            GridPosition = path.Peek().GridPosition;
            destination = path.Pop().worldPostion;
        }
    }

    protected void ClearPath()
    {
        while (path.Count > 0)
        {
            path.Pop();
        }
    }

    /// <summary>
    /// Returns true at most once per gatherRate interval, while fetching, not completed and under
    /// the carry limit. A full load or a finished event calls StopEvent, which heads to storage.
    /// Arriving there with CurrentState DroppingOff deposits instead. For example, at gatherRate
    /// 0.8 and GameSpeed 2, one unit comes every 0.4 real seconds.
    /// </summary>
    protected bool GatherResource()
    {
        if (currentEvent.CurrentState == State.Fetching)
        {
            if (!currentEvent.IsCompleted && carrying.Total() < maxCarryWeight)
            {
                timer += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
                if (timer >= gatherRate)
                {
                    timer = 0;
                    return true;
                }
            }
            else
            {
                StopEvent();
            }
        }
        else
        {
            DepositResources();
        }

        return false;
    }

    /// <summary>
    /// Walk to the closests storage
    /// </summary>
    protected void DepositResources()
    {
        // Deposite returns what did not fit. Leftovers send the character to another storage; an
        // empty load sends it back to the goal, or ends a completed event.
        carrying = closestStorage.Deposite(carrying);

        if (carrying.Total() > 0)
        {
            WalkToStorage();
        }
        else
        {
            WalkToGoal(currentEvent.Goal);

        }

        DisplayCarrying();
    }

    protected void SetTree()
    {
        currentTree = currentEvent.Tree;

        WalkToGoal(currentEvent.Goal);
    }

    protected void Chop()
    {
        // Three phases: chop while the tree has health; when it runs out, mark the event done and
        // destroy the tree; once done, deposit anything held and finish.
        if (currentTree != null && currentTree.treeHealth > 0 && !currentEvent.IsCompleted)
        {
            AinimateChopping();

            if (GatherResource())
            {
                carrying.Wood++;
                currentTree.TakeDamage();
                DisplayCarrying();
            }
        }
        else if (currentEvent != null && !currentEvent.IsCompleted)
        {
            currentEvent.IsCompleted = true;
            // StopEvent finishes at once if nothing is held; otherwise the character walks to
            // storage, and on arrival the last branch deposits and completes.
            StopEvent();

            if(currentTree != null)
            {
                currentTree.Destroy();
            }
        }
        else
        {
            if (carrying.Total() > 0)
            {
                DepositResources();
            }
            EventComplete();
            
        }
    }

    protected void SetNut()
    {
        currentNut = currentEvent.CoconutTree;

        WalkToGoal(currentEvent.Goal);
    }

    protected void Harvest()
    {
        // Same pattern as Chop, but an empty coconut tree is not destroyed; its SetTimer is called
        // instead.
        if (currentNut != null && currentNut.numberOfCoconuts > 0 && !currentEvent.IsCompleted)
        {
            AnimateHarvesting();

            if (GatherResource())
            {
                carrying.Coconuts++;
                currentNut.TakeDamage();
                DisplayCarrying();
            }
        }
        else if (!currentEvent.IsCompleted)
        {
            // If currentNut is null here, the event is never marked completed by this branch.
            if(currentNut !=null)
            {
                currentEvent.IsCompleted = true;
                StopEvent();
                currentNut.SetTimer();
            }
        }
        else
        {
            if (carrying.Total() > 0)
            {
                DepositResources();
            }
            EventComplete();
            
        }
    }

    protected void SetRock()
    {
        currentRock = currentEvent.Rock;

        WalkToGoal(currentEvent.Goal);
    }

    protected void Mine()
    {
        // Same three phases as Chop, for rocks.
        if (currentRock != null && currentRock.rockHealth > 0 && !currentEvent.IsCompleted)
        {
            AnimateMining();

            if (GatherResource())
            {
                carrying.Stone++;
                currentRock.TakeDamage();
                DisplayCarrying();
            }
        }
        else if (!currentEvent.IsCompleted)
        {
            currentEvent.IsCompleted = true;
            StopEvent();

            if(currentRock != null)
            {
                currentRock.Destroy();
            }
        }
        else
        {
            if (carrying.Total() > 0)
            {
                DepositResources();
            }
            EventComplete();
            
        }
    }

    protected void SetHammock()
    {
        currentHammock = currentEvent.Hammock;

        WalkToGoal(currentEvent.Goal);
    }   

    protected void Research()
    {
        // Until the event is completed, this runs every frame, handing this character to the
        // hammock and calling the manager hook for the hammock's golden tile.
        if (currentEvent.IsCompleted)
        {
            EventComplete();
        }
        else
        {
            currentHammock.StartResearch(this);
            CallMyManagerInactive(currentHammock.goldenTile);
        }
    }

    /// <summary>
    /// Public entry that reactivates the event manager and ends the research event.
    /// </summary>
    public void ResearchComplete()
    {
        CallMyManagerActive();
        EventComplete();
    }
    
    protected void SetPlank()
    {
        // Only one friendly may use a plank maker at a time. The flag is cleared again in
        // PlankComplete.
        if (!currentEvent.Planking.currentlyHasFriendly)
        {
            currentPlank = currentEvent.Planking;
            currentPlank.currentlyHasFriendly = true;
            // Only the missing part of the cost is fetched. For example, a cost of 10 wood with 4
            // already present leaves 6 to bring. With nothing missing, the character walks
            // straight to the site.
            currentEvent.cost = (currentPlank.cost - currentPlank.currentResources);
            if (currentEvent.cost.Total() == 0)
            {
                WalkToDropOffResourcesAtSite();
            }
            else
            {
                FindResourcesInStorage();
            }
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Plank maker already in use",3);
            // The event is dropped from the front and currentEvent cleared, so HandleQueue picks
            // the next event on the next frame.
            myQueue.RemoveAt(0);
            currentEvent = null;
        }
    }

    protected void Plank()
    {
        // At the storage: take up to maxCarryWeight of the remaining cost, then walk to the site.
        if (currentEvent.CurrentState == State.Fetching && !currentEvent.IsCompleted)
        {
            carrying = closestStorage.GetResources(currentEvent.cost, maxCarryWeight);
            DisplayCarrying();

            WalkToDropOffResourcesAtSite();
        }
        else if(currentEvent.CurrentState == State.DroppingOff && !currentEvent.IsCompleted)
        {
            // At the site: DropOffResources returns what is still missing. More missing means
            // another storage trip. Nothing missing calls the manager hook with the plank maker's
            // golden tile. The load is cleared either way.
            currentEvent.cost = currentPlank.DropOffResources(carrying, this);

            if (currentEvent.cost.Total() > 0)
            {
                FindResourcesInStorage();
            }
            else
            {
                CallMyManagerInactive(currentPlank.goldenTile);
            }
            carrying.Reset();

            DisplayCarrying();
        }
        else if (currentEvent.IsCompleted)
        {
            if (carrying.Total() > 0)
            {
                DepositResources();
            }
            EventComplete();
            
        }
        
    }

    public void PlankComplete()
    {
        CallMyManagerActive();
        // Completion always yields 15 planks, which are carried back to storage. The completed
        // branch of Plank then deposits them and ends the event.
        carrying.Planks = 15;
        currentPlank.currentlyHasFriendly = false;
        currentEvent.IsCompleted = true;
        WalkToStorage();
        DisplayCarrying();
    }

    /// <summary>
    /// Notifies the plank maker or hammock before the general interrupt, since those events wait on
    /// the building rather than on this character.
    /// </summary>
    public void CancelBuildingResourceEvent()
    { 
        if (currentEvent != null)
        {
            if (currentEvent.Event == State.Planking)
            {
                currentPlank.InterruptPlanking();
            }
            else if (currentEvent.Event == State.Researching)
            {
                currentHammock.InteruptEvent();
            }

            InteruptEvent();
        }
        
    }

    //change the current state to walking, assign the path goal to the resource then call above set path method

    protected void WalkToGoal(Point goal)
    {
        // Paths to the current event's goal and marks the trip as Fetching; a completed event is
        // finished instead.
        if (!currentEvent.IsCompleted)
        {
            currentEvent.CurrentState = State.Fetching;
            SetPath(currentEvent.Goal);
        }
        else
        {
            EventComplete();
        }
    }

    //find the closest storage point  and walk to it

    protected void WalkToStorage()
    {
        closestStorage = FindClosetsStorage();

        // With nowhere to store, the event ends and the held goods are discarded.
        if (closestStorage != null)
        {
            currentEvent.CurrentState = State.DroppingOff;
            SetPath(closestStorage.GridPosition);
        }
        else
        {
            EventComplete();
            carrying.Reset();
            DisplayCarrying();
        }
    }

    /// <summary>
    /// Distance is Manhattan tiles times 10. Storages qualify only with space and when not
    /// animating. The hut is checked last and must be strictly closer. An animating hut still wins
    /// when no storage qualified. For example, from (5,5), a storage at (8,6) scores 40 and the hut
    /// at (5,7) scores 20, so the hut is chosen. With no storages at all, the hut is returned only
    /// if it has space, else null.
    /// </summary>
    protected Building FindClosetsStorage()
    {
        List<StorageScript> storageList = Singleton<GameManager>.Instance.GetStorage();
        int walkingDistance = 0;
        Building closestStorage = null;
        Building tmpHut = Singleton<LevelManager>.Instance.Tiles[Singleton<GameManager>.Instance.HutPosition].myBuilding;

        if (storageList.Count == 0)
        {
            if (tmpHut.CheckSpace())
            {
                return tmpHut;
            }
            return closestStorage;
        }

        int closestDistance = int.MaxValue;

        foreach (StorageScript storage in storageList)
        {
            walkingDistance = (Math.Abs(GridPosition.X - storage.GridPosition.X) + Math.Abs(GridPosition.Y - storage.GridPosition.Y)) * 10;


            if (walkingDistance < closestDistance && storage.CheckSpace() && !storage.animating)
            {
                closestDistance = walkingDistance;
                closestStorage = storage;
            }
        }

        walkingDistance = (Math.Abs(GridPosition.X - tmpHut.GridPosition.X) + Math.Abs(GridPosition.Y - tmpHut.GridPosition.Y)) * 10;

        if (walkingDistance < closestDistance && tmpHut.CheckSpace())
        {
            if (closestDistance == int.MaxValue || !tmpHut.animating)
            {
                return tmpHut;
            }
            else if(tmpHut.animating)
            {
                return closestStorage;
            }
        }

        return closestStorage;
    }

    //if current event is completed then event is over otherwise continue searching
    //the current event state is set to fetching so the workers will go back for more once completed
    //if the current event is done then set event to null
    protected void StopEvent()
    {
        // A finished event with empty hands ends now; otherwise the character goes to storage.
        // Later phases finish it there.
        if (currentEvent.IsCompleted && carrying.Total() == 0)
        {
            EventComplete();
        }
        else
        {
            WalkToStorage();
        }
        StopResources();
    }

    public void StopResources()
    {
        /***stop resource animations***/
        characterAnimation.SetInteger("WoodHorizontal", 0);
        characterAnimation.SetInteger("WoodVerticle", 0);

        characterAnimation.SetInteger("MineHorizontal", 0);
        characterAnimation.SetInteger("MineVerticle", 0);

        characterAnimation.SetInteger("HarvestHorizontal", 0);
        characterAnimation.SetInteger("HarvestVerticle", 0);
    }

    //builds new buildings
    protected void SetConstruction()
    {
        // Construction and upgrades start at a storage holding the event's cost, not at the site.
        currentConstruction = currentEvent.Construction;
        FindResourcesInStorage();
    }

    protected void SetUpgrade()
    {
        currentUpgrade = currentEvent.UpgradeBuilding;
        FindResourcesInStorage();
    }

    /// <summary>
    /// Same fetch-and-drop loop as Plank. Each drop-off lowers the event's cost, and the event ends
    /// when the cost reaches zero.
    /// </summary>
    protected void Build()
    {
        if (!currentEvent.IsCompleted)
        {
            if (currentEvent.CurrentState == State.Fetching)
            {
                // Takes at most maxCarryWeight of the remaining cost, so large costs take several
                // trips.
                carrying = closestStorage.GetResources(currentEvent.cost, maxCarryWeight);

                WalkToDropOffResourcesAtSite();
                DisplayCarrying();
            }
            else if (currentEvent.CurrentState == State.DroppingOff)
            {
                if(currentEvent.Event == State.Building)
                {
                    currentEvent.cost = currentConstruction.DropOff(carrying);
                }
                else if(currentEvent.Event == State.Upgrading)
                {
                    currentEvent.cost = currentUpgrade.DropOff(carrying);
                }

                if (currentEvent.cost.Total() == 0)
                {
                    EventComplete();
                }
                else
                {
                    FindResourcesInStorage();
                }
                carrying.Reset();
                DisplayCarrying();
            }
        }
        else
        {
            if (carrying.Total() > 0)
            {
                DepositResources();
            }
            EventComplete();
            
        }
    }

    

    //find the goal location so it can set the path for the current event and walk there to drop off resources
    protected void WalkToDropOffResourcesAtSite()
    {
        // Sets DroppingOff so that, on arrival, the work handler delivers instead of fetching.
        if (!currentEvent.IsCompleted)
        {
            currentEvent.CurrentState = State.DroppingOff;
            SetPath(currentEvent.Goal);
        }
        else
        {
            EventComplete();
        }
    }

    //in the repair and construction events there is a cost property to hold the cost of repairing or building
    //the event requires
    protected void FindResourcesInStorage()
    {
        // A storage must hold the event's whole remaining cost; if none does, the player sees an
        // error and the event is interrupted.
        closestStorage = FindClosetsStorageWithResorces(currentEvent.cost);

        if (closestStorage != null)
        {
            currentEvent.CurrentState = State.Fetching;
            SetPath(closestStorage.GridPosition);
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Not enough Resources ", 2f);
            InteruptEvent();
        }
    }

    /// <summary>
    /// Same selection rules as FindClosetsStorage, with CheckResources(cost) in place of a space
    /// check.
    /// </summary>
    protected Building FindClosetsStorageWithResorces(Resources cost)
    {
        var storageList = Singleton<GameManager>.Instance.GetStorage();
        int walkingDistance = 0;
        Building closestStorage = null;
        Building tmpHut = Singleton<LevelManager>.Instance.Tiles[Singleton<GameManager>.Instance.HutPosition].myBuilding;

        if (storageList.Count == 0)
        {
            if (tmpHut.CheckResources(cost))
            {
                return tmpHut;
            }
            return closestStorage;
        }

        int closestDistance = int.MaxValue;

        foreach (StorageScript storage in storageList)
        {
            walkingDistance = (Math.Abs(GridPosition.X - storage.GridPosition.X) + Math.Abs(GridPosition.Y - storage.GridPosition.Y)) * 10;


            if (walkingDistance < closestDistance && !storage.animating && storage.CheckResources(cost))
            {
                closestDistance = walkingDistance;
                closestStorage = storage;

            }
        }

        walkingDistance = (Math.Abs(GridPosition.X - tmpHut.GridPosition.X) + Math.Abs(GridPosition.Y - tmpHut.GridPosition.Y)) * 10;

        if (walkingDistance < closestDistance && tmpHut.CheckResources(cost))
        {
            if (closestDistance == int.MaxValue || !tmpHut.animating)
            {
                return tmpHut;
            }
            else if (tmpHut.animating)
            {
                return closestStorage;
            }
        }


        return closestStorage;
    }

    /// <summary>
    /// Horizontal follows the sign of the X change, and Verticle takes the opposite sign of the Y
    /// change. For example, stepping from (2,3) to (3,2) sets Horizontal 1 and Verticle 1. Standing
    /// still sets both to 0.
    /// </summary>
    protected void AnimateWalking(Point currentPosition, Point nextPositoin)
    {
        if ((currentPosition.Y == nextPositoin.Y) && (currentPosition.X == nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 0);
            characterAnimation.SetInteger("Verticle", 0);

        }
        else if ((currentPosition.Y > nextPositoin.Y) && (currentPosition.X == nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 0);
            characterAnimation.SetInteger("Verticle", 1);

        }
        else if ((currentPosition.Y < nextPositoin.Y) && (currentPosition.X == nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 0);
            characterAnimation.SetInteger("Verticle", -1);

        }
        else if ((currentPosition.Y == nextPositoin.Y) && (currentPosition.X < nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 1);
            characterAnimation.SetInteger("Verticle", 0);
        }
        else if ((currentPosition.Y == nextPositoin.Y) && (currentPosition.X > nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", -1);
            characterAnimation.SetInteger("Verticle", 0);
        }
        else if ((currentPosition.Y < nextPositoin.Y) && (currentPosition.X < nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 1);
            characterAnimation.SetInteger("Verticle", -1);

        }
        else if ((currentPosition.Y < nextPositoin.Y) && (currentPosition.X > nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", -1);
            characterAnimation.SetInteger("Verticle", -1);
        }
        else if ((currentPosition.Y > nextPositoin.Y) && (currentPosition.X < nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", 1);
            characterAnimation.SetInteger("Verticle", 1);
        }
        else if ((currentPosition.Y > nextPositoin.Y) && (currentPosition.X > nextPositoin.X))
        {
            characterAnimation.SetInteger("Horizontal", -1);
            characterAnimation.SetInteger("Verticle", 1);

        }
    }

    /// <summary>
    /// A vertical offset from the goal takes priority over a horizontal one. Standing on the goal
    /// tile changes nothing.
    /// </summary>
    public void AinimateChopping()
    {
        if (GridPosition.Y > currentEvent.Goal.Y)
        {
            characterAnimation.SetInteger("WoodHorizontal", 0);
            characterAnimation.SetInteger("WoodVerticle", 1);

        }
        else if (GridPosition.Y < currentEvent.Goal.Y)
        {
            characterAnimation.SetInteger("WoodHorizontal", 0);
            characterAnimation.SetInteger("WoodVerticle", -1);

        }
        else if (GridPosition.X < currentEvent.Goal.X)
        {
            characterAnimation.SetInteger("WoodHorizontal", 1);
            characterAnimation.SetInteger("WoodVerticle",0);
        }
        else if (GridPosition.X > currentEvent.Goal.X)
        {
            characterAnimation.SetInteger("WoodHorizontal", -1);
            characterAnimation.SetInteger("WoodVerticle", 0);
        
        }
    }

    /// <summary>
    /// Faces the coconut tree's own grid position rather than the event goal.
    /// </summary>
    protected void AnimateHarvesting()
    {
        if (GridPosition.Y > currentNut.GridPosition.Y)
        {
            characterAnimation.SetInteger("HarvestHorizontal", 0);
            characterAnimation.SetInteger("HarvestVerticle", 1);

        }
        else if (GridPosition.Y < currentNut.GridPosition.Y)
        {
            characterAnimation.SetInteger("HarvestHorizontal", 0);
            characterAnimation.SetInteger("HarvestVerticle", -1);

        }
        else if (GridPosition.X < currentNut.GridPosition.X)
        {
            characterAnimation.SetInteger("HarvestHorizontal", 1);
            characterAnimation.SetInteger("HarvestVerticle", 0);
        }
        else if (GridPosition.X > currentNut.GridPosition.X)
        {
            characterAnimation.SetInteger("HarvestHorizontal", -1);
            characterAnimation.SetInteger("HarvestVerticle", 0);
        }
    }

    protected void AnimateMining()
    {
        if (GridPosition.Y > currentEvent.Goal.Y)
        {
            characterAnimation.SetInteger("MineHorizontal", 0);
            characterAnimation.SetInteger("MineVerticle", 1);

        }
        else if (GridPosition.Y < currentEvent.Goal.Y)
        {
            characterAnimation.SetInteger("MineHorizontal", 0);
            characterAnimation.SetInteger("MineVerticle", -1);

        }
        else if (GridPosition.X < currentEvent.Goal.X)
        {
            characterAnimation.SetInteger("MineHorizontal", 1);
            characterAnimation.SetInteger("MineVerticle", 0);
        }
        else if (GridPosition.X > currentEvent.Goal.X)
        {
            characterAnimation.SetInteger("MineHorizontal", -1);
            characterAnimation.SetInteger("MineVerticle", 0);
        }
    }

    protected void UpdateSpeed(float speed)
    {
        characterAnimation.speed = speed;
    }

    protected void DisplayCarrying()
    {
        DisplayCarrying(carrying.Wood, woodImage, woodCounter);
        DisplayCarrying(carrying.Stone, stoneImage, stoneCounter);
        DisplayCarrying(carrying.Planks, plankImage, plankCounter);
        DisplayCarrying(carrying.Coconuts, coconutImage, coconutCounter);
    }

    /// <summary>
    /// The count text is always updated; the icon shows only for positive counts.
    /// </summary>
    protected void DisplayCarrying(int current, GameObject image, Text text)
    {
        if (current > 0)
        {
            image.SetActive(true);
            text.text = current.ToString();
        }
        else
        {
            text.text = current.ToString();
            image.SetActive(false);
        }
    }

    public void IncreaseSpeed()
    {
        // Sets a fixed value, replacing whatever speed was in effect.
        speed = 5;
    }

    public void DecreaseSpeed()
    {
        speed = 3;
    }

    /// <summary>
    /// Must remove the current event from the queue and clear currentEvent, or HandleQueue never
    /// starts another.
    /// </summary>
    public abstract void EventComplete();

    public abstract void AddToMyQueue(EventObject newEvent);

    public abstract void CallMyManagerInactive(TileScript tile);

    public abstract void CallMyManagerActive();

    public abstract void MaxResources(State resource);
}






/// <summary>
/// The player character: queue capped at five, interface refreshed on every change, and the
/// animator and stats swapped per level.
/// </summary>
public class PlayerScript : Friendlies
{
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public RuntimeAnimatorController Level3;

    /// <summary>
    /// Hold the normal stats while SuperStevie's boost is active.
    /// </summary>
    private int savedCarry;
    private float savedSpeed;
    private float savedGather;

    private void Start()
    {
        characterAnimation = GetComponent<Animator>();
        characterAnimation.runtimeAnimatorController = Level1;

        // These are static events, so OnDestroy unsubscribes; otherwise they would keep calling
        // into this object after it is destroyed.
        GameManager.UpdateMedia += UpdateSpeed;
        GameManager.MaxResource += MaxResources;
    }
    
    /// <summary>
    /// Completes the event
    /// </summary>
    public override void EventComplete()
    {
        myQueue.Remove(currentEvent);
        currentEvent = null;
        Singleton<InterfaceManager>.Instance.DisplayEvent(myQueue);
    }

    public void SwapOutForLevel2()
    {
        characterAnimation.runtimeAnimatorController = Level2;
        Singleton<GameManager>.Instance.playerLevel = 2;
        // Level 2 raises the carry limit to 25 and gathers a unit every 0.7 seconds instead of
        // 0.8.
        maxCarryWeight = 25;
        gatherRate = .7f;
    }

    public void SwapOutForLevel3()
    {
        characterAnimation.runtimeAnimatorController = Level3;
        Singleton<GameManager>.Instance.playerLevel = 3;
        maxCarryWeight = 30;
        gatherRate = .6f;
    }


    /// <summary>
    /// take the new player event and add it to the player queue
    /// </summary>
    /// <param name="newEvent"></param>
    public override void AddToMyQueue(EventObject newEvent)
    {
        // Events beyond the fifth are ignored without notice.
        if (myQueue.Count < 5)
        {
            myQueue.Add(newEvent);

            if(newEvent.Event == State.Walking)
            {
                AddWalk(newEvent);
            }
            Singleton<InterfaceManager>.Instance.DisplayEvent(myQueue);
        }
        
    }

    public override void RemoveEvent(int index)
    {
        myQueue.RemoveAt(index);
        Singleton<InterfaceManager>.Instance.DisplayEvent(myQueue);
    }

    /// <summary>
    /// checks for any events that are no longeer valid
    /// </summary>
    public override void MaxResources(State resource)
    {
        // Nothing is pruned while idle. Index 0 is the current event, handled by InteruptEvent;
        // the loop removes matching events from index 1 on. It only advances i when nothing was
        // removed, so the item shifted into place is still checked.
        if (currentEvent != null)
        {
            //if current event has no valid original plck/target invalidate it
            if (currentEvent.Event == resource)
            {
                InteruptEvent();
            }
            
            int i = 1;
            while (i < myQueue.Count)
            {
                if (myQueue[i].Event == resource)
                {
                    myQueue.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }



    private void Update()
    {
        // Taking a new event first lets it start handling in the same frame.
        HandleQueue();

        if (currentEvent != null)
        {
            HandleEvent();
        }
    }

    private void OnDestroy()
    {
        GameManager.UpdateMedia -= UpdateSpeed;
        GameManager.MaxResource -= MaxResources;

    }
    
    public override void CallMyManagerInactive(TileScript goldenTile)
    {
        // Already on the golden tile, the event manager is deactivated; otherwise a walk to that
        // tile is appended.
        if (GridPosition == goldenTile.GridPosition)
        {
            Singleton<EventManager>.Instance.SetInActive();
        }
        else
        {
            WalkEvent walk = new WalkEvent(goldenTile.GridPosition);
            myQueue.Add(walk);
        }
    }

    public override void CallMyManagerActive()
    {
        Singleton<EventManager>.Instance.SetActive();
    }

    /// <summary>
    /// Allows at most one research event in the queue.
    /// </summary>
    public bool ValidResearch()
    {
        bool result = true;

        for(int i = 0; i < myQueue.Count; i++)
        {
            if(myQueue[i].Event == State.Researching)
            {
                return false;
            }
        }

        return result;
    }

    public bool ValidUpgrade(BuildingsSuperClass upgrade)
    {
        bool result = true;

        for (int i = 0; i < myQueue.Count; i++)
        {
            if (myQueue[i].Event == State.Upgrading && myQueue[i].UpgradeBuilding == upgrade)
            {
                return false;
            }
        }

        return result;
    }

    public List<EventObject> GetQueue()
    {
        // Returns the live list, so callers' changes affect the queue itself.
        return myQueue;
    }

    //*** animations **/
    public void DropCarrying()
    {
        carrying.Reset();
        DisplayCarrying();
    }

    public void FaceLeft()
    {
        characterAnimation.SetTrigger("LeftIdle");
    }

    public void FaceLeftOff()
    {
        characterAnimation.ResetTrigger("LeftIdle");
        characterAnimation.SetTrigger("Idle");
    }

    public void Fall()
    {
        characterAnimation.SetTrigger("Fallen");
    }
    //*** animations **/


    public void SuperStevie()
    {
        // Originals are saved only when no reset is pending, so a second boost doesn't save the
        // boosted values as the normal ones.
        if (!IsInvoking("ResetPlayer"))
        {
            savedCarry = maxCarryWeight;
            savedGather = gatherRate;
            savedSpeed = speed;
        }

        maxCarryWeight = 100;
        gatherRate = .1f;
        speed = 10;

        // ResetPlayer restores the saved stats 30 seconds later.
        Invoke("ResetPlayer", 30);

    }
    public void ResetPlayer()
    {
        maxCarryWeight = savedCarry;
        gatherRate = savedGather;
        speed = savedSpeed;

    }
}
