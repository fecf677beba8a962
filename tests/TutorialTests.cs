/*
 * Plays the tutorial from its opening bubble, checking the speech bubble and lesson text at each
 * step and completing every lesson through Check. FirstLessons runs the first four tutorial
 * components and ends once the enemy countdown flag is on. Both tests start from it, and the
 * second goes on through the first wave, research and the first ally. Check has to come after the
 * action that finishes a lesson, and Lesson has to come before it, so that the text being waited
 * for belongs to the lesson being finished.
 */
using UnityEngine;
using Xunit;

//The tutorial, with each lesson's checkbox ended as its clip would
public class TutorialTests
{
    private static TutorialManager Tutorial
    {
        get { return TutorialManager.Instance; }
    }

    //The checkbox's clip ends, a moment later the lesson goes on
    private static void Check()
    {
        // After one frame the lesson must have set TutComplete. The test then clears the trigger
        // and sends StopAnimation itself, as the clip's end would.
        Animator checkbox = Tutorial.tutorialCheckBox.GetComponent<Animator>();
        Play.Frames(Play.Frame);
        Assert.True(checkbox.IsTriggerSet("TutComplete"));
        // Without this reset the trigger would still be set, and the next lesson's Check could
        // pass before that lesson was really done.
        checkbox.ResetTrigger("TutComplete");
        checkbox.SendMessage("StopAnimation");
        Play.Frames(1.6f);
    }

    private static void Lesson(string text)
    {
        // Waits with a limit of 5 until the lesson text matches, using the expected text as the
        // label.
        Play.Until(() => Tutorial.tutorialText.text == text, 5, text);
    }

    //Tutorials 1 to 4: look round, walk, build the hut, chop the tree; then the enemies are on their way
    private static void FirstLessons()
    {
        Play.Game(true);
        // The tutorial opens paused, at game speed 0, with the first bubble showing.
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        Assert.Equal("Let me look around first.", Tutorial.bubbleText.text);
        Play.Click();
        Assert.Equal("I can move my view.", Tutorial.bubbleText.text);
        Play.Click();
        Lesson("Move the camera with the move keys");
        Play.Press(KeyManager.Instance.MoveLeft);
        Check();
        Lesson("Zoom with the scroll wheel");
        // A positive scroll value, held for one frame, is enough to finish the zoom lesson.
        Host.Scroll = 1;
        Play.Frames(Play.Frame);
        Check();
        // Once both camera lessons are done, Tutorial2 takes over.
        Assert.True(Tutorial.GetComponent<Tutorial2>().enabled);

        Play.Click();
        Lesson("Right click the marked tile to walk there");
        Play.Aim(Play.Tile(19, 27).gameObject);
        Host.PressKey(KeyManager.Instance.Interact);
        Host.Step(0.005f); //a short frame, with no physics step
        // The bubble only appears after Stevie stops on the marked tile, so the walk lesson can be
        // checked at once.
        Play.Until(() => Tutorial.bubbleText.text == "This looks like a good spot for a hut.", 3, "Stevie to stop");
        Play.Click();
        Lesson("Walk to the marked tile");
        Check();
        Assert.True(Tutorial.GetComponent<Tutorial3>().enabled);

        Play.Click();
        Lesson("Open the building menu");
        Play.Press(KeyManager.Instance.Building);
        Check();
        Lesson("Pick the hut");
        // The hut is picked by passing its button straight to PickBuiding.
        GameManager.Instance.PickBuiding(Play.Button("Hut"));
        Check();
        Lesson("Place the hut and let Stevie build it");
        Play.Aim(Play.Tile(18, 26).gameObject);
        Play.Press(KeyManager.Instance.Select);
        ConstructionScript site = Object.FindObjectOfType<ConstructionScript>();
        // The site starts animating once Stevie has brought the wood. EndAnimation then finishes
        // the clip, and after one frame MyHut must be set.
        Play.Until(() => site.animating, 20, "the hut's wood");
        site.SendMessage("EndAnimation");
        Play.Frames(Play.Frame);
        Assert.NotNull(GameManager.Instance.MyHut);
        Check();
        Lesson("Unpause the game");
        // Switching to normal speed lifts the pause from the start and finishes this lesson.
        Play.Press(KeyManager.Instance.NormalSpeed);
        Check();
        Assert.True(Tutorial.GetComponent<Tutorial4>().enabled);
        // Once the hut is built, the Storage button must be showing.
        Assert.True(Play.Button("Storage").gameObject.activeSelf);

        Play.Click();
        Lesson("Right click the tree to chop it");
        Play.Interact(Play.Tile(15, 30).myTree.gameObject);
        Check();
        // Chopping takes game time, so the wait allows up to 60 in steps of 0.05.
        Play.Until(() => Tutorial.bubbleText.text == "That is how I gather wood.", 60, "the wood of the tree", 0.05f);
        Play.Click();
        Assert.False(Tutorial.GetComponent<Tutorial4>().enabled);
        // The private countDownEnemies flag shows that the enemies' countdown has begun.
        Assert.True(Play.Private<bool>(GameManager.Instance, "countDownEnemies"));
    }

    [Fact]
    public void TheFirstLessonsTeachLookingWalkingBuildingAndChopping()
    {
        FirstLessons();
        Play.NoErrors();
    }

    [Fact]
    public void TheFirstWaveAndTheFirstAllyHaveTheirLessons()
    {
        FirstLessons();
        Play.FirstWave();
        // When Stevie mans the hut the game pauses again, and after one frame the wave bubble
        // shows.
        Play.Until(() => GameManager.Instance.isShooting, 20, "Stevie to man the hut");
        Play.Frames(Play.Frame);
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        Assert.Equal("They are here, to the hut!", Tutorial.bubbleText.text);
        Play.Click();
        Lesson("Hold the left button to shoot coconuts");
        // A single click is enough to finish the shooting lesson.
        Play.Click();
        Check();
        Lesson("Keep the hut alive");
        Play.EndWave();
        Check();
        Lesson("Weapons defend the hut");
        // This lesson has no checkbox; after 5.1 it moves on by itself.
        Play.Frames(5.1f);
        Lesson("Research at the hammock");
        InterfaceManager.Instance.OpenResearchTree();
        Play.Frames(Play.Frame);
        Check();
        Lesson("Research the plank maker");
        Transform tree = InterfaceManager.Instance.researchTree.transform;
        // The first child of the research tree is the entry selected for the plank maker lesson.
        GameManager.Instance.SelectResearch(tree.GetChild(0).GetComponent<ResearchObject>());
        Play.Frames(Play.Frame);
        Check();
        // Finishing the research lesson hides the tutorial box and turns Tutorial5 off.
        Assert.False(Tutorial.GetComponent<Tutorial5>().enabled);
        Assert.False(Tutorial.tutorialBox.activeSelf);

        GameManager.Instance.SpawnAlly();
        Play.Frames(Play.Frame);
        Assert.True(Tutorial.GetComponent<Tutorial6>().enabled);
        Assert.Equal("A friend! Allies can gather for me.", Tutorial.bubbleText.text);
        Play.Click();
        Lesson("Give your ally a task in the ally menu");
        AllyEventManager panel = AllyManager.Instance.allies[0].MyManager;
        // Switching toggle 0 off and toggle 2 on gives the ally a task, which finishes the last
        // lesson.
        panel.myToggleGroup[0].isOn = false;
        panel.myToggleGroup[2].isOn = true;
        Play.Frames(Play.Frame);
        Check();
        Assert.False(Tutorial.tutorialBox.activeSelf);
        Assert.False(Tutorial.GetComponent<Tutorial6>().enabled);
        // Once the ally lesson is done, the game runs at speed 1 again.
        Assert.Equal(1, GameManager.Instance.GameSpeed);
        Play.NoErrors();
    }
}
