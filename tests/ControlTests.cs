using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//The pause menu, the speed and menu keys and the camera in the Game scene
public class ControlTests
{
    [Fact]
    public void ThePauseMenuAndItsSettings()
    {
        Play.Game();
        InterfaceManager ui = InterfaceManager.Instance;
        // Music plays at 0.4 by default.
        Assert.Equal(0.4f, ui.GetComponent<AudioSource>().volume);
        Play.Press(KeyCode.Escape);
        Assert.True(ui.pauseMenu.activeSelf);
        // Escape opens the pause menu and sets the game speed to 0.
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        Assert.Equal("Paused", ui.speedText.text);
        ui.ToggleSettingsMenu();
        Assert.True(ui.settingsGroup.activeSelf && !ui.buttonGroup.activeSelf);

        ui.musicSlider.value = 0.25f;
        ui.UpdateMusic();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.25f, ui.GetComponent<AudioSource>().volume);
        // The label shows the volume as a percentage: 0.25 reads "25".
        Assert.Equal("25", ui.musicGroup.transform.GetChild(2).GetComponent<Text>().text);
        ui.soundEffectSlider.value = 0.75f;
        ui.UpdateSoundEffects();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("SoundEffectsVolume"));
        Assert.Equal(0.75f, GameManager.Instance.MyHut.GetComponent<AudioSource>().volume);

        Toggle grid = ui.gridGroup.transform.GetChild(1).GetComponent<Toggle>();
        grid.isOn = false;
        ui.ChangeGrid();
        // The grid choice is saved as 0 or 1 and swaps tile sprites between tileNoGrid and
        // tileGrids.
        Assert.Equal(0, PlayerPrefs.GetInt("Grid"));
        Assert.Same(LevelManager.Instance.tileNoGrid[0], Play.Tile(5, 5).GetComponent<SpriteRenderer>().sprite);
        grid.isOn = true;
        ui.ChangeGrid();
        Assert.Same(LevelManager.Instance.tileGrids[0], Play.Tile(5, 5).GetComponent<SpriteRenderer>().sprite);

        Assert.Equal(KeyCode.Mouse0, KeyManager.Instance.Select);
        // Turning the toggle off swaps the buttons: Select becomes the right mouse button and
        // Interact the left.
        ui.interactionGroup.transform.GetChild(1).GetComponent<Toggle>().isOn = false;
        ui.ChangeInteraction();
        Assert.Equal(KeyCode.Mouse1, KeyManager.Instance.Select);
        Assert.Equal(KeyCode.Mouse0, KeyManager.Instance.Interact);

        ui.ToggleSettingsMenu();
        ui.HidePauseMenu();
        Assert.False(ui.pauseMenu.activeSelf);
        Assert.Equal(1, GameManager.Instance.GameSpeed);
        ui.GotoMainMenu();
        Play.Frames(Play.Frame);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    [Fact]
    public void TheSpeedAndMenuKeys()
    {
        Play.Game();
        InterfaceManager ui = InterfaceManager.Instance;
        KeyManager keys = KeyManager.Instance;
        Play.Press(keys.Pause);
        Assert.Equal("Paused", ui.speedText.text);
        Assert.True(ui.pauseBlur.activeSelf);
        Play.Press(keys.SpeedUp);
        Assert.Equal("x2", ui.speedText.text);
        Play.Press(keys.HighSpeedUp);
        Assert.Equal(3, GameManager.Instance.GameSpeed);
        Play.Press(keys.NormalSpeed);
        Assert.Equal("x1", ui.speedText.text);

        Play.Press(keys.Building);
        Assert.Equal("Building Menu", ui.titleText.text);
        Assert.True(ui.buildingMenu.activeSelf);
        // The Weapons and Allies keys do nothing until their objectives open those menus, so the
        // state stays on Building.
        Play.Press(keys.Weapons);
        Play.Press(keys.Allies);
        Assert.Equal(selectedScript.infoState.Building, ui.State);
        ObjectiveManager.Instance.OpenWeaponMenu();
        ObjectiveManager.Instance.OpenAllyMenu();
        ObjectiveManager.Instance.OpenResearchMenu();
        Play.Press(keys.Weapons);
        Assert.True(ui.weaponMenu.activeSelf && !ui.buildingMenu.activeSelf);
        Play.Press(keys.Allies);
        Assert.Equal("Ally Menu", ui.titleText.text);
        Play.Press(keys.Research);
        Assert.True(Play.Private<GameObject>(ui, "researchTab").activeSelf);

        // The enemy panel and the cheat field both pause the game, and closing them brings back
        // speed 1.
        ui.OpenEnemyPanel();
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        ui.CloseEnemyPanel();
        Assert.Equal(1, GameManager.Instance.GameSpeed);
        ui.ShowCheatField();
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        // While the cheat field is open, the speed keys are ignored.
        Play.Press(keys.SpeedUp);
        Assert.Equal(0, GameManager.Instance.GameSpeed);
        ui.HideCheatField();
        Assert.Equal(1, GameManager.Instance.GameSpeed);
        Play.NoErrors();
    }

    [Fact]
    public void TheCameraPansZoomsFollowsAndShakes()
    {
        Play.Game();
        CameraMovement camera = Camera.main.GetComponent<CameraMovement>();
        Transform view = camera.transform;
        float x = view.position.x;
        Host.HoldKey(KeyManager.Instance.MoveRight);
        Play.Frames(1);
        Host.ReleaseKey(KeyManager.Instance.MoveRight);
        // Panning covers about 15 units per second.
        Assert.InRange(view.position.x - x, 14, 16);
        Host.HoldKey(KeyManager.Instance.MoveRight);
        Host.HoldKey(KeyManager.Instance.MoveUp);
        Play.Frames(10);
        Host.ReleaseKey(KeyManager.Instance.MoveRight);
        Host.ReleaseKey(KeyManager.Instance.MoveUp);
        // Panning stops at xMax and at minus one tile size in y.
        Assert.Equal(camera.xMax, view.position.x);
        Assert.Equal(-LevelManager.Instance.TileSize, view.position.y);

        Host.Scroll = 10;
        Play.Frames(Play.Frame);
        // Zoom stops at 3 going in. Five scrolls out stop at 10.
        Assert.Equal(3, Camera.main.orthographicSize);
        for (int i = 0; i < 5; i++)
        {
            Host.Scroll = -10;
            Play.Frames(Play.Frame);
        }
        Assert.Equal(10, Camera.main.orthographicSize);

        Transform outline = Object.FindObjectOfType<CameraOutline>().transform;
        Assert.Equal(view.position.x, outline.position.x, 1);
        // At zoom 10, the outline's x scale is 20/30, about 0.667.
        Assert.Equal(20f / 30, outline.localScale.x, 3);

        PlayerScript player = Play.Player;
        // The camera follows the player for the given 1 second and then stays where it stopped.
        camera.SetTarget(player.gameObject, 1);
        Play.Frames(0.9f);
        Assert.Equal(player.transform.position.x, view.position.x, 1);
        Play.Frames(0.2f);
        Vector3 stop = view.position;
        Play.Frames(1);
        Assert.Equal(stop, view.position);

        camera.ShakeCamera();
        Play.Frames(0.15f);
        // Shaking moves the camera, and it is over within 9.15 seconds. A new shake is still going
        // after 1 second.
        Assert.NotEqual(stop, view.position);
        Play.Frames(9);
        Assert.False(camera.isShaking);
        camera.ShakeCamera();
        Play.Frames(1);
        Assert.True(camera.isShaking);
        Play.Frames(7);

        Transform miniMap = MiniMapScript.Instance.transform;
        Play.Interact(Play.Tile(22, 30).gameObject);
        Play.Until(() => player.GridPosition == new Point(22, 30), 20, "the walk");
        // The minimap follows the player's x.
        Assert.Equal(player.transform.position.x, miniMap.position.x);
        Play.NoErrors();
    }
}
