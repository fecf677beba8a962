using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//Chopping, mining, harvesting, walking and the player's event queue in the Game scene
public class GatheringTests
{
    private static PlayerScript Player
    {
        get { return Object.FindObjectOfType<PlayerScript>(); }
    }

    private static TreeScript[] Trees
    {
        // Only tiles holding a tree give one. Rocks are collected the same way below.
        get { return LevelManager.Instance.Tiles.Values.Where(t => t.myTree != null).Select(t => t.myTree).ToArray(); }
    }

    private static RockScript[] Rocks
    {
        get { return LevelManager.Instance.Tiles.Values.Where(t => t.myRock != null).Select(t => t.myRock).ToArray(); }
    }

    //The resource nearest to the player
    private static T Nearest<T>(T[] resources) where T : ResourceObjects
    {
        Point player = Player.GridPosition;
        // Ranks by x plus y grid distance. First throws if the array is empty.
        return resources.OrderBy(r => System.Math.Abs(r.GridPosition.X - player.X) + System.Math.Abs(r.GridPosition.Y - player.Y)).First();
    }

    [Fact]
    public void ChoppingATreeBringsItsWoodToTheHut()
    {
        Play.Game();
        TreeScript tree = Nearest(Trees);
        Point spot = tree.GridPosition;
        Play.Select(tree.gameObject);
        Assert.Equal("Tree", InterfaceManager.Instance.titleText.text);
        // A fresh tree shows 10/10.
        Assert.Equal("10/10", InterfaceManager.Instance.resourcesText.text);
        Play.Interact(tree.gameObject);
        Play.Until(() => tree == null, 120, "the tree to fall", 0.05f);
        Assert.Null(LevelManager.Instance.Tiles[spot].myTree);
        Assert.True(LevelManager.Instance.Tiles[spot].walkable);
        Play.Until(() => Player.GetQueue().Count == 0, 60, "the wood to reach the hut", 0.05f);
        // One tree brings 30 wood. With 20 more, wood reaches its cap of 50, so chopping is
        // refused with a warning and nothing is queued.
        Assert.Equal(30, GameManager.Instance.CurrentResources.Wood);
        Assert.Equal("30/50", InterfaceManager.Instance.woodText.text);

        GameManager.Instance.AddResources(new Resources(20, 0, 0, 0));
        Play.Interact(Nearest(Trees).gameObject);
        Assert.Equal("Too much Wood", Play.Warning);
        Assert.Empty(Player.GetQueue());
        Play.NoErrors();
    }

    [Fact]
    public void MiningARockBringsItsStoneToTheHut()
    {
        Play.Game();
        RockScript rock = Nearest(Rocks);
        Play.Select(rock.gameObject);
        Assert.Equal("Rock", InterfaceManager.Instance.titleText.text);
        Play.Interact(rock.gameObject);
        Play.Until(() => rock == null, 120, "the rock to break", 0.05f);
        Play.Until(() => Player.GetQueue().Count == 0, 60, "the stone to reach the hut", 0.05f);
        // One rock brings 20 stone. With 30 more, mining is refused.
        Assert.Equal(20, GameManager.Instance.CurrentResources.Stone);

        GameManager.Instance.AddResources(new Resources(0, 30, 0, 0));
        Play.Interact(Nearest(Rocks).gameObject);
        Assert.Equal("Too much Stone", Play.Warning);
        Play.NoErrors();
    }

    [Fact]
    public void HarvestingACoconutTreeThatRegrows()
    {
        Play.Game();
        HarvestScript palm = Nearest(LevelManager.Instance.CoconutTrees.ToArray());
        Play.Select(palm.gameObject);
        Assert.Equal("Coconut Tree", InterfaceManager.Instance.titleText.text);
        Play.Interact(palm.gameObject);
        Play.Until(() => palm.resetting, 120, "the coconuts to be picked", 0.05f);
        Assert.Equal(0, palm.numberOfCoconuts);
        Play.Until(() => Player.GetQueue().Count == 0, 60, "the coconuts to reach the hut", 0.05f);
        // One harvest brings 15 coconuts. Adding 40 makes harvesting refused, and the tree grows
        // back to 5 coconuts.
        Assert.Equal(15, GameManager.Instance.CurrentResources.Coconuts);

        GameManager.Instance.AddResources(new Resources(0, 0, 0, 40));
        Play.Interact(palm.gameObject);
        Assert.Equal("Too much Coconuts", Play.Warning);
        Play.Until(() => !palm.resetting, 400, "the tree to regrow", 0.5f);
        Assert.Equal(5, palm.numberOfCoconuts);
        Play.NoErrors();
    }

    [Fact]
    public void InteractOnAFreeTileWalksThePlayerThere()
    {
        Play.Game();
        Play.Interact(Play.Tile(22, 30).gameObject);
        Play.Until(() => Player.GridPosition == new Point(22, 30) && Player.GetQueue().Count == 0, 20, "the walk");
        Assert.Equal(Play.Tile(22, 30).WorldPosition, Player.transform.position);
        Play.StepsFaceLikeTheDiagonal(Player, typeof(Friendlies), "AnimateWalking", new Point(1, -1));
        Play.NoErrors();
    }

    [Fact]
    public void TheQueueHoldsFiveEventsAndCancelsThem()
    {
        Play.Game();
        // Six orders are given, but the queue keeps five, and all five icons are lit.
        TreeScript[] trees = Trees.Take(6).ToArray();
        foreach (TreeScript tree in trees)
        {
            Play.Interact(tree.gameObject);
        }
        Image[] queue = Play.Private<Image[]>(InterfaceManager.Instance, "QueueGUI");
        Assert.Equal(5, Player.GetQueue().Count);
        Assert.All(queue, image => Assert.True(image.enabled));

        // Cancelling index 3 leaves four events, and the fifth icon goes dark.
        EventManager.Instance.CancelEvent(3);
        Assert.Equal(4, Player.GetQueue().Count);
        Assert.False(queue[4].enabled);
        EventObject current = Player.GetQueue()[0];
        // Cancelling the running event only marks it interrupted. It leaves the queue once it
        // ends.
        EventManager.Instance.CancelEvent(0);
        Assert.True(current.IsInterupted);
        Play.Until(() => !Player.GetQueue().Contains(current), 30, "the cancelled chopping to end");

        //Reaching the wood maximum interrupts the chopping and drops the queued chopping
        Play.Interact(Play.Tile(20, 31).gameObject);
        Assert.Equal(new[] { State.Chopping, State.Chopping, State.Chopping, State.Walking }, Player.GetQueue().Select(e => e.Event));
        // The running chop is interrupted, and only one of the three queued chops stays, before
        // the walk.
        GameManager.Instance.AddResources(new Resources(30, 0, 0, 0));
        Assert.True(Player.GetQueue()[0].IsInterupted);
        Assert.Equal(new[] { State.Chopping, State.Walking }, Player.GetQueue().Select(e => e.Event));
        // The queue now ends with two walks. The new order replaces both with one walk to (22,
        // 30).
        Player.GetQueue().Add(new WalkEvent(new Point(21, 31)));
        Play.Interact(Play.Tile(22, 30).gameObject);
        Assert.Equal(new[] { State.Chopping, State.Walking }, Player.GetQueue().Select(e => e.Event));
        Assert.Equal(new Point(22, 30), Player.GetQueue()[1].Goal);
        Play.NoErrors();
    }
}
