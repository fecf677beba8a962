//The events the friendlies carry out, made by the EventManager and the allies
public abstract class EventObject
{
    //What kind of event this is
    public State Event { get; protected set; }

    //The tile the friendly walks to for it
    public Point Goal { get; protected set; }

    //Where the friendly is in the event, fetching or dropping off
    public State CurrentState { get; set; }

    public bool IsCompleted { get; set; }

    public bool IsInterupted { get; set; }

    //What is still needed to build, upgrade or make planks
    public Resources cost;

    public TreeScript Tree { get; protected set; }

    public HarvestScript CoconutTree { get; protected set; }

    public RockScript Rock { get; protected set; }

    public ResearchScript Hammock { get; protected set; }

    public PlankScript Planking { get; protected set; }

    public ConstructionScript Construction { get; protected set; }

    public BuildingsSuperClass UpgradeBuilding { get; protected set; }

    protected EventObject(State myEvent, Point goal)
    {
        Event = myEvent;
        Goal = goal;
    }
}

public class WalkEvent : EventObject
{
    public WalkEvent(Point goal) : base(State.Walking, goal)
    {
    }
}

public class ChopEvent : EventObject
{
    public ChopEvent(Point goal, TreeScript tree) : base(State.Chopping, goal)
    {
        Tree = tree;
    }
}

public class HarvestEvent : EventObject
{
    public HarvestEvent(Point goal, HarvestScript coconutTree) : base(State.Harvest, goal)
    {
        CoconutTree = coconutTree;
    }
}

public class MineEvent : EventObject
{
    public MineEvent(Point goal, RockScript rock) : base(State.Minning, goal)
    {
        Rock = rock;
    }
}

public class ResearchEvent : EventObject
{
    public ResearchEvent(Point goal, ResearchScript hammock) : base(State.Researching, goal)
    {
        Hammock = hammock;
    }
}

public class PlankEvent : EventObject
{
    public PlankEvent(Point goal, PlankScript plankMaker) : base(State.Planking, goal)
    {
        Planking = plankMaker;
    }
}

public class UpgradeEvent : EventObject
{
    public UpgradeEvent(Point goal, BuildingsSuperClass building) : base(State.Upgrading, goal)
    {
        UpgradeBuilding = building;
        cost = building.upgradeCost;
    }
}

public class BuildEvent : EventObject
{
    public BuildEvent(Point goal, ConstructionScript construction) : base(State.Building, goal)
    {
        Construction = construction;
        cost = construction.Price;
    }
}
