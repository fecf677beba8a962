/*
 * Sends Green enemies to the nearest plank building. Unlike the other classes, it also weighs the
 * hut against the planks.
 */
using UnityEngine;
using System.Collections.Generic;

public class GreenEnemyClass : EnemyClass
{
    public GreenEnemyClass()
    {
        myClass = EnemyClassEnum.Green;
        attackBias = 10;
    }
    public override BuildingsSuperClass FindGoal(Point currentLocation)
    {
        // Green goes after the plank buildings, or the hut if it is closer

        BuildingsSuperClass priority = null;

        List<PlankScript> planks = Singleton<GameManager>.Instance.GetPlanks();

        int currentMininum = int.MaxValue;

        int currentCost = 0;

        if (planks.Count == 0)
        {
            return GetHut();
        }

       // The hut is the first candidate, so a plank replaces it only when strictly closer. On a
       // tie the hut wins.
       priority = GetHut();

        currentMininum = (Mathf.Abs(currentLocation.X - priority.GridPosition.X) + Mathf.Abs(currentLocation.Y - priority.GridPosition.Y)) *10;

        foreach (PlankScript storage in planks)
        {
            // For example, from (0,0) the hut at (3,0) costs 30 and a plank at (1,1) costs 20, so
            // the plank is chosen.
            currentCost = (Mathf.Abs(currentLocation.X - storage.GridPosition.X) + Mathf.Abs(currentLocation.Y - storage.GridPosition.Y)) *10;

            if (currentCost < currentMininum)
            {
                currentMininum = currentCost;
                priority = storage;
            }
        }
        return priority;
    }
}
