using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//The main menu, its settings and the way into the game
public class MenuTests
{
    [Fact]
    public void MainMenuWritesTheDefaultsAndShowsTheSavedOnes()
    {
        Play.Boot();
        Play.Frames(0.1f);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundEffectsVolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));
        Assert.Equal(1, PlayerPrefs.GetInt("Grid"));
        Assert.Equal(1, PlayerPrefs.GetInt("Interaction"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        MainMenu first = Object.FindObjectOfType<MainMenu>();
        Assert.Equal(0.4f, first.musicVolumeSlider.value);
        Assert.Equal(0.5f, first.soundEffectSlider.value);
        Assert.True(first.yesGrid.isOn);
        string[] keys = { "Pause", "NormalSpeed", "SpeedUp", "HighSpeed", "MoveUp", "MoveDown", "MoveLeft", "MoveRight", "Building", "Weapon", "Ally", "Research" };
        string[] defaults = { "BackQuote", "Alpha1", "Alpha2", "Alpha3", "W", "S", "A", "D", "B", "V", "N", "C" };
        for (int i = 0; i < keys.Length; i++)
        {
            Assert.Equal(defaults[i], PlayerPrefs.GetString(keys[i]));
        }
        Assert.Equal(KeyCode.BackQuote, KeyManager.Instance.Pause);
        Assert.Equal(KeyCode.C, KeyManager.Instance.Research);

        PlayerPrefs.SetString("Building", "K");
        PlayerPrefs.SetFloat("MusicVolume", 0.7f);
        SceneManager.LoadScene("MainMenu");
        Play.Frames(0.1f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        Assert.Equal("K", menu.buildingText.text);
        Assert.Equal(0.7f, menu.musicVolumeSlider.value);
        Assert.Equal(0.7f, menu.music.GetComponent<AudioSource>().volume);
        Assert.Equal(KeyCode.K, KeyManager.Instance.Building);
        Play.NoErrors();
    }

    [Fact]
    public void StartGoesThroughTheArrivalCutsceneWithTheTutorial()
    {
        Play.Boot();
        Object.FindObjectOfType<MainMenu>().StartGame();
        Play.Frames(0.1f);
        Assert.Equal("cutscene-arrive", SceneManager.GetActiveScene().name);
        Cutscene1 cutscene = Object.FindObjectOfType<Cutscene1>();
        Assert.Equal("What a storm, where am I?", cutscene.bubbleText.text);
        Play.Click();
        Assert.Equal("An island, I had better look around.", cutscene.bubbleText.text);
        Play.Frames(10.1f, 0.1f);
        Play.Until(() => SceneManager.GetActiveScene().name == "Game", 1, "the Game scene");
        Play.Frames(0.1f);
        Assert.NotNull(GameManager.Instance);
        Play.NoErrors();
    }

    [Fact]
    public void StartGoesStraightToLoadingWithoutTheTutorial()
    {
        Play.Boot();
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        menu.tutorialOn.isOn = false;
        menu.SetTutorialPref();
        menu.StartGame();
        Play.Frames(Play.Frame);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Play.Until(() => SceneManager.GetActiveScene().name == "Game", 1, "the Game scene");
        Play.Frames(0.1f);
        Assert.NotNull(GameManager.Instance.MyHut);
        Play.NoErrors();

        SceneManager.LoadScene("MainMenu");
        Play.Frames(0.1f);
        Object.FindObjectOfType<MainMenu>().QuitGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheSettingsWriteTheirPrefs()
    {
        Play.Boot();
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        menu.OpenSettings();
        Assert.True(menu.settingsPanel.activeSelf && !menu.mainPanel.activeSelf);
        menu.musicVolumeSlider.value = 0.75f;
        menu.changeMusicVolume();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.75f, menu.music.GetComponent<AudioSource>().volume);
        Assert.Equal("75", menu.musicValue.text);
        menu.soundEffectSlider.value = 0.25f;
        menu.changeSoundEffects();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundEffectsVolume"));
        Assert.Equal("25", menu.soundEffectsValue.text);
        menu.difficultySlider.value = 2;
        menu.ChangeDifficulty();
        Assert.Equal(2, PlayerPrefs.GetInt("Difficulty"));
        menu.yesGrid.isOn = false;
        menu.toggleGrid();
        Assert.Equal(0, PlayerPrefs.GetInt("Grid"));
        menu.leftInteract.isOn = false;
        menu.toggleInteraction();
        Assert.Equal(0, PlayerPrefs.GetInt("Interaction"));
        menu.tutorialOn.isOn = false;
        menu.SetTutorialPref();
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
        menu.HideSettingsPanel();
        Assert.True(menu.mainPanel.activeSelf && !menu.settingsPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void AKeyPressedAfterAKeyButtonBecomesTheBinding()
    {
        Play.Boot();
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        menu.OpenSettings();
        menu.ToggleKeysPanel();
        Assert.True(menu.keyPanel.activeSelf && !menu.settingsPanel.activeSelf);
        Play.Press(KeyCode.J);
        Assert.Equal("B", PlayerPrefs.GetString("Building"));
        menu.StartAssignment("building");
        Play.Press(KeyCode.K);
        Assert.Equal("K", menu.buildingText.text);
        Assert.Equal("K", PlayerPrefs.GetString("Building"));
        Assert.Equal(KeyCode.K, KeyManager.Instance.Building);
        Play.Press(KeyCode.L);
        Assert.Equal(KeyCode.K, KeyManager.Instance.Building);
        menu.ToggleKeysPanel();
        Assert.True(menu.settingsPanel.activeSelf && !menu.keyPanel.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void KeysChangeOnlyWhileTheKeyManagerIsNotReady()
    {
        Play.Game();
        Assert.True(KeyManager.Instance.ready);
        KeyManager.Instance.ChangeKeys("weapon", KeyCode.K);
        Assert.Equal(KeyCode.V, KeyManager.Instance.Weapons);
        Assert.Equal("V", PlayerPrefs.GetString("Weapon"));
        KeyManager.Instance.ready = false;
        KeyManager.Instance.ChangeKeys("weapon", KeyCode.K);
        Assert.Equal(KeyCode.K, KeyManager.Instance.Weapons);
        Assert.Equal("K", PlayerPrefs.GetString("Weapon"));
    }
}
