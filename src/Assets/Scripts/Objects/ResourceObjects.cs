/*
 * Defines Resources, a four-part amount used for stocks and costs, and ResourceObjects, the
 * abstract base for map resources such as rocks and trees. Resources combines amounts field by
 * field, except that adding or subtracting an int changes just one field. Callers reach selection
 * through Singleton<ResourceObjects>.Instance, so one shared instance tracks which resource or
 * building shows its arrow. The base also supplies handlers for collider, speed and volume events;
 * subclasses subscribe them in SetUp and OnDestroy unsubscribes them.
 */
using UnityEngine;

/// <summary>
/// A value type, so assigning or passing it copies all four amounts.
/// </summary>
public struct Resources
{
    public int Wood;
    public int Stone;
    public int Planks;
    public int Coconuts;

    public Resources(int wood, int stone, int planks, int coconuts)
    {
        Wood = wood;
        Stone = stone;
        Planks = planks;
        Coconuts = coconuts;
    }
    /// <summary>
    /// Each comparison needs every field to meet the relation, so some pairs are unordered:
    /// (1,5,0,0) is neither &gt;= nor &lt;= (2,3,0,0).
    /// </summary>
    public static bool operator >=(Resources first, Resources second)
    {
        return first.Wood >= second.Wood && first.Stone >= second.Stone && first.Planks >= second.Planks && first.Coconuts >= second.Coconuts;
    }
    public static bool operator <=(Resources first, Resources second)
    {
        return first.Wood <= second.Wood && first.Stone <= second.Stone && first.Planks <= second.Planks && first.Coconuts <= second.Coconuts;
    }

    public static bool operator >(Resources first, Resources second)
    {
        return first.Wood > second.Wood && first.Stone > second.Stone && first.Planks > second.Planks && first.Coconuts > second.Coconuts;
    }
    public static bool operator <(Resources first, Resources second)
    {
        return first.Wood < second.Wood && first.Stone < second.Stone && first.Planks < second.Planks && first.Coconuts < second.Coconuts;
    }

    public static Resources operator +(Resources first, Resources second)
    {
        return new Resources(first.Wood + second.Wood, first.Stone + second.Stone, first.Planks + second.Planks, first.Coconuts + second.Coconuts);
    }
    public static Resources operator -(Resources first)
    {
        
        return new Resources(-first.Wood, -first.Stone, -first.Planks, -first.Coconuts);
    }
    public static Resources operator -(Resources first, Resources second)
    {
        return new Resources(first.Wood - second.Wood, first.Stone - second.Stone, first.Planks - second.Planks, first.Coconuts - second.Coconuts);
    }

    /// <summary>
    /// Adds value to the first positive field in the order Wood, Stone, Planks, and otherwise to
    /// Coconuts: (0,3,0,0)+2 gives (0,5,0,0), and (0,0,0,0)+2 gives (0,0,0,2).
    /// </summary>
    public static Resources operator +(Resources resource, int value)
    {
        if (resource.Wood > 0)
        {
            return new Resources(resource.Wood + value, resource.Stone, resource.Planks, resource.Coconuts);
        }
        if(resource.Stone > 0)
        {
            return new Resources(resource.Wood, resource.Stone + value, resource.Planks, resource.Coconuts);
        }
        if (resource.Planks > 0)
        {
            return new Resources(resource.Wood, resource.Stone, resource.Planks + value, resource.Coconuts);
        }
        return new Resources(resource.Wood, resource.Stone, resource.Planks, resource.Coconuts + value);
    }
    /// <summary>
    /// Uses the same field choice as the int + operator, so (4,0,0,0)-1 gives (3,0,0,0); a zero or
    /// negative field is never picked.
    /// </summary>
    public static Resources operator -(Resources resource, int value)
    {
        if (resource.Wood > 0)
        {
            return new Resources(resource.Wood - value, resource.Stone, resource.Planks, resource.Coconuts);
        }
        if (resource.Stone > 0)
        {
            return new Resources(resource.Wood, resource.Stone - value, resource.Planks, resource.Coconuts);
        }
        if (resource.Planks > 0)
        {
            return new Resources(resource.Wood, resource.Stone, resource.Planks - value, resource.Coconuts);
        }
        return new Resources(resource.Wood, resource.Stone, resource.Planks, resource.Coconuts - value);
    }


    /// <summary>
    /// Sums the amounts across all types, so (2,1,0,3) totals 6.
    /// </summary>
    public int Total()
    {
        return Wood + Stone + Planks + Coconuts;
    }

    public void Reset()
    {
        Wood = 0;
        Stone = 0;
        Planks = 0;
        Coconuts = 0;
    }

    /// <summary>
    /// Returns true when any type is both held and required, without comparing amounts: holding 1
    /// Wood against a cost of 50 Wood returns true.
    /// </summary>
    public bool HasResources(Resources cost)
    {
        if(Wood > 0 && cost.Wood > 0)
        {
            return true;
        }
        if (Stone > 0 && cost.Stone > 0)
        {
            return true;
        }
        if (Planks > 0 && cost.Planks > 0)
        {
            return true;
        }
        if (Coconuts > 0 && cost.Coconuts > 0)
        {
            return true;
        }
        return false;
    }
}
public abstract class ResourceObjects : Singleton<ResourceObjects>
{



    /// <summary>
    /// Selection state lives only on the instance that callers reach through
    /// Singleton&lt;ResourceObjects&gt;.Instance.
    /// </summary>
    private ResourceObjects currentResourceSelection;
    private BuildingsSuperClass currentBuildingSelection;

    [SerializeField]
    protected GameObject arrow;

    public Point GridPosition { get; set; }
    public abstract void SetUp(Point gridPos);

    /// <summary>
    /// Toggles the arrow rather than setting it, so each call flips its visibility and every show
    /// needs a matching hide.
    /// </summary>
    public void SelectObject()
    {
        arrow.SetActive(!arrow.activeSelf);
    }

    public void SelectResource(ResourceObjects newSelection)
    {
        // DeSelect runs first so the old arrow flips off before the new one flips on; reselecting
        // the same object flips it off and back on, so it stays visible.
        DeSelect();
        this.currentResourceSelection = newSelection;
        this.currentResourceSelection.SelectObject();
        
    }
    public void SelectBuilding(BuildingsSuperClass newSelection)
    {
        DeSelect();
        this.currentBuildingSelection = newSelection;
        this.currentBuildingSelection.SelectObject();

    }
    /// <summary>
    /// Clears both slots, so selecting a resource drops any selected building, and the reverse.
    /// </summary>
    public void DeSelect()
    {
        if (this.currentResourceSelection != null)
            this.currentResourceSelection.SelectObject();
        currentResourceSelection = null;
        if (this.currentBuildingSelection != null)
        {
            this.currentBuildingSelection.SelectObject();
            
        }
        currentBuildingSelection = null;
    }

    protected void EnableCollider()
    {
        this.GetComponent<Collider2D>().enabled = true;
    }

    protected void DisableCollider()
    {
        this.GetComponent<Collider2D>().enabled = false;
    }


    protected void Speed(float speed)
    {
        // Unity's overloaded null check is true once the object is destroyed, so an event arriving
        // after destruction touches no components.
        if(this != null)
        {
            if (this.GetComponent<Animator>() != null)
            {
                this.GetComponent<Animator>().speed = speed;
            }
            this.GetComponent<AudioSource>().pitch = speed;
        }
    }

    protected void Volume(float vol)
    {
        if (this != null)
        {
            this.GetComponent<AudioSource>().volume = vol;
        }
    }

    //delete resource
    public virtual void Destroy()
    {
        // Frees the tile for walking and building before the object goes; Destroy(this.gameObject)
        // resolves to Unity's Object.Destroy overload, not to this method.
        Singleton<LevelManager>.Instance.Tiles[GridPosition].buildable = true;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].walkable = true;
        Destroy(this.gameObject);
    }
    public void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so subclasses that subscribe to
        // only some of these events can share this cleanup.
        GameManager.EnableColliders -= EnableCollider;
        GameManager.DisableColliders -= DisableCollider;
        GameManager.UpdateMedia -= Speed;
        InterfaceManager.UpdateMedia -= Volume;
    }
}
