using System.Collections.Generic;
using UnityEngine;
using Xunit;

//The island the Game scene builds
public class LevelTests
{
    [Fact]
    public void GameSceneBuildsTheIslandAndTheHut()
    {
        Play.Game();
        LevelManager level = LevelManager.Instance;
        Assert.Equal(new Point(36, 37), level.mapSize);
        Assert.Equal(36 * 37, level.Tiles.Count);
        Assert.Equal(17, Play.Private<List<SpawnScript>>(GameManager.Instance, "SpawnPoints").Count);
        Assert.Equal(new Point(18, 29), Object.FindObjectOfType<PlayerScript>().GridPosition);
        Assert.Equal(new Point(8, 33), GameManager.Instance.Hammock.GridPosition);
        Assert.Equal(8, level.CoconutTrees.Count);
        Assert.Equal(16, level.enemyWaves.Length);
        Assert.EndsWith("=true", level.enemyWaves[3]);
        int trees = 0;
        int rocks = 0;
        foreach (TileScript tile in level.Tiles.Values)
        {
            trees += tile.myTree != null ? 1 : 0;
            rocks += tile.myRock != null ? 1 : 0;
        }
        Assert.True(trees > 10 && rocks > 3);

        Assert.Equal(new Point(18, 26), GameManager.Instance.MyHut.GridPosition);
        Assert.Equal(new Resources(20, 10, 0, 10), GameManager.Instance.CurrentResources);
        Assert.Equal(new Resources(50, 50, 50, 50), GameManager.Instance.MaxResources);
        Assert.Equal("20/50", InterfaceManager.Instance.woodText.text);
        Assert.StartsWith("10/", InterfaceManager.Instance.coconutText.text);
        Assert.True(Play.Private<bool>(GameManager.Instance, "countDownEnemies"));
        Play.NoErrors();
    }
}
