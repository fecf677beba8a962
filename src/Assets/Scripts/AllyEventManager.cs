/*
 * Turns the player's job toggles into work orders for one ally and steers that ally around enemy
 * waves. A toggle change goes through ChoseEvent, which interrupts the ally's current job and
 * hands the toggle index to SelectEvent, which checks the resource cap before starting the job.
 * SpawnAlly must run first, since only it sets myAlly and links the ally back here. The ally then
 * calls ChoseEvent, CancelCurrent, SetActive and SetInActive itself, while wave start and end
 * events drive CancelCurrent and SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllyEventManager : MonoBehaviour 
{
    /// <summary>
    /// Values double as indexes into myToggleGroup, so the toggles must be ordered Idle, Wood,
    /// Stone, Planks, Coconuts.
    /// </summary>
    private enum AllyEvent { Idle, Wood, Stone, Planks, Coconuts }
    public Toggle[] myToggleGroup;
    private AllyScript myAlly;
    public GameObject ally;
    /// <summary>
    /// Index of the toggle last acted on; -1 means none, which lets ChoseEvent restart whichever
    /// toggle is still on.
    /// </summary>
    public int oldEvent = -1;
    private State currentState = State.Idle;

    private void Start()
    {
        // These are static events, so OnDestroy removes the same handlers to stop calls reaching a
        // destroyed manager.
        GameManager.EnemyWaveStarted += CancelCurrent;
        GameManager.EnemyWaveEnded += SetActive;
    }

    /// <summary>
    /// Does nothing when change is false. Every toggle that is on and differs from oldEvent
    /// interrupts the ally and is selected. Idle (index 0) matches no case in SelectEvent, so
    /// picking it only stops the current job. Example: after a wood job finishes, EventComplete
    /// sets oldEvent to -1, so with Wood still on this call runs FindClosest again for another
    /// tree.
    /// </summary>
    public void ChoseEvent(bool change)
    {
        if (change)
        {
            for (int i = 0; i < myToggleGroup.Length; i++)
            {
                if (myToggleGroup[i].isOn && oldEvent != i)
                {
                    myAlly.SwitchEvents();
                    oldEvent = i;
                    SelectEvent(i);
                }
            }
        }
    }

    public void SelectEvent(int i)
    {
        // Each resource job starts only while the stored amount is below its cap; otherwise an
        // error shows for 2 seconds and the toggles fall back to Idle.
        switch (i)
        {
            case (int)AllyEvent.Wood:
                if (Singleton<GameManager>.Instance.MaxResources.Wood > Singleton<GameManager>.Instance.CurrentResources.Wood)
                {
                    myAlly.FindClosest(State.Chopping);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much wood", 2f);
                    myToggleGroup[(int)AllyEvent.Wood].isOn = false;
                    myToggleGroup[(int)AllyEvent.Idle].isOn = true;
                }
                break;
            case (int)AllyEvent.Stone:
                if (Singleton<GameManager>.Instance.MaxResources.Stone > Singleton<GameManager>.Instance.CurrentResources.Stone)
                {
                    myAlly.FindClosest(State.Minning);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much stone", 2f);
                    myToggleGroup[(int)AllyEvent.Stone].isOn = false;
                    myToggleGroup[(int)AllyEvent.Idle].isOn = true;
                }
                break;
            case (int)AllyEvent.Planks:
                if (Singleton<GameManager>.Instance.MaxResources.Planks > Singleton<GameManager>.Instance.CurrentResources.Planks)
                {
                    myAlly.AddNewPlank();
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much planks", 2f);
                    myToggleGroup[(int)AllyEvent.Planks].isOn = false;
                    myToggleGroup[(int)AllyEvent.Idle].isOn = true;
                }
                break;
            case (int)AllyEvent.Coconuts:
                if (Singleton<GameManager>.Instance.MaxResources.Coconuts > Singleton<GameManager>.Instance.CurrentResources.Coconuts)
                {
                    myAlly.AddNewHarvest();
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too many coconuts", 2f);
                    myToggleGroup[(int)AllyEvent.Coconuts].isOn = false;
                    myToggleGroup[(int)AllyEvent.Idle].isOn = true;
                }
                break;
        }
    }

    public AllyScript SpawnAlly()
    {
        // The first ally appears at X-2, Y+2 from the hut, so a hut at (20,24) gives (18,26).
        // Later allies appear at tile (1,33) and walk to the hut.
        if (Singleton<AllyManager>.Instance.allies.Count == 0)
        {
            Point p = Singleton<GameManager>.Instance.HutPosition;
            myAlly = Instantiate(ally, Singleton<LevelManager>.Instance.Tiles[new Point(p.X - 2, p.Y + 2)].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<AllyScript>();
            myAlly.GridPosition = new Point(p.X - 2, p.Y + 2);
        }
        else
        {
            Point p = new Point(1, 33);
            myAlly = Instantiate(ally, Singleton<LevelManager>.Instance.Tiles[p].GetComponent<TileScript>().WorldPosition, Quaternion.identity).GetComponent<AllyScript>();
            myAlly.GridPosition = p;
            myAlly.WalkToHut();
        }
        // Back-reference the ally uses to report finished jobs and to cancel or hide itself.
        myAlly.MyManager = this;

        return myAlly;
    }

    public void SetInActive()
    {
        if (myAlly != null)
        {
            myAlly.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Runs at wave end. It unlocks the toggles, shows the ally again, and undoes the speed boost
    /// and turret duty set up by CancelCurrent's wave branch.
    /// </summary>
    public void SetActive()
    {
        for (int i = 0; i < myToggleGroup.Length; i++)
        {
            myToggleGroup[i].interactable = true;
        }

        if (myAlly != null)
        {
            myAlly.gameObject.SetActive(true);
            myAlly.DecreaseSpeed();
            myAlly.GetOutOfTurret();
        }
    }

    public void CancelCurrent()
    {
        if (myAlly != null)
        {   
            // A hidden ally was set inactive by SetInActive, so it is shown again and its building
            // resource event cancelled; a visible ally is just interrupted.
            if(!myAlly.gameObject.activeSelf)
            {
                SetActive();
                myAlly.CancelBuildingResourceEvent();
            }
            else
            {
                myAlly.InteruptEvent();
            }

            // Resets the toggles to Idle so the panel matches the stopped ally.
            for (int i = 0; i < myToggleGroup.Length; i++)
            {
                myToggleGroup[i].isOn = false;
            }
            myToggleGroup[(int)AllyEvent.Idle].isOn = true;

            // During a wave the ally heads to its turret, and the toggles stay locked until
            // SetActive runs at wave end.
            if (Singleton<GameManager>.Instance.activeWave)
            {
                myAlly.WalkToTurret();
                for (int i = 0; i < myToggleGroup.Length; i++)
                {
                    myToggleGroup[i].interactable = false;
                }
            }
        }
    }

    private void OnDestroy()
    {
        GameManager.EnemyWaveStarted -= CancelCurrent;
        GameManager.EnemyWaveEnded -= SetActive;
    }

}
