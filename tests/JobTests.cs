/*
 * Drives the game end to end through Game, which starts the player in a fresh data folder. Each
 * test launches, sends commands such as press, tap, key, wait, click and type, then checks the
 * screen print from Show and Row, the console lines from Printed, and saved values read back
 * through DataHandler. A tap names a board point: column c and row r have their centre at c + 0.5,
 * r + 0.5, as Game.Board places blocks. Printed empties its buffer, so a test calls it just before
 * a step to read only that step's output.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the design, each driven through the player's commands.</summary>
public class JobTests
{
    [Fact]
    public void Launch_ShowsSplashThenMenu_WritesDefaults_PlaysMusic()
    {
        // toMenu: false stops before the 2.1-second wait, so the splash and the not-yet-played
        // flag are checked before the menu writes its defaults.
        using var game = new Game(toMenu: false);
        Assert.Contains("texture \"Splash\"", game.Show());
        Assert.False(DataHandler.GetGamePlayedOnceStatus());
        game.Run("wait 2.1");
        Assert.Contains("NewGameButton", game.Show());
        Assert.True(DataHandler.GetGamePlayedOnceStatus());
        Assert.True(DataHandler.GetSoundStatus());
        Assert.Contains("music plays: MenuMusic", game.Printed());
    }

    [Fact]
    public void MainMenu_ShowsBestSoundContinueBanner_AndFullScreenAdFromSecondLaunch()
    {
        using var game = new Game();
        string menu = game.Show();
        Assert.Contains("HighScoreText=0", menu);
        Assert.Contains("SoundOn[SoundOnImage]", menu);
        Assert.Contains("ContinueButton[ContinueDisabled]", menu);
        Assert.Contains("RemoveAdsButton", menu);
        string printed = game.Printed();
        Assert.Contains("banner shown at bottom", printed);
        Assert.DoesNotContain("full-screen ad", printed);

        // Values written through DataHandler survive Launch, which keeps the data folder, so the
        // relaunch shows best 450 and, with ads removed, neither the Remove Ads button nor a
        // full-screen ad.
        DataHandler.SetLevelBestScore(450);
        DataHandler.SetIsAdsRemoved(true);
        game.Launch();
        menu = game.Show();
        Assert.Contains("HighScoreText=450", menu);
        Assert.DoesNotContain("RemoveAdsButton", menu);
        Assert.DoesNotContain("full-screen ad", game.Printed());
        DataHandler.SetIsAdsRemoved(false);
        // With ads allowed again, this third launch (the constructor made the first) shows exactly
        // one full-screen ad.
        game.Launch();
        Assert.Equal(1, Game.Count(game.Printed(), "full-screen ad shown"));
        game.NewGame();
        game.Run("press PauseButton", "wait 0.5", "press HomeButton", "wait 1");
        // Printed is emptied after coming home, so the last check covers only the extra second on
        // the menu.
        game.Printed();
        game.Run("wait 1");
        Assert.DoesNotContain("full-screen ad shown", game.Printed());
    }

    [Fact]
    public void NewGame_ShowsHudAndLevel1_HintOncePerRun()
    {
        using var game = new Game();
        game.NewGame();
        string screen = game.Show();
        Assert.Contains("LevelText=1, BestText=0, ScoreText=0, TargetText=100", screen);
        Assert.Contains("HintText=", screen);
        // Level 1 holds B in columns 2 to 5, then G, G, Y, R on row 0, and a lone Y above column 2
        // on row 1; later tests tap these by their centres.
        Assert.Equal("..BBBBGGYR", game.Row(0));
        Assert.Equal("..Y.......", game.Row(1));
        // The hint lasts under 2.6 s, and only Launch resets its timing, so a second game in the
        // same run must not show it again.
        game.Run("wait 2.6");
        Assert.DoesNotContain("HintText", game.Show());
        game.Run("press PauseButton", "wait 0.5", "press HomeButton", "wait 1", "press NewGameButton", "wait 1");
        Assert.DoesNotContain("HintText", game.Show());
    }

    [Fact]
    public void TapGroup_ClearsScoresFallsAndShiftsRight_LoneBlockDoesNothing()
    {
        using var game = new Game();
        game.NewGame();
        game.Printed();
        // 2.5 0.5 is the centre of column 2, row 0, inside the four-B group, which the test
        // expects to score 80 and praise four blocks.
        game.Run("tap 2.5 0.5");
        string screen = game.Show();
        Assert.Contains("popups: Praise4", screen);
        Assert.Contains("scores: 80", screen);
        Assert.True(GameObject.Find("EffectBlue(Clone)"));
        Assert.Contains("ScoreText=80", screen);
        string printed = game.Printed();
        Assert.Contains("sound: DestroyLow", printed);
        // The Y from row 1 drops into column 2, then the filled columns slide right over the empty
        // columns 3 to 5, which puts that Y in column 5: .....YGGYR.
        game.Run("wait 1");
        Assert.Equal(".....YGGYR", game.Row(0));
        Assert.Equal("..........", game.Row(1));
        // Column 9 holds a lone R, so tapping it must change neither the row nor the score.
        game.Run("tap 9.5 0.5", "wait 1");
        Assert.Equal(".....YGGYR", game.Row(0));
        Assert.Contains("ScoreText=80", game.Show());
    }

    [Fact]
    public void PowerUp_TurnsItselfAndNeighboursIntoOneColour()
    {
        using var game = new Game();
        game.NewGame();
        // A 3 by 3 square in columns 6 to 8 with type 5 at its centre, plus a type 1 block at
        // column 9 just outside it.
        game.Board((0, 6, 0), (1, 7, 0), (2, 8, 0), (3, 6, 1), (5, 7, 1), (4, 8, 1), (0, 6, 2), (1, 7, 2), (2, 8, 2), (1, 9, 0));
        game.Printed();
        game.Run("tap 7.5 1.5", "wait 0.5");
        Assert.Contains("sound: PowerUp", game.Printed());
        // Rows 2, 1 and 0 give the square's nine letters, which must all be the same colour.
        string square = game.Row(2).Substring(6, 3) + game.Row(1).Substring(6, 3) + game.Row(0).Substring(6, 3);
        Assert.Matches("^([BGRYP])\\1{8}$", square);
        // The block at column 9 keeps its G, so only the eight neighbours change.
        Assert.Equal('G', game.Row(0)[9]);
        Assert.False(game.Gm.IsGameOver);
        // A type 5 block left alone on the board leaves no move once tapped, so the game must end.
        game.Board((5, 9, 0));
        game.Run("tap 9.5 0.5", "wait 1");
        Assert.True(game.Gm.IsGameOver);
    }

    [Fact]
    public void TargetReached_ShowsLevelClearedPopupOnce()
    {
        using var game = new Game();
        game.NewGame();
        // 80 points stays below the target of 100; the GG at columns 6 and 7 adds 20 and reaches
        // exactly 100, which opens the popup.
        game.Run("tap 2.5 0.5", "wait 1");
        Assert.DoesNotContain("LevelClearedPopup", game.Show());
        game.Run("tap 6.5 0.5");
        Assert.Contains("LevelClearedPopup", game.Show());
        // Scoring again past the target must not stack a second popup.
        game.Run("wait 1", "tap 7.5 0.5");
        Assert.Equal(1, Game.Count(game.Show(), "LevelClearedPopup"));
    }

    [Fact]
    public void NoMoveLeft_TargetMet_BreaksSavesPostsAndGoesOnWithScore()
    {
        using var game = new Game();
        game.NewGame();
        // These two groups make 100; the tap on the YY pair at columns 7 and 8 then makes 120 and
        // leaves a lone R, so no move is left.
        game.Run("tap 2.5 0.5", "wait 1", "tap 6.5 0.5", "wait 1");
        game.Printed();
        game.Run("tap 7.5 0.5", "wait 1");
        string printed = game.Printed();
        Assert.Contains("sound: FinalBreaking", printed);
        Assert.Equal(3, Game.Count(printed, "sound: Cracker"));
        Assert.Contains("[phone] score 120 posted", printed);
        // With the target met, 120 is stored as level 1's score and as the best, level 1 counts as
        // completed, and level 2 starts with the score carried over.
        Assert.Equal(120u, DataHandler.GetLevelAchievedScore(1));
        Assert.Equal(120, DataHandler.GetLevelBestScore());
        Assert.Equal(1, DataHandler.GetLevelCompleted());
        game.Run("wait 1");
        Assert.Contains("LevelText=2, BestText=120, ScoreText=120", game.Show());
    }

    [Fact]
    public void NoMoveLeft_BelowTarget_WipesProgressThenGameOver()
    {
        using var game = new Game();
        // Earlier progress is seeded so that the test can see it wiped.
        DataHandler.SetLevelCompleted(3);
        DataHandler.SetLevelAchievedScore(2, 300);
        game.NewGame();
        game.Board((0, 8, 0), (0, 9, 0), (1, 9, 1));
        // Clearing the two type 0 blocks scores only 20, and the type 1 block falls alone to row
        // 0, leaving no move.
        game.Run("tap 8.5 0.5", "wait 0.5");
        Assert.Contains("GameOverPopup", game.Show());
        // The popup opens at once, but its HomeButton appears only a second later.
        Assert.DoesNotContain("HomeButton", game.Show());
        Assert.True(DataHandler.GetIsGameOver());
        Assert.Equal(0, DataHandler.GetLevelCompleted());
        Assert.Equal(0u, DataHandler.GetLevelAchievedScore(2));
        Assert.False(DataHandler.GetStateSavedStatus());
        game.Run("wait 1");
        Assert.Contains("HomeButton", game.Show());
        Assert.Contains("sound: GameOver", game.Printed());
    }

    [Fact]
    public void GameOverScreen_ShowsTextsAndAd_HomeAndBackKeyGoToMenu()
    {
        using var game = new Game();
        // The same Game runs both passes, so the second starts a new game from the menu the first
        // returned to, and leaves by the back key instead of the button.
        foreach (string home in new[] { "press HomeButton", "key Escape" })
        {
            game.NewGame();
            game.Board((0, 8, 0), (0, 9, 0));
            game.Run("tap 8.5 0.5", "wait 1.5");
            string screen = game.Show();
            Assert.Contains("LevelText=1, BestText=0, ScoreText=20, TargetText=100", screen);
            Assert.Contains("full-screen ad shown", game.Printed());
            game.Run(home, "wait 1");
            Assert.Contains("NewGameButton", game.Show());
            Assert.DoesNotContain("board:", game.Show());
        }
    }

    [Fact]
    public void GameOverRetry_StartsLevel1_AndPauseStillWorks()
    {
        using var game = new Game();
        game.NewGame();
        game.Board((0, 8, 0), (0, 9, 0));
        // Retry after a game over restores level 1's layout and a score of 0, though the failed
        // run had scored 20.
        game.Run("tap 8.5 0.5", "wait 1.5", "press RetryButton", "wait 0.5");
        Assert.Equal("..BBBBGGYR", game.Row(0));
        Assert.Contains("LevelText=1, BestText=0, ScoreText=0", game.Show());
        game.Run("press PauseButton", "wait 0.5");
        Assert.Contains("PlayButton", game.Show());
        // Each Escape toggles pause, so two presses end paused again with PlayButton shown.
        game.Run("key Escape", "wait 0.5", "key Escape", "wait 0.5");
        Assert.Contains("PlayButton", game.Show());
    }

    [Fact]
    public void Pause_ResumeRetryAndHomeSavesBoard()
    {
        using var game = new Game();
        game.NewGame();
        game.Run("tap 2.5 0.5", "wait 1");
        game.Printed();
        // After 1.5 s of pause the HUD shows the score of 80, a full-screen ad has shown, and
        // gameplay has stopped.
        game.Run("press PauseButton", "wait 1.5");
        Assert.Contains("LevelText=1, BestText=0, ScoreText=80, TargetText=100", game.Show());
        Assert.Contains("full-screen ad shown", game.Printed());
        Assert.False(game.Gm.IsGamePlayActive);
        game.Run("press PlayButton", "wait 0.5");
        Assert.DoesNotContain("PlayButton", game.Show());
        // Escape pauses as PauseButton does, and the next Escape resumes, so the tap on the GG
        // pair that follows goes through.
        game.Run("key Escape", "wait 0.5");
        Assert.Contains("PlayButton", game.Show());
        game.Run("key Escape", "wait 0.5", "tap 6.5 0.5", "wait 1");
        Assert.Equal(".......YYR", game.Row(0));
        game.Run("press PauseButton", "wait 0.5", "press RetryButton", "wait 0.5");
        Assert.Equal("..BBBBGGYR", game.Row(0));
        Assert.Contains("ScoreText=0", game.Show());
        // Going home from a pause saves the board, which enables Continue on the menu and removes
        // the board.
        game.Run("tap 2.5 0.5", "wait 1", "press PauseButton", "wait 0.5", "press HomeButton", "wait 1");
        Assert.True(DataHandler.GetStateSavedStatus());
        Assert.Contains("ContinueButton[ContinueButton]", game.Show());
        Assert.DoesNotContain("board:", game.Show());
    }

    [Fact]
    public void Continue_BringsBackSavedBoardLevelTargetAndScore()
    {
        using var game = new Game();
        game.NewGame();
        game.Run("tap 2.5 0.5", "wait 1", "press PauseButton", "wait 0.5", "press HomeButton", "wait 1");
        // Launch resets the statics but keeps the saved file, so Continue has to rebuild the
        // board, level, target and score from disk; the later tap shows play goes on.
        game.Launch();
        game.Run("press ContinueButton", "wait 1");
        Assert.Contains("LevelText=1, BestText=0, ScoreText=80, TargetText=100", game.Show());
        Assert.Equal(".....YGGYR", game.Row(0));
        game.Run("tap 6.5 0.5", "wait 1");
        Assert.Equal(".......YYR", game.Row(0));
    }

    [Fact]
    public void SoundToggle_SavesPausesResumesAndSilences()
    {
        using var game = new Game();
        game.Printed();
        // SoundOn is the button shown while sound is on; pressing it turns sound off and saves
        // that, so after the relaunch no music plays.
        game.Run("press SoundOn", "wait 0.1");
        Assert.Contains("SoundOff[SoundOffImage]", game.Show());
        Assert.False(DataHandler.GetSoundStatus());
        Assert.Contains("music paused", game.Printed());
        game.Launch();
        Assert.DoesNotContain("music plays", game.Printed());
        Assert.Contains("SoundOff[SoundOffImage]", game.Show());
        game.NewGame();
        game.Run("tap 2.5 0.5", "wait 1");
        // With sound off, no [audio] line is printed during play.
        Assert.DoesNotContain("[audio]", game.Printed());
        game.Run("press PauseButton", "wait 0.5", "press HomeButton", "wait 1", "press SoundOff", "wait 0.1");
        Assert.True(DataHandler.GetSoundStatus());
        Assert.Contains("music plays", game.Printed());
    }

    [Fact]
    public void Leaderboard_RemoveAdsUnpaidThenPaid_BackKeyQuits()
    {
        using var game = new Game();
        game.Printed();
        game.Run("press LeaderBoardButton", "press RemoveAdsButton", "wait 0.1");
        string printed = game.Printed();
        Assert.Contains("[phone] leaderboard shown", printed);
        Assert.Contains("purchase 1 not paid", printed);
        Assert.Contains("RemoveAdsButton", game.Show());
        Assert.False(DataHandler.GetIsAdsRemoved());

        // The camera height is read before the purchase, because removing ads lifts it by 0.9,
        // checked to three decimals.
        float cameraY = Camera.main.transform.position.y;
        // Launch has reset PurchasePays to false, so only this second press pays.
        PhonePlatform.PurchasePays = true;
        game.Run("press RemoveAdsButton", "wait 0.1");
        Assert.True(DataHandler.GetIsAdsRemoved());
        Assert.DoesNotContain("RemoveAdsButton", game.Show());
        Assert.Equal(cameraY + 0.9f, Camera.main.transform.position.y, 3);
        game.Printed();
        game.NewGame();
        game.Run("press PauseButton", "wait 2");
        Assert.DoesNotContain("banner", game.Printed());
        Assert.DoesNotContain("full-screen", game.Printed());
        game.Launch();
        Assert.DoesNotContain("full-screen", game.Printed());
        // On the menu the back key asks the phone to quit, and the player records that quit.
        game.Run("key Escape");
        Assert.Contains("[phone] quit", game.Printed());
        Assert.True(game.Player.Quit);
    }

    [Fact]
    public void LevelsPast25_RandomLayoutAndGrowingTarget_RatingEveryFifthLoad()
    {
        using var game = new Game();
        game.NewGame();
        game.Printed();
        // Loading level 27 directly gives a random row and a target of 87000.
        game.Gm.LoadLevel(27);
        game.Run("wait 0.1");
        Assert.Equal(27, game.Gm.CurrentLevel);
        Assert.Equal(87000u, game.Gm.TargetScore);
        Assert.Matches("[BGRYP*]", game.Row(0));
        // Launch resets the rating counter; counting NewGame's load of level 1 and the load of 27,
        // the loads of 28 to 30 reach the fifth, which asks for a rating; loads 2 to 5 ask
        // nothing, and level 6 asks again.
        for (byte level = 28; level < 31; level++) game.Gm.LoadLevel(level);
        Assert.Contains("rating asked", game.Printed());
        for (byte level = 2; level < 6; level++) game.Gm.LoadLevel(level);
        Assert.DoesNotContain("rating asked", game.Printed());
        game.Gm.LoadLevel(6);
        Assert.Contains("rating asked", game.Printed());
    }
}

/// <summary>Jobs 9 and 15: the last level and the level editor.</summary>
public class EndAndEditorTests
{
    /// <summary>
    /// Takes level 1 to 120 points with no move left, as NoMoveLeft_TargetMet does, then waits 3 s
    /// for the end-of-level steps.
    /// </summary>
    static void ClearLevel1(Game game) => game.Run("tap 2.5 0.5", "wait 1", "tap 6.5 0.5", "wait 1", "tap 7.5 0.5", "wait 3");

    [Fact]
    public void LastLevelCleared_OpensGameComplete_RetryReplaysLevel_HomeGoesToMenu()
    {
        using var game = new Game();
        game.NewGame();
        // A level count of 1 makes level 1 the last, so clearing it opens the completion screen
        // and the game stays on level 1.
        game.Gm._iNumberOfLevels = 1;
        ClearLevel1(game);
        Assert.Contains("RetryButton", game.Show());
        Assert.Equal(1, game.Gm.CurrentLevel);
        game.Run("press RetryButton", "wait 0.5");
        Assert.Equal("..BBBBGGYR", game.Row(0));
        Assert.DoesNotContain("RetryButton", game.Show());
        ClearLevel1(game);
        game.Run("press HomeButton", "wait 1");
        Assert.Contains("NewGameButton", game.Show());
        Assert.DoesNotContain("board:", game.Show());
    }

    [Fact]
    public void LevelEditor_PlaceRemoveSaveLoadCleanAndPlayMode()
    {
        using var game = new Game(editor: true);
        Assert.Contains("palette: Blue, Green", game.Show());
        Assert.Equal("..BBBBGGYR", game.Row(0));
        // The tap at column 1, y 10.6 picks Green from the palette, and the next three taps place
        // G in columns 0 to 2 of row 5.
        game.Run("tap 1.5 10.6", "tap 0.5 5.5", "tap 1.5 5.5", "tap 2.5 5.5", "wait 0.1");
        Assert.Contains("Green*", game.Show());
        Assert.Equal("GGG.......", game.Row(5));
        // Tapping a placed block removes it.
        game.Run("tap 2.5 5.5", "wait 0.1");
        Assert.Equal("GG........", game.Row(5));

        game.Run("press PlayMode", "wait 0.1");
        Assert.DoesNotContain("palette", game.Show());
        Assert.Contains("button \"EditMode\"", game.Show());
        // In play mode the tap clears the GG pair as a group instead of editing it.
        game.Run("tap 0.5 5.5", "wait 1");
        Assert.Equal("..........", game.Row(5));
        game.Run("press EditMode", "wait 0.1");
        Assert.Contains("palette: Blue, Green*", game.Show());

        // Clicks at x 160 and 255 focus the two text fields; the saved XML shows that the first
        // took the level number 20 and the second the target 40.
        game.Run("tap 9.5 5.5", "click 160 620", "type 20", "click 255 620", "type 40", "press Save", "wait 0.1");
        string file = Path.Combine(game.Data, "Assets", "Resources", "XML", "Level20Data.xml");
        Assert.Contains("levelNumber=\"20\" targetScore=\"40\"", File.ReadAllText(file));
        // Loading level 2 must change row 5, so the later load of 20 shows that the G and the
        // target came back from the saved file.
        game.Run("click 160 620", "type 2", "press Load", "wait 0.1");
        Assert.NotEqual(".........G", game.Row(5));
        game.Run("click 160 620", "type 20", "press Load", "wait 0.1");
        Assert.Equal(".........G", game.Row(5));
        Assert.Equal(40u, game.Gm.TargetScore);

        // Clean deletes the saved level file and empties the board.
        game.Run("press Clean", "wait 0.1");
        Assert.False(File.Exists(file));
        Assert.Equal("..........", game.Row(0));
    }
}
