/*
 * Spawns enemies on the tile at GridPosition. SpawnEnemy takes a list and starts a coroutine that,
 * every 2.5 seconds, removes a random entry until the list is empty. For each entry it
 * instantiates the prefab matching the entry's class and type, parents it under this spawner and
 * sets it up with matching class and type objects. SpawnBoss places a single boss at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnScript : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private GameObject[] enemyPrefabs;
    [SerializeField]
    private GameObject boss;

    private List<EnemyStruct> enemies = new List<EnemyStruct>();
    #endregion

    #region Properties

    public Point GridPosition { get; set; }

    #endregion

    #region Methods

    public void SpawnEnemy(List<EnemyStruct> enemyList)
    {
        // The caller's list is used directly, so the coroutine removes entries from that same
        // list.
        enemies = enemyList;
        StartCoroutine(SpawnEnemies());
    }


    private IEnumerator SpawnEnemies()
    {
        EnemyScript enemy = null;

        while (enemies.Count > 0)
        {
            int index = Random.Range(0, enemies.Count); //picking random enemy index
            // Prefabs are laid out three per type: index = class + type × 3. A class value of 1
            // with a type value of 2 picks prefab 7.
            enemy = Instantiate(enemyPrefabs[(int)enemies[index].Class + ((int)enemies[index].Type *3)], LevelManager.Instance.Tiles[GridPosition].WorldPosition, Quaternion.identity).GetComponent<EnemyScript>();
            enemy.transform.SetParent(this.transform);
            EnemyClass newEnemyClass = null;
            EnemyType newEnemyType = null;
            switch (enemies[index].Class)
            {
                case ClassOfEnemy.Green:
                    newEnemyClass = new GreenEnemyClass();
                    break;
                case ClassOfEnemy.Yellow:
                    newEnemyClass = new YellowEnemyClass();
                    break;
                case ClassOfEnemy.Red:
                    newEnemyClass = new RedEnemyClass();
                    break;
            }

            switch (enemies[index].Type)
            {
                case TypeOfEnemy.Basic:
                    newEnemyType = new BasicEnemyType();
                    break;
                case TypeOfEnemy.Speedy:
                    newEnemyType = new SpeedEnemyType();
                    break;
                case TypeOfEnemy.Tank:
                    newEnemyType = new TankEnemyType();
                    break;
            }

            enemy.SetUp(GridPosition, newEnemyClass, newEnemyType);

            enemies.RemoveAt(index); //removing enemy from list
            // The wait comes after removal, so the last enemy spawns without a trailing delay
            // before the loop ends.
            yield return new WaitForSeconds(2.5f);
        }
    }

    public void SpawnBoss()
    {
        // Unlike regular enemies, the boss is not parented under the spawner.
        EnemyScript enemy = Instantiate(boss, LevelManager.Instance.Tiles[GridPosition].WorldPosition, Quaternion.identity).GetComponent<EnemyScript>();
        enemy.SetUp(GridPosition, new BlueEnemyClass(), new BossEnemyType());
    }
    #endregion
}
