/*
 * Tests research at the hammock and the building upgrades it unlocks. Research finds a research
 * tree entry by its token. One test researches the real way, with the player lying in the hammock.
 * The others skip that step with SetResearchComplete, fund the hut with Deposite and build with
 * Play.Build. They then call Upgrade, which waits for the player to deliver the cost and ends the
 * upgrade clip itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//Research at the hammock and the upgrades it unlocks
public class UpgradeTests
{
    /// <summary>
    /// Scans the research tree's children in order and returns the first whose token matches. It
    /// returns null when no child has that token.
    /// </summary>
    private static ResearchObject Research(UpgradeTokens token)
    {
        Transform tree = InterfaceManager.Instance.researchTree.transform;
        for (int i = 0; i < tree.childCount; i++)
        {
            if (tree.GetChild(i).GetComponent<ResearchObject>().myToken == token)
            {
                return tree.GetChild(i).GetComponent<ResearchObject>();
            }
        }
        return null;
    }

    [Fact]
    public void ResearchAtTheHammockUnlocksABuilding()
    {
        Play.Game();
        PlayerScript player = Play.Player;
        Play.Press(KeyManager.Instance.Building);
        InterfaceManager.Instance.OpenResearchTree();
        Play.Frames(Play.Frame);
        // HutLevel3 starts locked, so its button cannot be clicked.
        Assert.False(Play.Private<Button>(Research(UpgradeTokens.HutLevel3), "myButton").interactable);
        GameManager.Instance.SelectResearch(Research(UpgradeTokens.SapTower));
        // Selecting research that is still locked gives a warning and starts nothing.
        Assert.Equal("You are not far enough to unlock that", Play.Warning);

        // A valid choice closes the tree and puts Researching at the front of the player's queue.
        GameManager.Instance.SelectResearch(Research(UpgradeTokens.PlankMaker));
        Assert.False(InterfaceManager.Instance.researchTree.activeSelf);
        Assert.Equal(State.Researching, player.GetQueue()[0].Event);
        // The player is hidden while lying in the hammock, on tile (8, 34).
        Play.Until(() => !player.gameObject.activeSelf, 30, "the player to lie in the hammock", 0.05f);
        Assert.Equal(new Point(8, 34), player.GridPosition);
        // The research finishes between 19 and 20.1 after the player disappears: still locked
        // after 19, unlocked after another 1.1.
        Play.Frames(19, 0.05f);
        Assert.False(GameManager.Instance.UpgradeKeys[(int)UpgradeTokens.PlankMaker]);
        Play.Frames(1.1f, 0.05f);
        Assert.True(GameManager.Instance.UpgradeKeys[(int)UpgradeTokens.PlankMaker]);
        Assert.True(player.gameObject.activeSelf);
        BuildingUnlockButtonScript unlock = Play.Button("Plank Maker").GetComponent<BuildingUnlockButtonScript>();
        // Unlocking swaps the button's image for the private unlockedSprite, checked as the very
        // same object.
        Assert.Same(Play.Private<Sprite>(unlock, "unlockedSprite"), Play.Button("Plank Maker").GetComponent<Image>().sprite);
        Play.Pick(Play.Button("Plank Maker"));
        Assert.Same(Play.Button("Plank Maker"), GameManager.Instance.BuildingClicked);

        Play.Press(KeyCode.Escape);
        Play.FirstWave();
        GameManager.Instance.SelectResearch(Research(UpgradeTokens.WatchTower));
        // While the first wave is on, research is refused with a busy warning.
        Assert.Equal("I think I'm a little busy right now", Play.Warning);
        Play.NoErrors();
    }

    //Selects the building, clicks its upgrade button, waits for the player to deliver the cost and ends the clip
    private static void Upgrade(BuildingsSuperClass building)
    {
        // Upgrade only fits a building's first upgrade, since it expects "Level 2". The building
        // has to be affordable and its research already done, or the animating wait runs out after
        // 60.
        Play.Select(building.gameObject);
        BuildingUpgradeButtonScript.Instance.CheckUpgrade();
        Play.Until(() => building.animating, 60, "the upgrade cost of " + building.name, 0.05f);
        Assert.True(building.GetComponent<Animator>().IsTriggerSet("Upgrade"));
        // The test sends Upgrade itself in place of the clip's event; status only changes once it
        // arrives.
        building.SendMessage("Upgrade");
        Assert.Equal("Level 2", building.status);
    }

    [Fact]
    public void TheHutStorageAndPlankMakerUpgrade()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        HutScript hut = GameManager.Instance.MyHut;
        Play.Select(hut.gameObject);
        // The checks come in order: first the missing research, then the cost. The second warning,
        // including its trailing space, must match exactly.
        BuildingUpgradeButtonScript.Instance.CheckUpgrade();
        Assert.Equal("You have not unlocked this yet", Play.Warning);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.HutLevel2);
        BuildingUpgradeButtonScript.Instance.CheckUpgrade();
        Assert.Equal("You can not afford that ", Play.Warning);
        hut.Deposite(new Resources(10, 10, 20, 0));
        Upgrade(hut);
        // Hut level 2 raises every resource cap to 100, sets fireRate to 0.4 and health to 1200,
        // and points myToken at the next research.
        Assert.Equal(new Resources(100, 100, 100, 100), GameManager.Instance.MaxResources);
        Assert.Equal(0.4f, Play.Private<float>(hut, "fireRate"));
        Assert.Equal(1200, hut.totalHealth);
        Assert.Equal(UpgradeTokens.HutLevel3, hut.myToken);

        GameManager.Instance.SetResearchComplete(UpgradeTokens.StorageHut2);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.PlankMaker);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.PlankMaker2);
        // This deposit pays for building the storage and the plank maker.
        hut.Deposite(new Resources(60, 40, 20, 0));
        StorageScript storage = Play.Build("Storage", 13, 25).GetComponent<StorageScript>();
        PlankScript plankMaker = Play.Build("Plank Maker", 21, 30).GetComponent<PlankScript>();
        Upgrade(storage);
        // Storage level 2 raises the caps to (220, 170, 200, 200).
        Assert.Equal(new Resources(220, 170, 200, 200), GameManager.Instance.MaxResources);
        hut.Deposite(new Resources(20, 10, 10, 0));
        Upgrade(plankMaker);
        // After its upgrade, the plank maker's cost is (15, 10, 0, 0).
        Assert.Equal(new Resources(15, 10, 0, 0), plankMaker.cost);
        Play.NoErrors();
    }

    [Fact]
    public void TheCatapultSapTowerAndAllyTurretUpgrade()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        // All five researches are marked done directly, so nothing has to be researched in the
        // hammock.
        foreach (UpgradeTokens token in new[] { UpgradeTokens.Catapult2, UpgradeTokens.SapTower, UpgradeTokens.SapTower2, UpgradeTokens.AllyTurret, UpgradeTokens.AllyTurret2 })
        {
            GameManager.Instance.SetResearchComplete(token);
        }
        GameManager.Instance.SpawnAlly();
        HutScript hut = GameManager.Instance.MyHut;
        hut.Deposite(new Resources(30, 40, 40, 0));
        CatapultScript catapult = Play.Build("Catapult", 22, 24).GetComponent<CatapultScript>();
        SapTowerScript sapTower = Play.Build("Sap Tower", 14, 30).GetComponent<SapTowerScript>();
        hut.Deposite(new Resources(50, 20, 20, 0));
        AllyTurretScript turret = Play.Build("Ally Turret", 13, 25).GetComponent<AllyTurretScript>();
        Upgrade(catapult);
        Assert.Equal(40, catapult.damage);
        hut.Deposite(new Resources(40, 20, 20, 0));
        Upgrade(sapTower);
        Assert.Equal(20, sapTower.damage);
        Assert.Equal(5f, Play.Private<float>(sapTower, "slowSpeed"));
        // No further deposit is made before the turret's upgrade.
        Upgrade(turret);
        Assert.Equal(10, turret.damage);
        Assert.Equal(700, turret.totalHealth);
        Play.NoErrors();
    }

    [Fact]
    public void AResearchIsLockedWithoutItsPredecessorOrAboveTheGameLevel()
    {
        Play.Game();
        InterfaceManager.Instance.OpenResearchTree();
        Play.Frames(Play.Frame);
        // An enabled myText marks research that can be chosen. HutLevel2 is open, HutLevel3 waits
        // for it, and SapTower is locked.
        Assert.True(Play.Private<Text>(Research(UpgradeTokens.HutLevel2), "myText").enabled);
        Assert.False(Play.Private<Text>(Research(UpgradeTokens.HutLevel3), "myText").enabled);
        Assert.True(Research(UpgradeTokens.HutLevel3).GetComponent<Animator>().IsTriggerSet("Locked"));
        Assert.False(Play.Private<Text>(Research(UpgradeTokens.SapTower), "myText").enabled);

        GameManager.Instance.SetResearchComplete(UpgradeTokens.HutLevel2);
        // The tree is closed and reopened so its entries show the research just completed.
        InterfaceManager.Instance.CloseResearchtree();
        InterfaceManager.Instance.OpenResearchTree();
        Play.Frames(Play.Frame);
        Assert.True(Play.Private<Text>(Research(UpgradeTokens.HutLevel3), "myText").enabled);
        // Completed research can no longer be clicked and plays its Researched trigger.
        Assert.False(Play.Private<Button>(Research(UpgradeTokens.HutLevel2), "myButton").interactable);
        Assert.True(Research(UpgradeTokens.HutLevel2).GetComponent<Animator>().IsTriggerSet("Researched"));
        // Finishing HutLevel2 does not open SapTower, which stays locked.
        Assert.False(Play.Private<Text>(Research(UpgradeTokens.SapTower), "myText").enabled);
        Play.NoErrors();
    }
}
