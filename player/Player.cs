/*
 * Sets the data and persistent folders, copies the shipped Resources files into the data folder,
 * registers builders for the "Splash" and "Scene" scenes with Engine and brings up the splash.
 * BuildScene assembles the play scene from objects and prefabs wired into GameManager, TileManager
 * and two ScreenManagers, placing screen items as fractions of the screen. Command turns each
 * typed line into a tap, click, key, typed text or timed run on Engine. Show reads the active
 * objects back as text: the board, the listed items and the recorded OnGUI controls. The
 * application paths must be set before any scene is built, because Resources and PlayerPrefs read
 * from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: builds the "Splash" scene and the "Scene" that it loads, as the
/// inspector would set them up, runs frames at 1/60 s, feeds typed commands as input and prints
/// the screen. Art and sounds are blank placeholders.
/// </summary>
public class Player
{
    /// <summary>
    /// The order matters in three places: index i becomes the ObjectType of block i, palette item i
    /// sits at x = i + 0.5, and Show maps the type back through "BGRYP*". All three must keep the
    /// same six-entry order.
    /// </summary>
    static readonly string[] Colours = { "Blue", "Green", "Red", "Yellow", "Purple", "PowerUp" };
    /// <summary>
    /// Read by BuildScene each time "Scene" is built, so every rebuilt scene starts in the same
    /// mode.
    /// </summary>
    readonly bool mbEditor;

    /// <summary>
    /// Set by the "quit" command or by Application.Quit, and Program's read loop stops on it.
    /// </summary>
    public bool Quit => Engine.QuitRequested;

    /// <summary>Installs the shipped Resources into the run-time data folder, as a build would,
    /// keeping levels saved there since, and starts the splash.</summary>
    public Player(string shippedAssets, string dataFolder, bool editor)
    {
        mbEditor = editor;
        // Both paths are set before the copy and before any scene loads, because Resources.Load
        // reads under dataPath/Resources and PlayerPrefs under persistentDataPath.
        Application.persistentDataPath = Path.Combine(dataFolder, "Persistent");
        Application.dataPath = Path.Combine(dataFolder, "Assets");
        foreach (string file in Directory.GetFiles(Path.Combine(shippedAssets, "Resources"), "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(Application.dataPath, "Resources", Path.GetRelativePath(Path.Combine(shippedAssets, "Resources"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // A file is copied only when the target is missing or older than the shipped file, so
            // a level saved into the data folder after the shipped copy is kept. A newer shipped
            // file overwrites it.
            if (!File.Exists(target) || File.GetLastWriteTimeUtc(target) < File.GetLastWriteTimeUtc(file)) File.Copy(file, target, true);
        }
        // The flag is static on Engine, so it is cleared here in case an earlier run set it.
        Engine.QuitRequested = false;
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("Scene", BuildScene);
        Engine.LoadScene("Splash");
        // Runs one frame so the splash scene is in place before the first command is read.
        Engine.Frame();
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Makes an asset that carries only a name. Show prints texture names, so these names are what
    /// appear in the "buttons" list.
    /// </summary>
    static T Named<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static void BuildSplash()
    {
        var starter = Make("StartingObject").AddComponent<StartingObject>();
        starter._tSplash = Named<Texture2D>("Splash");
        // The splash texture is shown for a 2 second delay.
        starter._fDelay = 2f;
    }

    /// <summary>
    /// An instance method, unlike BuildSplash, because it reads mbEditor. Each load of "Scene"
    /// rebuilds every object below from scratch.
    /// </summary>
    void BuildScene()
    {
        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(5, 6, -10);
        var background = Make("BackGround");
        background.AddComponent<SpriteRenderer>();
        // The same x and y as the camera, at z 1, so it sits behind the blocks at z 0.
        background.transform.position = new Vector3(5, 6, 1);
        var gamePlayBG = Make("GamePlayBG");
        gamePlayBG.AddComponent<SpriteRenderer>();

        var playAudio = Make("PlayAudio").AddComponent<PlayAudio>();
        playAudio._aClick = Clip("Click");
        playAudio._aGameOver = Clip("GameOver");
        playAudio._aLevelCleared = Clip("LevelCleared");
        playAudio._aLevelClearedCracker = Clip("Cracker");
        playAudio._aObjectDestroyLow = Clip("DestroyLow");
        playAudio._aObjectDestroyMedium = Clip("DestroyMedium");
        playAudio._aObjectDestroyHigh = Clip("DestroyHigh");
        playAudio._aPowerUp = Clip("PowerUp");
        playAudio._aObjectSelection = Clip("Selection");
        playAudio._aFinalBreaking = Clip("FinalBreaking");

        Make("ExternalInterfaceHandler").AddComponent<ExternalInterfaceHandler>();

        // Started before GameManager, which uses both in its own Start.
        var tiles = Make("TileManager").AddComponent<TileManager>();
        tiles._oTileObject = Sprite("Tile");
        tiles._oGamePlayBG = gamePlayBG;
        tiles._iNumberOfRow = 10;
        // Show draws a fixed 10 by 10 board, so changing the row or column count here needs Show
        // changed too.
        tiles._iNumberOfColoumn = 10;
        tiles._iObjectVerticalSpeed = 10;
        tiles._iObjectHorizontalSpeed = 10;
        tiles._eType = TileManager.MotionType.MoveTowards;
        tiles._scrPlayAudio = playAudio;
        Make("LevelManager").AddComponent<LevelManager>()._bAssetPath = true;

        var managerObject = Make("GameManager");
        managerObject.AddComponent<AudioSource>().clip = Clip("MenuMusic");
        var gm = managerObject.AddComponent<GameManager>();
        gm._bIsLevelEditor = mbEditor;
        gm._iNumberOfLevels = 30;
        gm._fFullScreenAdsDelay = 1f;
        gm._fObjectDestroyDelayOnLevelCOmplete = 0.1f;
        gm._scrPlayAudio = playAudio;
        gm._oBackGround = background;
        // Block(c, i) gives each colour its index as its type, so "Red", at index 2, becomes
        // ObjectType 2.
        gm._oObjects = Colours.Select((c, i) => Block(c, i)).ToArray();
        gm._oTempObjects = Colours.Select((c, i) =>
        {
            var palette = Make(c, null, "TempObject");
            // Palette items sit in a row above the board: Blue at (0.5, 10.6) through PowerUp at
            // (5.5, 10.6). The box collider lets the 2D ray test find them.
            palette.transform.position = new Vector3(i + 0.5f, 10.6f, 0);
            palette.AddComponent<BoxCollider2D>();
            // Show marks a palette entry with * when this child is active, and it looks the child
            // up by the exact name "Highlight".
            Make("Highlight", palette.transform).SetActive(false);
            return palette;
        }).ToArray();
        gm._oEffectBlue = Effect("EffectBlue"); gm._oEffectGreen = Effect("EffectGreen"); gm._oEffectRed = Effect("EffectRed");
        gm._oEffectYellow = Effect("EffectYellow"); gm._oEffectPurple = Effect("EffectPurple");
        gm._oDestroyBlue = Effect("BreakBlue"); gm._oDestroyGreen = Effect("BreakGreen"); gm._oDestroyRed = Effect("BreakRed");
        gm._oDestroyYellow = Effect("BreakYellow"); gm._oDestroyPurple = Effect("BreakPurple"); gm._oDestroyPowerUp = Effect("BreakPowerUp");
        gm._oEffectCracker = Effect("Cracker");
        gm._oGameOverPopUp = Popup("GameOverPopup");
        gm._oLevelCompleteUp = Popup("LevelClearedPopup");
        var score = Make("Score");
        score.AddComponent<TextMesh>();
        var scoreAnim = score.AddComponent<ScoreAnimation>();
        scoreAnim._fDy = 1; scoreAnim._fMoveSpeed = 1; scoreAnim._fFadeOutSpeed = 1;
        gm._oScore = Engine.Prefab(score);
        // Range(4, 16) yields sixteen numbers starting at 4, giving the prefabs Praise4 through
        // Praise19.
        gm._oarrPopup = Enumerable.Range(4, 16).Select(n =>
        {
            var praise = Sprite("Praise" + n);
            var anim = praise.AddComponent<PraisePopupAnimation>();
            anim._fDy = 1; anim._fMoveSpeed = 1; anim._fFadeOutSpeed = 1;
            return praise;
        }).ToArray();

        var screens = Make("ScreenManager");
        // ScreenManager finds screens by prefab name. No defaultScreen is set here, so its Start
        // matches no prefab and shows nothing until LoadScreen is called with a name.
        screens.AddComponent<ScreenManager>()._Screens = new[] { MainMenuScreen(), GamePausedScreen(), ResultScreen<GameOverScreen>("GameOverScreen"), ResultScreen<GameCompleteScreen>("GameCompleteScreen") };
        gm._oScreenManager = Engine.Prefab(screens);
        var playScreens = Make("GamePlayScreenManager");
        var playManager = playScreens.AddComponent<ScreenManager>();
        // This manager's Start loads GamePlayScreen straight away, because that name is its
        // default.
        playManager.defaultScreen = "GamePlayScreen";
        playManager._Screens = new[] { GamePlayScreen() };
        gm._oGamePlayScreenManager = Engine.Prefab(playScreens);
    }

    static AudioClip Clip(string name) => Named<AudioClip>(name);

    /// <summary>
    /// Returns what Engine.Prefab gives back, and callers add further components to that object.
    /// </summary>
    static GameObject Sprite(string name, string tag = "Untagged")
    {
        var go = Make(name, null, tag);
        go.AddComponent<SpriteRenderer>();
        return Engine.Prefab(go);
    }

    static GameObject Block(string colour, int type)
    {
        var block = Sprite(colour, "Object");
        block.AddComponent<GamePlayObject>()._eType = (ObjectType)type;
        block.AddComponent<BoxCollider2D>();
        // A hidden child named "Highlight", as on the palette items.
        Make("Highlight", block.transform).SetActive(false);
        return block;
    }

    static GameObject Effect(string name)
    {
        var effect = Sprite(name);
        effect.AddComponent<Destroy>()._fDestroyDelay = 0.5f;
        return effect;
    }

    static GameObject Popup(string name)
    {
        var popup = Sprite(name, "Popup");
        var anim = popup.AddComponent<PopAnimation>();
        anim._fStartScale = 0.5f; anim._fEndScale = 1f; anim._fScaleSpeed = 1f; anim._fFadeOutSpeed = 0.5f;
        return popup;
    }

    static GameObject Text(Transform screen, string name, float x, float y, string text = "")
    {
        var go = Make(name, screen);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<GUIText>().text = text;
        return go;
    }

    /// <summary>
    /// The position is a fraction of the screen, and the inset centres a width by height pixel
    /// rectangle on it. For example, a 160 by 40 button at x 0.5 spans from 80 pixels left to 80
    /// pixels right of the screen's centre.
    /// </summary>
    static GameObject Image(Transform screen, string name, float x, float y, float width, float height)
    {
        var go = Make(name, screen);
        go.transform.position = new Vector3(x, y, 0);
        var image = go.AddComponent<GUITexture>();
        image.texture = Named<Texture2D>(name);
        image.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        return go;
    }

    static GameObject Button(Transform screen, string name, float x, float y, float exitDelay = -1)
    {
        var go = Image(screen, name, x, y, 160, 40);
        var button = go.AddComponent<GUIItemButton>();
        // The normal, hover and disabled states share the plain image, and GUIItemButton.Update
        // switches only between normal and selected. A held button therefore shows as
        // "<name>Pressed" in Show's button list.
        button._texNormalState = button._texHoverState = button._texDisabledState = (Texture2D)go.guiTexture.texture;
        button._texSelectedState = Named<Texture2D>(name + "Pressed");
        // -1 means no exit animation. 0 is a valid delay, which is why the check is >= 0:
        // ContinueButton passes 0.
        if (exitDelay >= 0) ExitAnim(go, exitDelay);
        return go;
    }

    static void ExitAnim(GameObject go, float delay)
    {
        // ScreenManager removes a screen once its longest ExitTime, the delay plus 0.5 s, has
        // passed. On the main menu that is 0.7 s, set by the items with a 0.2 s delay.
        var anim = go.AddComponent<MenuItemExitAnim>();
        anim._InitialStartDelay = delay;
        anim._Duration = 0.5f;
    }

    /// <summary>
    /// The constraint matters because ScreenManager fetches the screen through
    /// GetComponent&lt;GUIItemsManager&gt; after instantiating the prefab.
    /// </summary>
    static GameObject Screen<T>(string name) where T : GUIItemsManager, new()
    {
        var screen = Make(name);
        screen.AddComponent<T>();
        return Engine.Prefab(screen);
    }

    /// <summary>
    /// The same four names and x positions are used on the play, paused and result screens, at
    /// different heights.
    /// </summary>
    static void ScoreTexts(Transform screen, float y)
    {
        Text(screen, "LevelText", 0.1f, y);
        Text(screen, "BestText", 0.35f, y);
        Text(screen, "ScoreText", 0.6f, y);
        Text(screen, "TargetText", 0.8f, y);
    }

    static GameObject MainMenuScreen()
    {
        var screen = Screen<MainMenuScreen>("MainMenuScreen");
        Transform t = screen.transform;
        screen.GetComponent<MainMenuScreen>()._tContinueDisableButton = Named<Texture2D>("ContinueDisabled");
        // The 0 by 0 inset covers no pixels, and the image has no GUIItem, so it carries only its
        // texture and exit animation.
        ExitAnim(Image(t, "BackGroundImage", 0.5f, 0.5f, 0, 0), 0.2f);
        Text(t, "HighScoreText", 0.5f, 0.8f);
        Button(t, "ContinueButton", 0.5f, 0.65f, 0f);
        Button(t, "NewGameButton", 0.5f, 0.55f, 0.05f);
        Button(t, "LeaderBoardButton", 0.5f, 0.45f, 0.1f);
        Button(t, "RemoveAdsButton", 0.5f, 0.35f, 0.15f);
        var sound = Image(t, "SoundToggleButton", 0.5f, 0.25f, 160, 40);
        // Index 0 is the on image and index 1 the off image, as GUIToggleButton expects.
        sound.AddComponent<GUIToggleButton>()._TextureForState = new[] { Named<Texture2D>("SoundOnImage"), Named<Texture2D>("SoundOffImage") };
        ExitAnim(sound, 0.2f);
        return screen;
    }

    static GameObject GamePlayScreen()
    {
        var screen = Screen<GamePlayScreen>("GamePlayScreen");
        Transform t = screen.transform;
        ScoreTexts(t, 0.97f);
        // Hidden at the start. Show lists only enabled texts on active objects, so BlocksText
        // stays out of the output until it is activated.
        Text(t, "BlocksText", 0.5f, 0.91f).SetActive(false);
        screen.GetComponent<GamePlayScreen>()._goHintDisplay = Text(t, "HintText", 0.5f, 0.5f, "Tap two or more touching blocks of one colour");
        var pause = Image(t, "PauseButton", 0.93f, 0.91f, 48, 48);
        var button = pause.AddComponent<GUIItemButton>();
        button._texNormalState = (Texture2D)pause.guiTexture.texture;
        // Only the normal and selected states are set, the only two GUIItemButton.Update uses.
        button._texSelectedState = Named<Texture2D>("PauseButtonPressed");
        return screen;
    }

    static GameObject GamePausedScreen()
    {
        var screen = Screen<GamePausedScreen>("GamePausedScreen");
        ScoreTexts(screen.transform, 0.7f);
        Button(screen.transform, "PlayButton", 0.5f, 0.55f);
        Button(screen.transform, "RetryButton", 0.5f, 0.45f);
        Button(screen.transform, "HomeButton", 0.5f, 0.35f);
        return screen;
    }

    static GameObject ResultScreen<T>(string name) where T : GUIItemsManager, new()
    {
        var screen = Screen<T>(name);
        ScoreTexts(screen.transform, 0.7f);
        Button(screen.transform, "RetryButton", 0.5f, 0.45f);
        Button(screen.transform, "HomeButton", 0.5f, 0.35f);
        return screen;
    }

    /// <summary>Runs one typed command; `show` prints the screen and returns it.</summary>
    public string Command(string line)
    {
        // The line splits into at most two words, so the argument keeps its inner spaces: "tap 2
        // 3" gives "tap" and "2 3". A blank line gives no words and falls to the "" case.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.Length == 0 ? "" : words[0])
        {
            case "tap":
                float[] world = Numbers(arg);
                // World coordinates go through the main camera to screen pixels, so "tap 0.5 10.6"
                // aims at the centre of the Blue palette item. Fewer than two numbers throws, and
                // Program's loop prints the error.
                Tap(Camera.main.WorldToScreenPoint(new Vector3(world[0], world[1], 0)));
                break;
            case "click":
                float[] pixel = Numbers(arg);
                Tap(new Vector2(pixel[0], pixel[1]));
                break;
            case "press":
                Tap(PointOf(arg));
                break;
            case "type":
                Engine.Type(arg);
                // A zero-second run follows each input so the game handles it before the command
                // returns.
                Engine.Run(0);
                break;
            case "key":
                // The key name must match a KeyCode member exactly; otherwise Enum.Parse throws.
                Engine.KeyDown(Enum.Parse<KeyCode>(arg));
                Engine.Run(0);
                break;
            case "wait":
                // Invariant culture, so "0.5" parses the same on every machine locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                string screen = Show();
                Console.Write(screen);
                // Only "show" returns text; every other command returns "".
                return screen;
            case "quit":
                Engine.QuitRequested = true;
                break;
            case "":
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
        return "";
    }

    static float[] Numbers(string arg) => arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

    static void Tap(Vector2 screenPoint)
    {
        Engine.Tap(screenPoint);
        Engine.Run(0);
    }

    /// <summary>The screen point at the centre of the visible GUI item or OnGUI control named so.</summary>
    static Vector2 PointOf(string name)
    {
        // Only active objects count, so a name used on several screens, such as RetryButton on the
        // paused and result screens, resolves to the one now showing.
        var item = Engine.AllObjects().Where(o => o.activeInHierarchy && o.name == name).Select(o => o.GetComponent<GUITexture>()).FirstOrDefault(g => g != null);
        if (item != null) return item.ScreenRect.center;
        foreach (var control in Engine.GuiControls)
            if (control.text == name && control.kind == "button")
                return new Vector2(control.rect.center.x, UnityEngine.Screen.height - control.rect.center.y);
        throw new ArgumentException("nothing named " + name + " on the screen");
    }

    /// <summary>The board (rows top down), the visible texts, buttons, popups and OnGUI controls.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        var objects = Engine.AllObjects().Where(o => o.activeInHierarchy).ToList();
        if (objects.Any(o => o.name == "TileBGParent"))
        {
            // The board is fixed at 10 by 10, matching the TileManager row and column counts set
            // in BuildScene.
            var board = new char[10, 10];
            for (int r = 0; r < 10; r++) for (int c = 0; c < 10; c++) board[r, c] = '.';
            foreach (var block in objects.Where(o => o.tag == "Object"))
            {
                // Flooring maps a block at (3.5, 7.2) to column 3, row 7. A position outside the
                // board is skipped, and a later block in the same cell overwrites an earlier one.
                int c = (int)Math.Floor(block.transform.position.x), r = (int)Math.Floor(block.transform.position.y);
                // ObjectType indexes "BGRYP*", so PowerUp, at 5, prints as '*'.
                if (r >= 0 && r < 10 && c >= 0 && c < 10) board[r, c] = "BGRYP*"[(int)block.GetComponent<GamePlayObject>()._eType];
            }
            sb.AppendLine("board:");
            // Rows print from 9 down to 0, so the top of the board comes first.
            for (int r = 9; r >= 0; r--)
                sb.AppendLine(r + " " + new string(Enumerable.Range(0, 10).Select(c => board[r, c]).ToArray()));
        }
        void List(string title, IEnumerable<string> items)
        {
            var list = items.ToList();
            // An empty list prints no line at all.
            if (list.Count > 0) sb.AppendLine(title + ": " + string.Join(", ", list));
        }
        List("texts", objects.Where(o => o.GetComponent<GUIText>() != null && o.GetComponent<GUIText>().enabled).Select(o => o.name + "=" + o.guiText.text));
        List("buttons", objects.Where(o => o.GetComponent<GUIItem>() != null).Select(o => o.name + "[" + o.guiTexture.texture?.name + "]"));
        // "(Clone)" is stripped so copies print under their prefab's name.
        List("popups", objects.Where(o => o.tag == "Popup" || o.GetComponent<PraisePopupAnimation>() != null).Select(o => o.name.Replace("(Clone)", "")));
        List("scores", objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).Select(t => t.text));
        // Each palette item made in BuildScene has a Highlight child for Find to return.
        List("palette", objects.Where(o => o.tag == "TempObject").Select(o => o.name + (o.transform.Find("Highlight").gameObject.activeSelf ? "*" : "")));
        // The y here is flipped as in PointOf, so the printed numbers can be given to "click" to
        // hit the control, within the rounding down of the int cast.
        List("gui", Engine.GuiControls.Select(c => c.kind + " \"" + c.text + "\" at " + (int)c.rect.center.x + "," + (int)(UnityEngine.Screen.height - c.rect.center.y)));
        return sb.ToString();
    }
}
