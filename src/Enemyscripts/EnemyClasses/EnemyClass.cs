/*
 * Base for enemy behaviour: stat biases that EnemyScript adds to the enemy type's stats, and a
 * goal search each subclass supplies.
 */
using UnityEngine;

public abstract class EnemyClass
{
    public int healthBias;
    public int attackBias;
    public float speedBias;

    public EnemyClassEnum myClass;

    public abstract BuildingsSuperClass FindGoal(Point currentPos);

   public virtual Building GetHut()
    {
        Point spot = Singleton<GameManager>.Instance.HutPosition;
        // The hut is found as the building on the tile at GameManager's hut position.
        return Singleton<LevelManager>.Instance.Tiles[spot].myBuilding;
    }

}
