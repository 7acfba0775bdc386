/*
 * Tests the game through a Game harness. Each test starts a game and lays out tiles with Board as
 * (colour, column, row) triples. It then drives the game with scripted taps, clicks and waits
 * passed to Run. Finally it checks text from Show, logged output from Printed, and board rows from
 * Row, where each row string is indexed by column. Each test builds its own Game in a using block,
 * so the harness is disposed when the test ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>TileManager's rules: group search, sounds and praise by size, no-move detection,
/// power-up at the board's edges.</summary>
public class TileManagerTests
{
    /// <summary>
    /// Colour codes passed to Board. Row prints them as letters, and the no-move test shows a P
    /// tile printed as '*'.
    /// </summary>
    const int B = 0, G = 1, R = 2, Y = 3, P = 5;

    [Fact]
    public void GroupSearch_FollowsTurnsOnly_ThroughOneColour_MediumSoundAndPraise()
    {
        using var game = new Game();
        game.NewGame();
        // Tapping (5,0) joins the blues at (5,0), (5,1), (6,0), (6,1), (6,2) and (7,2) through
        // side-by-side steps, making six tiles. (8,0) is cut off by the greens in column 7 and
        // only touches blue diagonally, so it stays.
        game.Board((B, 5, 0), (B, 6, 0), (B, 6, 1), (B, 6, 2), (G, 7, 0), (G, 7, 1), (B, 7, 2), (B, 8, 0), (B, 5, 1));
        // Called before the tap, so the later Printed call can be checked for the sound the tap
        // plays.
        game.Printed();
        game.Run("tap 5.5 0.5");
        Assert.Contains("ScoreText=180", game.Show());
        Assert.Contains("Praise6", game.Show());
        Assert.Contains("sound: DestroyMedium", game.Printed());
        // After the settle, the emptied columns 5 and 6 close up towards the right edge. Column 7,
        // now two greens, ends in column 8, and the lone blue from column 8 ends in column 9.
        game.Run("wait 1");
        Assert.Equal("........GB", game.Row(0));
        Assert.Equal("........G.", game.Row(1));
    }

    [Fact]
    public void LargeGroup_PlaysHighSound_AndShowsTheLastPraise()
    {
        using var game = new Game();
        game.NewGame();
        // i % 10 and i / 10 fill all ten columns of rows 0 and 1 with blue. The single green at
        // (0,2) sits above them and is not part of the group.
        game.Board(Enumerable.Range(0, 20).Select(i => (B, i % 10, i / 10)).Append((G, 0, 2)).ToArray());
        game.Printed();
        game.Run("tap 4.5 0.5");
        Assert.Contains("ScoreText=2000", game.Show());
        Assert.Contains("Praise19", game.Show());
        Assert.Contains("sound: DestroyHigh", game.Printed());
    }

    [Fact]
    public void NoMove_DiagonalsDoNotCount_ButAPowerUpIsAMove()
    {
        using var game = new Game();
        game.NewGame();
        // After the red pair goes, the 2x2 blue/green block only matches across diagonals. The
        // power-up left on the board is what keeps the game alive.
        game.Board((B, 8, 0), (G, 9, 0), (G, 8, 1), (B, 9, 1), (R, 7, 0), (R, 7, 1), (P, 6, 0));
        game.Run("tap 7.5 0.5", "wait 1");
        Assert.Equal(".......*BG", game.Row(0));
        Assert.False(game.Gm.IsGameOver);
        // Same layout without the power-up. Once the reds are removed, no tap can clear anything,
        // so the game must end.
        game.Board((B, 8, 0), (G, 9, 0), (G, 8, 1), (B, 9, 1), (R, 7, 0), (R, 7, 1));
        game.Run("tap 7.5 0.5", "wait 1");
        Assert.True(game.Gm.IsGameOver);
        Assert.Contains("GameOverPopup", game.Show());
    }

    [Fact]
    public void PowerUp_AtBoardCorners_ChangesOnlyNeighboursInside()
    {
        using var game = new Game();
        game.NewGame();
        // The yellows fill row 0 for columns 0 to 7, and columns 0 to 2 for rows 1 to 6. For i
        // from 8, (i-8)%3 gives the column and 1+(i-8)/3 gives the row; for example, i = 25 lands
        // at (2,6).
        game.Board(new[] { (G, 8, 0), (P, 9, 0), (R, 8, 1), (B, 9, 1), (B, 0, 9), (P, 0, 8), (R, 1, 9), (G, 1, 8), (B, 0, 7), (R, 1, 7), (G, 2, 7) }
            .Concat(Enumerable.Range(0, 26).Select(i => (Y, i < 8 ? i : (i - 8) % 3, i < 8 ? 0 : 1 + (i - 8) / 3))).ToArray());
        // The first tap hits the power-up in the bottom-right corner (9,0). The second hits the
        // one at (0,8) on the left edge.
        game.Run("tap 9.5 0.5", "wait 0.1", "tap 0.5 8.5", "wait 0.1");
        // Any single colour passes the check. The corner power-up, its two side neighbours and its
        // diagonal neighbour (8,1) must all end up matching.
        Assert.Matches("^([BGRYP])\\1$", game.Row(1).Substring(8));
        Assert.Equal(game.Row(1)[8], game.Row(0)[8]);
        Assert.Equal(game.Row(1)[8], game.Row(0)[9]);
        // The six cells in columns 0 and 1 of rows 7 to 9 must match: the power-up at (0,8) and
        // its five in-board neighbours. (2,7) lies outside that 3x3 area and keeps its green.
        Assert.Matches("^([BGRYP])\\1\\1\\1\\1\\1$", game.Row(9).Substring(0, 2) + game.Row(8).Substring(0, 2) + game.Row(7).Substring(0, 2));
        Assert.Equal('G', game.Row(7)[2]);
    }
}

/// <summary>LevelManager: Resources and file levels, save and clean, the saved state.</summary>
public class LevelManagerTests
{
    /// <summary>
    /// Looked up by object name each time, so every test reaches the LevelManager of its own Game.
    /// </summary>
    static LevelManager Levels => GameObject.Find("LevelManager").GetComponent<LevelManager>();

    [Fact]
    public void ResourcesLevel_Loads_AndAMissingLevelFails()
    {
        using var game = new Game();
        game.NewGame();
        Assert.True(Levels.LoadLevel(12));
        Assert.Equal(39900u, game.Gm.TargetScore);
        Assert.False(Levels.LoadLevel(99));
    }

    [Fact]
    public void FileLevel_SaveElementRoundTrip_ThenCleanDeletesIt()
    {
        using var game = new Game();
        game.NewGame();
        game.Gm.TargetScore = 555;
        // With _bAssetPath false, the save goes to the XML file checked below rather than to
        // Resources.
        Levels._bAssetPath = false;
        // Saves every object tagged "Object" as level 7, together with the current target score.
        Levels.SaveElement(7, GameObject.FindGameObjectsWithTag("Object"));
        string file = Path.Combine(game.Data, "Documents", "GameXmlDocuments", "XML", "Level7Data.xml");
        Assert.True(File.Exists(file));
        game.Gm.DestroyAllLevelObjects();
        game.Gm.TargetScore = 0;
        // The wait lets the destroyed objects actually leave the scene before the level is
        // reloaded.
        game.Run("wait 0.1");
        Assert.True(Levels.LoadLevel(7));
        Assert.Equal(555u, game.Gm.TargetScore);
        game.Run("wait 0.1");
        // The reloaded tiles must reproduce the saved bottom row.
        Assert.Equal("..BBBBGGYR", game.Row(0));
        Levels.CleanLevel(7);
        Assert.False(File.Exists(file));
        // Once CleanLevel has deleted the file, the same level number can no longer be loaded.
        Assert.False(Levels.LoadLevel(7));
    }

    [Fact]
    public void SavedState_WithNothingSaved_Fails()
    {
        using var game = new Game();
        // No NewGame call and nothing saved, so there is no state to restore.
        Assert.False(Levels.LoadSavedLevelState());
    }
}

/// <summary>DataHandler's defaults before anything is saved, and unreadable values.</summary>
public class DataHandlerTests
{
    [Fact]
    public void Defaults_WhenNothingOrGarbageIsStored()
    {
        string saved = Application.persistentDataPath;
        // Points storage at a fresh, uniquely named temp folder so every getter starts with
        // nothing stored. The finally block deletes that folder and restores the old path.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "blocks-prefs-" + System.Guid.NewGuid());
        try
        {
            Assert.False(DataHandler.GetGamePlayedOnceStatus());
            Assert.True(DataHandler.GetSoundStatus());
            Assert.False(DataHandler.GetIsAdsRemoved());
            Assert.False(DataHandler.GetIsGameOver());
            Assert.False(DataHandler.GetStateSavedStatus());
            Assert.Equal(0, DataHandler.GetLevelCompleted());
            Assert.Equal(0u, DataHandler.GetLevelAchievedScore(3));
            // An unreadable value falls back to the default, which is sound on.
            PlayerPrefs.SetString("SoundStatus", "garbage");
            Assert.True(DataHandler.GetSoundStatus());
            DataHandler.SetSoundStatus(false);
            Assert.False(DataHandler.GetSoundStatus());
        }
        finally
        {
            Directory.Delete(Application.persistentDataPath, true);
            Application.persistentDataPath = saved;
        }
    }
}

/// <summary>The animation scripts on the effect, popup and score prefabs.</summary>
public class AnimationTests
{
    [Fact]
    public void PopAnimation_ScalesThenFadesAway_AndHoldsWhilePlayIsInactive()
    {
        using var game = new Game();
        game.NewGame();
        var popup = (GameObject)Object.Instantiate(game.Gm._oLevelCompleteUp, Vector3.zero, Quaternion.identity);
        // While play is inactive the popup holds its starting scale of 0.5. After play resumes it
        // reaches full scale within 0.6 s, fades, and is destroyed by the last wait.
        game.Gm.IsGamePlayActive = false;
        game.Run("wait 1");
        Assert.Equal(0.5f, popup.transform.localScale.x);
        game.Gm.IsGamePlayActive = true;
        game.Run("wait 0.6");
        Assert.Equal(1f, popup.transform.localScale.x);
        game.Run("wait 1");
        Assert.InRange(popup.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.8f);
        game.Run("wait 1.2");
        // A destroyed UnityEngine.Object converts to false, which is how these asserts check that
        // an object is gone.
        Assert.False(popup);
    }

    [Fact]
    public void PraiseAndScore_RiseFadeAndGo_EffectsGoAfterTheirDelay()
    {
        using var game = new Game();
        game.NewGame();
        var praise = (GameObject)Object.Instantiate(game.Gm._oarrPopup[0], new Vector3(5, 5, 0), Quaternion.identity);
        // Creates a "Score(Clone)" object at y = 3 whose text shows the 80 points.
        game.Gm.InstantiateScore(80, new Vector2(3, 3));
        var score = GameObject.Find("Score(Clone)");
        var effect = (GameObject)Object.Instantiate(game.Gm._oEffectBlue, Vector3.zero, Quaternion.identity);
        // At 0.45 s the praise (from y = 5) and the score (from y = 3) have each risen between 0.4
        // and 0.5, and the praise is about half faded. The effect is still alive but is gone 0.1 s
        // later.
        game.Run("wait 0.45");
        Assert.True(effect);
        Assert.Equal("80", score.GetComponent<TextMesh>().text);
        Assert.InRange(praise.transform.position.y, 5.4f, 5.5f);
        Assert.InRange(score.transform.position.y, 3.4f, 3.5f);
        Assert.InRange(praise.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.6f);
        game.Run("wait 0.1");
        Assert.False(effect);
        game.Run("wait 0.5");
        Assert.False(praise);
        Assert.False(score);
    }
}

/// <summary>The screen framework: settling, input, exit and close.</summary>
public class ScreenFrameworkTests
{
    /// <summary>
    /// Counts finished entry animations and records the name of each tapped item, so the test can
    /// see what the screen reported.
    /// </summary>
    class RecordingScreen : GUIItemsManager
    {
        public int Entries;
        public readonly List<string> Taps = new List<string>();
        void Start() { Init(); }
        public override void OnEntryAnimationCompleted() { Entries++; }
        public override void OnSelectedEvent(GUIItem item) { Taps.Add(item.name); }
    }

    /// <summary>
    /// Builds a screen with one 40x40 tappable item centred in the viewport. Its exit animation
    /// waits 0.2 s and then runs for 0.3 s, so it ends 0.5 s after exit starts.
    /// </summary>
    static GameObject ScreenPrefab(string name)
    {
        var screen = new GameObject(name);
        screen.AddComponent<RecordingScreen>();
        var item = new GameObject("Item");
        item.transform.parent = screen.transform;
        item.transform.position = new Vector3(0.5f, 0.5f, 0);
        item.AddComponent<GUITexture>().pixelInset = new Rect(-20, -20, 40, 40);
        item.AddComponent<GUIItem>();
        var exit = item.AddComponent<MenuItemExitAnim>();
        exit._InitialStartDelay = 0.2f;
        exit._Duration = 0.3f;
        return Engine.Prefab(screen);
    }

    [Fact]
    public void Screen_SettlesOnce_TakesTapsOnlyWithInput_ExitsAfterAnimation_CloseRemovesManager()
    {
        using var game = new Game();
        var managerObject = new GameObject("TestScreens");
        var manager = managerObject.AddComponent<ScreenManager>();
        manager._Screens = new[] { ScreenPrefab("A"), ScreenPrefab("B") };
        manager.defaultScreen = "A";
        game.Run("wait 0.5");
        var a = managerObject.transform.Find("A").GetComponent<RecordingScreen>();
        Assert.Equal(eGUI_ITEMS_MANAGER_STATE.Settled, a.meState);
        Assert.Equal(1, a.Entries);

        // Of three clicks on the item, the middle one comes while input is disabled. Only two taps
        // are recorded.
        game.Run("click 240 320");
        manager.DisableInput();
        game.Run("click 240 320");
        manager.EnableInput();
        game.Run("click 240 320");
        Assert.Equal(new[] { "Item", "Item" }, a.Taps);

        manager.LoadScreen("B");
        // At 0.4 s screen A is still exiting and its item has moved left. By 0.6 s, past the 0.5 s
        // exit, A is destroyed and B has been created.
        game.Run("wait 0.4");
        Assert.True(a);
        Assert.Equal(eGUI_ITEMS_MANAGER_STATE.Exiting, a.meState);
        Assert.True(a.transform.Find("Item").position.x < 0.5f);
        game.Run("wait 0.2");
        Assert.False(a);
        var b = managerObject.transform.Find("B").GetComponent<RecordingScreen>();
        game.Run("wait 0.1");
        Assert.Equal(1, b.Entries);

        // Closing removes the current screen and then the manager's own object.
        manager.closeScreenManager();
        game.Run("wait 0.6");
        Assert.False(b);
        Assert.False(managerObject);
    }
}
