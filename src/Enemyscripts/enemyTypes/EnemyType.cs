/*
 * Holds an enemy's base health, attack power and speed. Each subclass sets fixed values and its
 * enum tag.
 */
using UnityEngine;

public abstract class EnemyType
{
    public EnemyTypeEnum myType;

    public int Health
    {get; set;}

    public int AttackPower
    {get; set;}

    public float Speed
    {get; set;}
}
/// <summary>
/// EnemyScript.SetUp adds class biases to these values. For example, a Speedy Yellow enemy ends up
/// with 450 − 20 = 430 health, 3 + 1 = 4 speed and 15 + 10 = 25 attack.
/// </summary>
public class BasicEnemyType : EnemyType
{
    public BasicEnemyType()
    {
        Health = 300;
        Speed = 2.4f;

        AttackPower = 5;

        myType = EnemyTypeEnum.Basic;



    }
}
public class BossEnemyType : EnemyType
{
    public BossEnemyType()
    {
        Health = 2000;

        Speed = 1.5f;

        AttackPower = 250;

        // EnemyScript checks this tag to show and fill the interface health bar.
        myType = EnemyTypeEnum.Boss;
    }
}
public class SpeedEnemyType : EnemyType
{
    public SpeedEnemyType()
    {
        Health = 450;

        Speed = 3f;

        AttackPower = 15;

        myType = EnemyTypeEnum.Speedy;
    }
}
public class TankEnemyType : EnemyType
{
       public TankEnemyType()
    {
        Health = 800;
        Speed = 1.5f;

        AttackPower = 10;

        myType = EnemyTypeEnum.Tank;

    }
}
