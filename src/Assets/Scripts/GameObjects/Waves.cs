/*
 * Builds one enemy wave from a LevelManager text entry that is split on '=' into enemy groups,
 * spawn tile indices and a boss flag. Each group expands into repeated EnemyStruct entries, the
 * indices pick tiles from startingSpawns, and a boss spawns immediately during construction.
 */
using System.Collections.Generic;
using UnityEngine;

public struct EnemyStruct
{
    public TypeOfEnemy Type;
    public ClassOfEnemy Class;

    public EnemyStruct(TypeOfEnemy type, ClassOfEnemy colour)
    {
        Type = type;
        Class = colour;

    }
}

public class Waves 
{
    public List<SpawnScript> SpawnTiles = new List<SpawnScript>();
    public List<EnemyStruct> Enemies = new List<EnemyStruct>();
    public Waves(int wave, List<SpawnScript> startingSpawns)
    {
        // For example, "Basic,Green,3#Tank,Red,1=0,2=true" gives four enemies and spawn tiles 0
        // and 2, and it spawns a boss.
        string[] _wave = Singleton<LevelManager>.Instance.enemyWaves[wave].Split('=');

        string[] enemyTypes = _wave[0].Split('#');

        for(int i = 0; i < enemyTypes.Length; i++)
        {
            string[] enemyType = enemyTypes[i].Split(',');

            TypeOfEnemy enemyTypeEnum = (TypeOfEnemy)System.Enum.Parse(typeof(TypeOfEnemy), enemyType[0]);

            ClassOfEnemy enemyClassEnum = (ClassOfEnemy)System.Enum.Parse(typeof(ClassOfEnemy), enemyType[1]);

            int enemyNumber = int.Parse(enemyType[2]);

            for (int j = 0; j < enemyNumber; j++)
            {
                var enemy = new EnemyStruct(enemyTypeEnum, enemyClassEnum);
                Enemies.Add(enemy);
            }
        }

        string[] spawns = _wave[1].Split(',');
        for (int i = 0; i < spawns.Length; i++)
        {
            // Each index must lie within startingSpawns, or the list indexer throws.
            SpawnTiles.Add(startingSpawns[int.Parse(spawns[i])]);
        }

        string bossString = _wave[2];
        // The comparison is exact, so "True" spawns no boss.
        if(bossString == "true")
        {
            Singleton<GameManager>.Instance.SpawnBoss();
        }
    }
}
