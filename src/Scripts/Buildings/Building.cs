/*
 * Gives each building a resource store with a capacity in storage and a running amount in
 * currentStorage. Workers put loads in through Deposite, which falls back to OverFlow when the
 * load would not fit, and take loads out through GetResources, which caps each take with
 * CarryResources. Deposits and withdrawals are mirrored in GameManager's totals and refresh the
 * hut panel through InterfaceManager.
 */
using UnityEngine;

//Class used to contain parameters universal to each type of building
public abstract class Building : BuildingsSuperClass
{
    protected TileScript masterTile;

    public string buildingName;

    public string wittyComment;

    /// <summary>
    /// <para>Max Storage allocated for this storage class</para>
    /// Type: <see cref="Resources"/>
    /// </summary>
    protected Resources storage;

    public abstract void SetTiles();

    public Resources currentStorage = new Resources(0, 0, 0, 0);

    //Here we deposite the materials into the hut
    public Resources Deposite(Resources droppedOff)
    {
        // Capacity is compared on totals across all four resources, not per resource type.
        if (storage.Total() >= currentStorage.Total() + droppedOff.Total())
        {
            currentStorage += Singleton<GameManager>.Instance.AddResources(droppedOff);
            droppedOff.Reset();
        }
        else
        {
            droppedOff = OverFlow(droppedOff);
        }
        // The hut panel is refreshed whether the load fit or not; the returned value is what the
        // worker could not drop off.
        Singleton<InterfaceManager>.Instance.ShowHut(gameObject);
        return droppedOff;
    }

    public bool CheckSpace()
    {
        // Strict comparison: a store exactly at capacity reports no space.
        if (storage.Total() > currentStorage.Total())
        {
            return true;
        }
        return false;
    }

    //Adding resources to the max and the remaining to GameManager recources
    public Resources OverFlow(Resources carrying)
    {
        // space is the excess over capacity: with a capacity of 50, 40 stored and 20 carried it is
        // 10. That excess is subtracted from carrying, the rest is stored and added to
        // GameManager, and temp minus the stored part is returned as the load left over.
        int space = carrying.Total() + currentStorage.Total() - storage.Total();

        Resources temp = carrying;

        carrying -= space;

        currentStorage += (carrying);

        Singleton<GameManager>.Instance.AddResources(carrying);

        return temp - carrying;
    }

    public bool CheckResources(Resources cost)
    {
        return currentStorage.HasResources(cost);
    }

    public string GetStorage()
    {
        return currentStorage.Total() + "/" + storage.Total() ;
    }

    public string GetMaxStorage()
    {
        return storage.Total().ToString();
    }

    public Resources GetResources(Resources requiredResource, int limit)
    {
        // Takes resources in the fixed order Wood, Stone, Planks, Coconuts, each only when it is
        // both required and in stock, until limit is used up. For example, limit 10 with 6 wood
        // and 8 stone required and 20 of each stored yields 6 wood and 4 stone.
        Resources tempResource = new Resources(0, 0, 0, 0);

        //if hut has resources and required more than 0
        if(requiredResource.Wood > 0 && currentStorage.Wood > 0)
        {

            tempResource.Wood = CarryResources(currentStorage.Wood, requiredResource.Wood, limit);

            currentStorage.Wood -= tempResource.Wood;

            limit -= tempResource.Wood;
        }

        if(limit > 0 && requiredResource.Stone > 0 && currentStorage.Stone > 0)
        {

            tempResource.Stone = CarryResources(currentStorage.Stone, requiredResource.Stone, limit);

            currentStorage.Stone -= tempResource.Stone;

            limit -= tempResource.Stone;
        }

        if (limit > 0 && requiredResource.Planks > 0 && currentStorage.Planks > 0)
        {

            tempResource.Planks = CarryResources(currentStorage.Planks, requiredResource.Planks, limit);

            currentStorage.Planks -= tempResource.Planks;

            limit -= tempResource.Planks;
        }

        if (limit > 0 && requiredResource.Coconuts > 0 && currentStorage.Coconuts > 0)
        {
            tempResource.Coconuts = CarryResources(currentStorage.Coconuts, requiredResource.Coconuts, limit);

            currentStorage.Coconuts -= tempResource.Coconuts;

            limit -= tempResource.Coconuts;
        }

        Singleton<InterfaceManager>.Instance.ShowHut(gameObject);

        Singleton<GameManager>.Instance.SubResources(tempResource);

        return tempResource;
    }

    //computation for resources being worker carries
    int CarryResources(int available, int req, int limit)
    {
        // Returns the smallest of available, req and limit; with 3 available, 5 required and a
        // limit of 10 it returns 3.
        int temp = 0;

        if (available > req)
        {
            temp = limit - req;

            if(temp < 0)
            {
                return limit;
            }

            return req;
        }

        temp = limit - available;

        if(temp < 0)
        {
            return limit;
        }
        else
        {
            return available;
        }                
    }
}
