/*
 * Abstract base for weapon buildings that holds the tile, range, projectile and damage they share.
 * SetTiles blocks the building's own tile and records its four orthogonal neighbours as attack
 * tiles, each paired with a Direction. AnimateWeapon passes a direction pair to the animator, and
 * derived weapons can override it.
 */
using UnityEngine;

public abstract class Weapon : BuildingsSuperClass
{

    protected TileScript masterTile;
    protected RangeScript range;
    [SerializeField] protected GameObject myProjectile; //The projectile for this weapon. If null, will use default

    public string resourceName;
    public string wittyComment;
    public int damage = 0;

    //Deletion logic
    public override void RemoveFromGameManager()
    {
        // Removal is skipped when no GameManager instance exists.
        if (GameManager.Instance)
        {
            GameManager.Instance.RemoveWeapon(this);
        }
    }
    public virtual void AnimateWeapon(int x, int y)
    {
        myAnimator.SetInteger("Horizontal", x);
        // The parameter names must match the animator exactly, including the spelling Verticle.
        myAnimator.SetInteger("Verticle", y);
    }

    public void SetTiles()
    {
        masterTile.walkable = false;

        Point left = new Point(GridPosition.X-1, GridPosition.Y);
        Point right = new Point(GridPosition.X+1, GridPosition.Y);
        Point minY = new Point(GridPosition.X, GridPosition.Y-1);
        Point maxY = new Point(GridPosition.X, GridPosition.Y+1);

        // Example: for a weapon at (4, 6), the tile (3, 6) is stored with RightFacing, (5, 6) with
        // LeftFacing, (4, 5) with ForwardFacing and (4, 7) with BackFacing.
        AttackTiles.Add(left, Direction.RightFacing);
        AttackTiles.Add(right, Direction.LeftFacing);
        AttackTiles.Add(minY, Direction.ForwardFacing);
        AttackTiles.Add(maxY, Direction.BackFacing);
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y + 1;
    }

}
