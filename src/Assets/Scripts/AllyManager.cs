using System.Collections.Generic;
using UnityEngine;

//Keeps the allies, each one is spawned and steered through its own panel in the ally menu
public class AllyManager : Singleton<AllyManager>
{
    public List<AllyScript> allies = new List<AllyScript>();

    [SerializeField]
    private AllyEventManager[] allyPanels;

    public void SpawnAlly()
    {
        AllyEventManager panel = allyPanels[allies.Count];
        panel.gameObject.SetActive(true);
        allies.Add(panel.SpawnAlly());

        if (allies.Count == 1 && PlayerPrefs.GetInt(GameManager.TUTORIAL) != 0)
        {
            Singleton<TutorialManager>.Instance.PlayTut6();
        }
    }

    //An ally that has no turret to man yet
    public AllyScript GetAlly()
    {
        foreach (AllyScript ally in allies)
        {
            if (ally.myTurret == null)
            {
                return ally;
            }
        }
        return null;
    }

    public void DestroyedAllyTurret()
    {
        Singleton<GameManager>.Instance.numberOfAllyTurret--;
    }
}
