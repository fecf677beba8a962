/*
 * Moves a projectile toward its target and applies its effect on contact. It stays idle until
 * SetProjectile supplies a target and sets ready. A projectile that is never set up is destroyed
 * after one second, and a launched one after its lifetime runs out. It is also destroyed when the
 * target is gone, when it reaches the target, or when it hits any object tagged "Enemy".
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public GameObject target;
    private float speed = 12;
    private float startTime;
    public float endTime;
    /// <summary>
    /// FalseStartTimer counts up with plain deltaTime, so the one-second limit before setup does
    /// not depend on GameSpeed.
    /// </summary>
    private float FalseStartTimer;
    private float FalseStartTime = 1;
    private bool ready;
    private int damage;
    private ProjectileType myType;
    private float slowSpeed;




    // Start is called before the first frame update
    void Start()
    {
        startTime = 0;
        endTime = 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (ready)
        {
            // The lifetime advances by deltaTime scaled by GameSpeed, so at speed 0 a launched
            // projectile neither moves nor expires.
            startTime += Time.deltaTime * GameManager.Instance.GameSpeed;
            if (startTime >= endTime)
            {
                Destroy(gameObject);
                return;
            }
            Move();
        }
        else
        {
            CheckFalseStart();
        }
    }

    public void CheckFalseStart()
    {
        
        FalseStartTimer += Time.deltaTime;
        if(FalseStartTimer >= FalseStartTime)
        {
            Destroy(gameObject);
        }
    }

    private void Move()
    {
        if(target != null)
        {
            // Only x and y are compared; a difference in z alone still counts as arrived.
            if (transform.position.x != target.transform.position.x || transform.position.y != target.transform.position.y)
            {
                // The step is deltaTime × GameSpeed × 12. MoveTowards never overshoots, so the
                // projectile eventually lands exactly on the target's position.
                transform.position = Vector2.MoveTowards(transform.position, target.transform.position, Time.deltaTime * GameManager.Instance.GameSpeed * speed);//move the object

                Vector2 direction = target.transform.position - transform.position;
                // Converts the heading from radians to degrees for a z-axis rotation. A target up
                // and to the left, direction (-1,1), gives 135°.
                float angle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    

    /// <summary>
    /// slow defaults to 0 and is used only by the Sap type.
    /// </summary>
    public void SetProjectile(GameObject enemy, int attackPower, ProjectileType projectile, float slow = 0)
    {
        target = enemy;
        damage = attackPower;
        myType = projectile;
        ready = true;
        slowSpeed = slow;
    }


    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            switch (myType)
            {
                // Coconut only deals damage, Sap slows the enemy and then damages it, and Log does
                // nothing before the projectile is destroyed.
                case ProjectileType.Coconut:
                    col.GetComponent<EnemyScript>().TakeDamage(damage);
                    break;
                case ProjectileType.Sap:
                    col.GetComponent<EnemyScript>().SlowDown(slowSpeed);
                    col.GetComponent<EnemyScript>().TakeDamage(damage);
                    break;
                case ProjectileType.Log:

                    break;
            }
            Destroy(gameObject);
        }
    }
}
