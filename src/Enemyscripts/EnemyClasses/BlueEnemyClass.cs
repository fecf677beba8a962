/*
 * Sends Blue enemies to the nearest boss target, measured as Manhattan distance × 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlueEnemyClass : EnemyClass
{
    public BlueEnemyClass()
    {
        myClass = EnemyClassEnum.Blue;
    }
    public override BuildingsSuperClass FindGoal(Point currentLocation)
    {
        // Blue Don't care about anything but the boss

        BuildingsSuperClass priority = null;

        List<BuildingsSuperClass> bossTargets = Singleton<GameManager>.Instance.GetBossTarget();

        int currentMininum = int.MaxValue;

        int currentCost = 0;

        foreach (BuildingsSuperClass storage in bossTargets)
        {
            // For example, from (2,3) to (5,1) the cost is (3 + 2) × 10 = 50.
            currentCost = (Mathf.Abs(currentLocation.X - storage.GridPosition.X) + Mathf.Abs(currentLocation.Y - storage.GridPosition.Y)) *10;

            // Only a strictly smaller cost wins, so on a tie the target earlier in the list is
            // kept. An empty list returns null.
            if (currentCost < currentMininum)
            {
                currentMininum = currentCost;
                priority = storage;
            }
        }
        Debug.Log(priority);

        return priority;
    }
}
