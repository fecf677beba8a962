/*
 * Sends Red enemies to the nearest weapon by Manhattan distance × 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedEnemyClass : EnemyClass
{
    public RedEnemyClass()
    {
        healthBias = 400;
        myClass = EnemyClassEnum.Red;
    }
    public override BuildingsSuperClass FindGoal(Point currentLocation)
    {
                // Red Go after the weapons

        BuildingsSuperClass priority = null;

        List<Weapon> materails = Singleton<GameManager>.Instance.GetWeapons();

        int currentMininum = int.MaxValue;

        int currentCost = 0;

        // The hut is returned only when there are no weapons. Otherwise it is never weighed
        // against them, however close it is.
        if (materails.Count == 0)
        {
            return GetHut();
        }

        foreach (Weapon storage in materails)
        {
            currentCost = (Mathf.Abs(currentLocation.X - storage.GridPosition.X) + Mathf.Abs(currentLocation.Y - storage.GridPosition.Y)) *10;

            // Only a strictly smaller cost wins, so on a tie the weapon earlier in the list is
            // kept.
            if (currentCost < currentMininum)
            {
                currentMininum = currentCost;
                priority = storage;

            }
        }
        return priority;
    }
}
