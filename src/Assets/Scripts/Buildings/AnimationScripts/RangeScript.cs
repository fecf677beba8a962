/*
 * Tracks the enemies inside a weapon's trigger area and keeps the parent weapon pointed at one of
 * them. Trigger events add and remove EnemyScript entries. Each frame CleanList drops destroyed
 * entries, and then Attack moves the first queued enemy into target when no target is held. While
 * a target exists, its grid offset from the parent is reduced to -1, 0 or 1 on each axis and
 * passed to AnimateWeapon. When the target and the queue are both empty after an engagement, the
 * weapon is sent to direction 0, 0 once.
 */
using System.Collections.Generic;
using UnityEngine;

public class RangeScript : MonoBehaviour
{
    SpriteRenderer mySprite;

    public EnemyScript target;

    public List<EnemyScript> Enemies = new List<EnemyScript>();

    public Weapon parent;

    bool startedAttacking;


    private void OnEnable()
    {
        // The parent object must carry a Weapon component; it is read on enable, before Start
        // runs.
        parent = transform.parent.GetComponent<Weapon>();
    }
    // Use this for initialization
    public void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    public void Update()
    {
        CleanList();

        Attack();
    }

    public void Attack()
    {


        //If projectile object has been destroyed by a projectile
        if (target == null && Enemies.Count > 0)
        {
            startedAttacking = true;
            // The chosen target is taken out of Enemies, so the list holds only the enemies that
            // are waiting.
            target = Enemies[0];
            Enemies.Remove(target);
        }

        if (target != null)
        {
            AnimateTurret();
        }



        // startedAttacking makes this reset happen once per engagement instead of on every idle
        // frame.
        if (startedAttacking && target == null && Enemies.Count == 0)
        {
            parent.AnimateWeapon(0, 0); //Default catapult back to idle pose
            startedAttacking = false;
        }


    }

    private void AnimateTurret()
    {

        // Example: a parent at (5, 3) and a target at (8, 3) give x = -3 and y = 0, which are
        // reduced to AnimateWeapon(-1, 0).
        int x = parent.GridPosition.X - target.GridPosition.X;
        int y = parent.GridPosition.Y - target.GridPosition.Y;

        if (x < 0)
        {
            x = -1;
        }
        else if (x > 0)
        {
            x = 1;
        }
        else
        {
            x = 0;
        }

        if (y < 0)
        {
            y = -1;
        }
        else if (y > 0)
        {
            y = 1;
        }
        else
        {
            y = 0;
        }

        parent.AnimateWeapon(x, y);

    }

    private void CleanList()
    {
        // The loop walks backwards so RemoveAt does not shift entries that still need checking;
        // destroyed Unity objects compare equal to null.
        for (int i = Enemies.Count - 1; i >= 0; i--)
        {
            if(Enemies[i] == null)
            {
                Enemies.RemoveAt(i);
            }
        }
    }

    //Using triggerenter to detect enemies
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            Enemies.Add(other.GetComponent<EnemyScript>());
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {

            // Clearing the target lets Attack pick the next queued enemy on the following frame.
            if (target == other.GetComponent<EnemyScript>())
            {
                target = null;
            }
            if (Enemies.Contains(other.GetComponent<EnemyScript>()))
            {
                Enemies.Remove(other.GetComponent<EnemyScript>());
            }
        }
    }

    public void Select()
    {
        // Toggling the range sprite shows or hides the weapon's range each time the building is
        // selected.
        mySprite.enabled = !mySprite.enabled;
    }
}
