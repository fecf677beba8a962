/*
 * Declares the enum types that game objects share: eight facing directions, worker states,
 * building kinds, enemy classes and types, upgrade tokens and projectile kinds. Waves parses
 * TypeOfEnemy and ClassOfEnemy from text by member name, so renaming those members breaks existing
 * wave strings.
 */
using UnityEngine;

/// <summary>
/// Most enums are stored in here
/// </summary>
public enum Direction
{
    /// <summary>
    /// The values go around the eight directions in order, so neighbouring values are neighbouring
    /// headings.
    /// </summary>
    BackFacing,
    BackDiagonalRight,
    RightFacing,
    ForwardDiagonalRight,
    ForwardFacing,
    ForwardDiagonalLeft,
    LeftFacing,
    BackDiagonalLeft
}

public enum State {
    Walking,
    Chopping,
    Harvest,
    Minning,
    Building,
    Planking,
    Researching,
    Upgrading,
    Idle,
    Fetching,
    DroppingOff
}

public enum BuildingType
{
    Hut,
    WatchTower,
    AllyTurret,
    Other
}

/// <summary>
/// The classes of all the different enemies
/// </summary>
public enum ClassOfEnemy
{
    Green,
    Yellow,
    Red
}

public enum TypeOfEnemy
{
    Basic,
    Tank,
    Speedy
}

public enum UpgradeTokens
{
    HutLevel2,
    HutLevel3,
    Catapult2,
    Catapult3,
    StorageHut2,
    StorageHut3,
    PlankMaker,
    PlankMaker2,
    PlankMaker3,
    AllyTurret,
    AllyTurret2,
    AllyTurret3,
    SapTower,
    SapTower2,
    Ship1,
    Ship2,
    WatchTower,
    SpikeTrap,
    OutOfRange
}

public enum ProjectileType
{
    Coconut,
    Sap,
    Log
}

public enum EnemyClassEnum
{
    Green,
    Yellow,
    Red,
    Blue,
    Null
}

public enum EnemyTypeEnum
{
    Basic,
    Speedy,
    Tank,
    Boss,
    Null
}
