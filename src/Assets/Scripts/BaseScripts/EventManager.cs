/*
 * Builds queued events for a single player object and coordinates that player's state around enemy
 * waves and a tutorial hut build. Each Create method makes an event aimed at a grid position and
 * appends it to the player's queue, or shows an on-screen error instead when the player or target
 * refuses. GameManager's wave start and end notifications drive WalkToBase and SetActive, which
 * toggle the shooting flag, the player's speed and its active state. SetInActive hides the player
 * and starts attacking only while that flag is set. SetPlayer must run before any other method
 * that uses the player, since nearly all of them dereference it.
 */
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
    private PlayerScript player;
    
    /// <summary>
    /// Set to true by WalkToBase and cleared by SetActive. SetInActive reads it to decide whether
    /// hiding the player also starts an attack.
    /// </summary>
    public bool isShooting;
    /// <summary>
    /// While true, CreateNewBuilding sends the construction down the tutorial walk path instead of
    /// queueing a BuildEvent.
    /// </summary>
    public bool buildingTutorialHut;

    /// <summary>
    /// Set when research is requested on a hammock whose token is PlankMaker, even if the request
    /// is then refused. Nothing here resets it.
    /// </summary>
    public bool startedResearch = false;

    [SerializeField] CameraMovement gameCamera;

    /// <summary>
    /// Stored by BuildHutTutorial and used by TriggerHutConstruction. It stays null until
    /// BuildHutTutorial has run.
    /// </summary>
    ConstructionScript tutorialConstruction;

    void Start()
    {
        // These subscriptions are removed in OnDestroy, so a destroyed manager no longer receives
        // wave notifications.
        GameManager.EnemyWaveStarted += WalkToBase;
        GameManager.EnemyWaveEnded += SetActive;
    }

    public void SetPlayer(PlayerScript newFriendly)
    {
        player = newFriendly;
    }

    public void CreateNewWalkingPlayer(TileScript goal)
    {
        WalkEvent newEvent = new WalkEvent(goal.GridPosition);
        player.AddToMyQueue(newEvent);        
    }

    public void CreateNewChoppingPlayer(TreeScript tree)
    {
        ChopEvent newEvent = new ChopEvent(tree.GridPosition, tree);
        player.AddToMyQueue(newEvent);
    }

    public void CreateNewHarvestPlayer(HarvestScript coconutTree)
    {
        HarvestEvent newEvent;
        // The player stands one tile beside the tree, on the side facing the hut. For a tree at X
        // 10 with the hut at X 5, the target is X 9. For a tree at or left of the hut's X, the
        // target is X + 1.
        if (coconutTree.GridPosition.X > GameManager.Instance.HutPosition.X)
        {
            newEvent = new HarvestEvent(new Point(coconutTree.GridPosition.X - 1, coconutTree.GridPosition.Y), coconutTree);
        }
        else
        {
            newEvent = new HarvestEvent(new Point(coconutTree.GridPosition.X + 1, coconutTree.GridPosition.Y), coconutTree);
        }
        player.AddToMyQueue(newEvent);
    }

    public void CreateNewMining(RockScript rock)
    {
        MineEvent newEvent = new MineEvent(rock.GridPosition, rock);
        player.AddToMyQueue(newEvent);
    }

    public void CreateNewResearchPlayer(ResearchScript hammock)
    {
        if (hammock.currentToken == UpgradeTokens.PlankMaker)
        {
            startedResearch = true;        
        }

        // Only one research event may be active, and the player decides whether another is
        // allowed.
        if (player.ValidResearch())
        {
            ResearchEvent newEvent = new ResearchEvent(hammock.goldenTile.GridPosition, hammock);
            player.AddToMyQueue(newEvent);
        }
        else
        {
            InterfaceManager.Instance.DisplayErrorMessage("There already is a research event active",3);
        }
    }

    public void CreateNewPlankEvent(PlankScript plankMaker)
    {
        // A plank maker already occupied by a friendly is rejected rather than queued a second
        // time.
        if (plankMaker.currentlyHasFriendly)
        {
            InterfaceManager.Instance.DisplayErrorMessage("Plank maker already in use", 3);
        }
        else
        {
            PlankEvent newEvent = new PlankEvent(plankMaker.goldenTile.GridPosition, plankMaker);
            player.AddToMyQueue(newEvent);
        }                
    }

    public void CreatNewUpgrade(BuildingsSuperClass selectedBuilding)
    {
        if (player.ValidUpgrade(selectedBuilding))
        {
            UpgradeEvent newEvent = new UpgradeEvent(selectedBuilding.GridPosition, selectedBuilding);
            player.AddToMyQueue(newEvent);
        }
        else
        {
            InterfaceManager.Instance.DisplayErrorMessage("You have already started upgrading this building", 3f);
        }
    }

    public void CreateNewBuilding(ConstructionScript construction)
    {
        if (!buildingTutorialHut)
        {
            Debug.Log("Made the event?");
            BuildEvent newEvent = new BuildEvent(construction.GridPosition, construction);
            player.AddToMyQueue(newEvent);
        }
        else
        {
            BuildHutTutorial(construction);    
        }        
    }

    public void BuildHutTutorial(ConstructionScript construction)
    {
        // The player only walks to the tile at Y + 1 from the construction. The resources are
        // delivered later by TriggerHutConstruction.
        WalkEvent newEvent = new WalkEvent(new Point(construction.GridPosition.X, construction.GridPosition.Y + 1));
        player.AddToMyQueue(newEvent);
        tutorialConstruction = construction;
    }

    public bool TriggerHutConstruction()
    {        
        // An empty queue is taken to mean the tutorial walk has finished. Until then the method
        // returns false, so a caller can poll it. On arrival it drops 15 of the first resource
        // into the stored construction and subtracts the same amount from the global stock.
        if (player.GetQueue().Count == 0)
        {
            tutorialConstruction.DropOff(new Resources(15, 0, 0, 0));
            GameManager.Instance.SubResources(new Resources(15, 0, 0, 0));
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsDoneWalking()
    {
        if (player.GetQueue().Count == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void PlayerFaceLeft()
    {
        player.FaceLeft();
    }

    public void PlayerFallen()
    {
        player.Fall();
    }

    public void PanToPlayer()
    {
        gameCamera.SetTarget(player.gameObject,1f);
    }


    public void PlayerFaceLeftOff()
    {
        player.FaceLeftOff();
    }

    public void StopCameraFollow()
    {
        gameCamera.SwitchOffTarget();
    }

    public bool CheckTreeEvent()
    {
        if(player.GetQueue().Count > 0)
        {
            // Only the event at the front of the queue is checked.
            if (player.GetQueue()[0].Event == State.Chopping)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsInHammock()
    {
        // An inactive player object is treated as being in the hammock.
        if (player.gameObject.activeSelf)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void CancelEvent(int index)
    {        
        // During an active wave nothing is cancelled, but the queue display is still refreshed
        // below.
        if (!GameManager.Instance.activeWave)
        {            
            // Index 0 is the event in progress. A hidden player is reactivated and its
            // building-resource event cancelled; a visible player is interrupted instead. Any
            // other index is removed directly.
            if (index == 0)
            {                
                if (!player.gameObject.activeSelf)
                {                    
                    SetActive();
                    player.CancelBuildingResourceEvent();
                }
                else
                {                
                    player.InteruptEvent();
                }
            }
            else
            {                
                player.RemoveEvent(index);
            }
        }
        InterfaceManager.Instance.DisplayEvent(player.GetQueue());
    }

    public bool PlayerInterruptedEvent()
    {
        // This assumes the queue is not empty.
        return player.GetQueue()[0].IsInterupted;
    }

    public void DisplayQueue()
    {
        InterfaceManager.Instance.DisplayEvent(player.GetQueue());
    }

    public void WalkToEnemie()
    {        
        // Resource work is stopped, carried items are dropped and the queue is cleared before a
        // fixed grid point is queued as the only destination.
        player.StopResources();        
        player.DropCarrying();        
        player.EmptyQueu();        
        WalkEvent newEvent = new WalkEvent(new Point(14,31));
        player.AddToMyQueue(newEvent);
        gameCamera.SetTarget(player.gameObject,-1f);
    }

    public void WalkToBase()
    {
        // A hidden player is reactivated first through SetActive, which also lowers speed and
        // clears isShooting. The later IncreaseSpeed call and the isShooting assignment therefore
        // override those resets.
        if (!player.gameObject.activeSelf)
        {            
            SetActive();
            player.CancelBuildingResourceEvent();
        }
        else
        {            
            player.StopResources();            
        }
        player.EmptyQueu();
        WalkEvent newEvent = new WalkEvent(GameManager.Instance.MyHut.goldenTile.GridPosition);
        player.AddToMyQueue(newEvent);
        player.IncreaseSpeed();
        isShooting = true;
        gameCamera.SetTarget(player.gameObject,1f);
    }

    public void SetActive()
    {
        // This undoes WalkToBase's wave state, and it runs as the handler when a wave ends.
        isShooting = false;        
        player.gameObject.SetActive(true);
        player.DecreaseSpeed();
    }

    public void SetInActive()
    {
        player.gameObject.SetActive(false);
        // Hiding the player starts an attack only during a wave that WalkToBase began.
        if (isShooting)
        {
            GameManager.Instance.StartAttacking();
        }
    }

    public void PlayerLevel2()
    {
        player.SwapOutForLevel2();
    }

    public void PlayerLevel3()
    {
        player.SwapOutForLevel3();
    }

    private void OnDestroy()
    {
        GameManager.EnemyWaveStarted -= WalkToBase;
        GameManager.EnemyWaveEnded -= SetActive;
    }

    public void SuperStevie()
    {
        player.SuperStevie();
    }


}
