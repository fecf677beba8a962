using UnityEngine;
using System.Collections.Generic;

public class YellowEnemyClass : EnemyClass
{
    /// <summary>
    /// On a Basic type this nets 280 health, 15 attack and 3.4 speed.
    /// </summary>
    public YellowEnemyClass()
    {
        speedBias = 1;
        attackBias = 10;
        healthBias = -20;
        myClass = EnemyClassEnum.Yellow;
    }
    public override BuildingsSuperClass FindGoal(Point currentLocation)
    {
        // Yellow goes after the storage buildings, choosing the closest one

        Building priority = null;

        List<StorageScript> materails = Singleton<GameManager>.Instance.GetStorage();

        int currentMininum = int.MaxValue;

        int currentCost = 0;

        // because yellows are obsessed with resource buildings and will refrain from attacking the hut unless it is the only area to attack, if there are no storage buildings return the hut so they will attack right away
        if (materails.Count == 0)
        {
            return GetHut();
        }

        // Nearest storage by Manhattan cost. Strict comparison keeps the first of equally distant
        // ones.
        foreach (StorageScript storage in materails)
        {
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
