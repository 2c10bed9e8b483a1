/*
 * Checks saving and loading progress, the end-of-level terminal and the menu scripts, each on
 * scenes built in code. A checkpoint writes a level name and a position index to PlayerPrefs,
 * LoadManager reads them back, and the terminal resets the index when it moves on. The menu tests
 * cover loading scenes by name, quitting, and which PlayerInfo survives when two exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests : Host
{
    static void Menu() { }
    static void Level1() => Level.Build(Vector3.zero);
    /// <summary>
    /// Level1-2 has four start positions; the fourth, (3, 5), is the one that saved position 3
    /// loads to.
    /// </summary>
    static void Level2() => Level.Build(Vector3.zero, new Vector3(1, 0), new Vector3(2, 0), new Vector3(3, 5));

    [Fact]
    public void CheckpointSavesAndLoadContinuesThere()
    {
        Scenes(("Level1-1", Level1), ("Level1-2", Level2));
        var player = UnityEngine.Object.FindObjectOfType<PlayerControlSingle>();
        // The checkpoint name splits into level 1-2 and position 3, the two values read back
        // below.
        Enter(player, Solid("CheckPoint", "1-2_3"));
        Assert.Equal("1-2", PlayerPrefs.GetString("SavedLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("SavedLevelPos"));

        player.loadManager.Load();
        Engine.Run(0.02f);
        Assert.Equal("Level1-2", SceneManager.GetActiveScene().name);
        var bottle = GameObject.FindGameObjectWithTag("SinglePlayer").transform.position;
        Near(3, bottle.x);
        Near(5, bottle.y);
        // The camera follows the loaded bottle to x 3 after one step.
        Near(3, Camera.main.transform.position.x);
    }

    [Fact]
    public void WithoutSaveLoadReloadsAndMenuIsSceneZero()
    {
        Scenes(("Menu", Menu), ("Level1-2", Level2));
        SceneManager.LoadScene("Level1-2");
        PlayerPrefs.SetString("SavedLevel", "1-2");
        var loader = UnityEngine.Object.FindObjectOfType<LoadManager>();
        new GameObject().AddComponent<DeleteSavedFile>().Delete();
        Assert.False(PlayerPrefs.HasKey("SavedLevel"));
        // With the save deleted, Load reloads the current level: the old loader is destroyed and
        // the scene name stays Level1-2.
        loader.Load();
        Assert.True(loader == null);
        Assert.Equal("Level1-2", SceneManager.GetActiveScene().name);
        UnityEngine.Object.FindObjectOfType<LoadManager>().ReturnToMenu();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}

public class TerminalTests : Host
{
    [Fact]
    public void TerminalFadesThenLoadsTheNextLevelAtItsStart()
    {
        Terminal terminal = null;
        StartLevel(more: () => terminal = Add<Terminal>());
        terminal.LevelName = "Next";
        Engine.AddScene("Next", () => { });
        PlayerPrefs.SetInt("SavedLevelPos", 2);
        var mask = GameObject.FindGameObjectWithTag("Mask").GetComponent<Image>();
        // A Cap touching the terminal starts no fade; only the SinglePlayer bottle does.
        Enter(terminal, Solid("Cap"));
        Engine.Run(0.5f);
        Assert.Equal(0, mask.color.a);

        Enter(terminal, GameObject.FindGameObjectWithTag("SinglePlayer"));
        Engine.Run(0.5f);
        Near(0.75f, mask.color.a, 0.05f);
        // Midway through the fade the saved position is untouched; after about 1.02 s the next
        // level loads and the position is reset to 0, its start.
        Assert.Equal(2, PlayerPrefs.GetInt("SavedLevelPos"));
        Engine.Run(0.52f);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("SavedLevelPos"));
    }
}

public class MenuTests : Host
{
    [Fact]
    public void MenuButtonsLoadKnownScenesHideTheMaskAndQuit()
    {
        Scenes(("Menu", () => { }), ("Level1-1", () => { }));
        new GameObject().AddComponent<LoadYourScene>().LoadThisScene("Level1-1");
        Assert.Equal("Level1-1", SceneManager.GetActiveScene().name);
        // An unknown scene name leaves the active scene as it is.
        new GameObject().AddComponent<LoadYourScene>().LoadThisScene("Level9-9");
        Assert.Equal("Level1-1", SceneManager.GetActiveScene().name);
        new GameObject().AddComponent<MultiplayerUI>().OnClick_SomeModel();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        var mask = Go("Mask").AddComponent<StartUpMask>();
        mask.DisableMask();
        Assert.False(mask.gameObject.activeSelf);

        new GameObject().AddComponent<QuitGame>().QuitApplication();
        var time = Time.time;
        // After quitting, a 1 s run advances no time.
        Engine.Run(1);
        Assert.True(Engine.HasQuit);
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void CharacterPickIsKeptForTheNextStart()
    {
        var menu = new GameObject().AddComponent<MenuController>();
        menu.OnClickCharacterPick(2);
        // With no PlayerInfo present, the pick is not saved.
        Assert.False(PlayerPrefs.HasKey("MyCharacter"));

        var first = Go("Info").AddComponent<PlayerInfo>();
        Engine.Run(0.02f);
        Assert.Equal(0, PlayerPrefs.GetInt("MyCharacter", -1));
        // A second PlayerInfo removes the first and later picks land on the newest; a fresh
        // PlayerInfo after Engine.Reset still reads 3.
        var newest = Go("Info").AddComponent<PlayerInfo>();
        Engine.Run(0.02f);
        Assert.True(first == null);
        menu.OnClickCharacterPick(3);
        Assert.Equal(3, newest.mySellectedCharacter);

        Engine.Reset();
        var next = Go("Info").AddComponent<PlayerInfo>();
        Engine.Run(0.02f);
        Assert.Equal(3, next.mySellectedCharacter);
    }
}
