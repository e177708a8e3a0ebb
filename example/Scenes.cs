/*
 * Builds the example scenes in code. Each builder creates objects with RectTransforms, adds
 * components, and fills in their fields and listeners as the Inspector would, with PointerHooks
 * carrying what the scene's event triggers call. Load restarts the engine, picks a builder from
 * the first argument, hands it to Engine.LoadScene and runs one frame. The helpers nest: Press
 * puts a Button on a Picture, which adds an Image to Make's object, and Text, Add and Camera also
 * start from Make. Commands later finds these objects by the names given here, so renaming one
 * changes the commands that reach it.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene's EventTrigger components: what a press, a release and a drag on the
/// object call.
/// </summary>
public class PointerHooks : MonoBehaviour {
    /// <summary>
    /// Commands.Press and Commands.Drag invoke down on a press and up on a release, and Drag
    /// invokes drag at each of its five steps. The events start empty, so only the listeners a
    /// scene adds will run.
    /// </summary>
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();
    public UnityEvent drag = new UnityEvent();
}

/// <summary>
/// Builds each scene in code, as the engine would load it: its objects, their Inspector fields and
/// the events between them. Loading runs the first frame.
/// </summary>
public static class Scenes {
    /// <summary>
    /// Printed when the arguments name no scene.
    /// </summary>
    public const string Names = "game, prototype [keyhole], sliders, benchmark 0|1";

    /// <summary>Starts the program anew on the scene the arguments name.</summary>
    public static bool Load(string[] args) {
        // With no arguments the game loads. Keyhole mode is on when any later argument equals
        // "keyhole". Benchmark needs a second argument, parsed as an integer, or the name counts
        // as unknown.
        string scene = args.Length > 0 ? args[0] : "game";
        // The engine restarts before any builder is chosen, so an unknown name still restarts it
        // and then returns false without loading.
        Engine.Restart();
        if (scene == "game") Engine.LoadScene(Game);
        else if (scene == "prototype") Engine.LoadScene(() => Prototype(args.Contains("keyhole")));
        else if (scene == "sliders") Engine.LoadScene(Sliders);
        else if (scene == "benchmark" && args.Length > 1) Engine.LoadScene(() => Benchmark(int.Parse(args[1])));
        else return false;
        Engine.Frame();
        return true;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent, or to the
    /// world when there is none. Every object gets a RectTransform, which Commands.Drag casts to
    /// when it reads a height.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged") {
        GameObject o = new GameObject(name, typeof(RectTransform)) { tag = tag };
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    /// <summary>
    /// Only alpha is set. Pictures made at alpha 0, such as the hints, the fade bars and Block,
    /// start invisible.
    /// </summary>
    static Image Picture(string name, float x, float y, float alpha = 1, Transform parent = null) {
        Image image = Make(name, x, y, parent).AddComponent<Image>();
        image.color.a = alpha;
        return image;
    }

    /// <summary>
    /// Each button is a full-alpha picture with click as its only onClick listener.
    /// </summary>
    static Button Press(string name, float x, float y, Transform parent, UnityAction click) {
        Button button = Picture(name, x, y, 1, parent).gameObject.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Labels are always made at the root.
    /// </summary>
    static TextMeshProUGUI Text(string name, float x, float y, string text) {
        TextMeshProUGUI label = Make(name, x, y).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Managers sit at the origin at the root. The tag parameter lets some of them carry tags such
    /// as "BarManager".
    /// </summary>
    static T Add<T>(string name, string tag = "Untagged") where T : Component, new() => Make(name, 0, 0, null, tag).AddComponent<T>();

    /// <summary>
    /// The camera is tagged MainCamera and pulled back to z −10.
    /// </summary>
    static void Camera() => Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

    /// <summary>
    /// Each hint picture and its burst picture start transparent at from. Start and End markers are
    /// placed at from and to.
    /// </summary>
    static TouchTutorial Hint(int number, Vector3 from, Vector3 to) {
        TouchTutorial hint = Picture("Hint " + number, from.x, from.y, 0).gameObject.AddComponent<TouchTutorial>();
        hint.startPosition = Make("Hint " + number + " Start", from.x, from.y).transform;
        hint.endPosition = Make("Hint " + number + " End", to.x, to.y).transform;
        hint.explosion = Picture("Hint " + number + " Burst", from.x, from.y, 0);
        hint.dragDuration = 1f;
        hint.scaleDuration = 0.25f;
        hint.tapDuration = 0.5f;
        return hint;
    }

    /// <summary>
    /// The game: 14 bars with their handles, every manager with its Inspector fields, the menu and
    /// settings panels with their buttons. The scripts' static state is as it is at launch.
    /// </summary>
    public static void Game() {
        // Static fields outlive the objects of an earlier load in the same process. The level list
        // and both panel flags are therefore reset here, before anything reads them.
        LevelManagerScript.levels.Clear();
        ButtonManagerScript.settingsIsShowing = false;
        ButtonManagerScript.buttonsAreShowing = false;
        Camera();

        Image background = Picture("Background", 0, 0);
        SocialManagerScript social = Add<SocialManagerScript>("Social Manager", "SocialManager");
        Add<AnalyticsManagerScript>("Analytics Manager");
        chordManagerScript chords = Add<chordManagerScript>("Chord Manager");
        // Makes 21 clips, Note0 to Note20, and every index in the chord table below is under 21.
        chords.NoteClips = Enumerable.Range(0, 21).Select(i => new AudioClip("Note" + i)).ToArray();
        // Seven templates of note indices, with 3, 4, 5, 6, 8, 10 and 14 notes. The last has as
        // many notes as there are bars.
        chords.ChordArray = new[] {
            new[] { 0, 2, 4 },
            new[] { 0, 2, 4, 7 },
            new[] { 0, 2, 4, 6, 7 },
            new[] { 0, 2, 4, 7, 9, 11 },
            new[] { 0, 2, 4, 6, 7, 9, 11, 13 },
            new[] { 0, 2, 4, 6, 7, 9, 11, 13, 14, 16 },
            new[] { 0, 2, 4, 6, 7, 8, 9, 11, 13, 14, 15, 16, 18, 19 },
        }.Select(notes => new chordManagerScript.ChordTemplate { notes = notes }).ToArray();

        BarManager barManager = Add<BarManager>("Bar Manager", "BarManager");
        barManager.levelAdjust = new[] { 10, 20 };
        barManager.levelText = Text("Level", 0, 900, "");
        Add<LevelManagerScript>("Level Manager").BarMgr = barManager.gameObject;

        TimeManagerScript time = Add<TimeManagerScript>("Time Manager");
        time.timerText = Text("Timer", -400, 900, "00:00:00");
        time.numberOfTaps = Text("Taps", 400, 900, "0");

        AnimationManager colours = Add<AnimationManager>("Animation Manager");
        colours.background = background;
        // Five colours. AnimationManager.NextColor steps through them modulo the count, and
        // BarManager calls it on each win, so the fifth win brings back the first colour.
        colours.colors = new[] { new Color(0.2f, 0.4f, 0.8f), new Color(0.8f, 0.3f, 0.3f), new Color(0.3f, 0.7f, 0.4f), new Color(0.9f, 0.7f, 0.2f), new Color(0.6f, 0.3f, 0.7f) };
        BarAnimation fade = Add<BarAnimation>("Bar Animation");
        fade.Background = background;
        // Three transparent bars at x −300, 0 and 300, placed low at y −700; the up bars below sit
        // high at y 700.
        fade.DownBars = Enumerable.Range(1, 3).Select(i => Picture("Down Bar " + i, i * 300 - 600, -700, 0)).ToArray();
        fade.UpBars = Enumerable.Range(1, 3).Select(i => Picture("Up Bar " + i, i * 300 - 600, 700, 0)).ToArray();
        fade.fadeInTime = 0.5f;
        fade.fadeInDelay = 0.1f;
        fade.fadeOutTime = 0.5f;
        fade.fadeOutDelay = 0.1f;
        fade.followTime = 1f;
        fade.fadeColorAlpha = 0.5f;
        fade.fadeInEase = Ease.OutQuad;
        fade.fadeOutEase = Ease.InQuad;

        AudioScript audio = Add<AudioScript>("Audio Manager");
        // The click sound plays from the audio manager's own object.
        audio.clickSound = audio.gameObject.AddComponent<AudioSource>();
        audio.clickSound.clip = new AudioClip("Click");

        TutorialManagerScript tutorials = Add<TutorialManagerScript>("Tutorial Manager");
        PlayerManagerScript player = Add<PlayerManagerScript>("Player Manager");
        ButtonManagerScript buttons = Add<ButtonManagerScript>("Button Manager");

        barManager.bars = new GameObject[14];
        for (int i = 0; i < 14; i++) {
            // Bars Slider A to Slider N stand 200 apart, from x −1300 to 1300, and are each 800
            // high. Commands.Drag reads that height to turn a value into a pointer position.
            GameObject bar = Make("Slider " + (char)('A' + i), i * 200 - 1300, 0, null, "Bar");
            ((RectTransform)bar.transform).sizeDelta = new Vector2(215, 800);
            Slider slider = bar.AddComponent<Slider>();
            Color white = new Color(1, 1, 1);
            // All four states are white, so the slider's tint stays white in every state.
            slider.colors = new ColorBlock { normalColor = white, highlightedColor = white, pressedColor = white, disabledColor = white };
            AudioSource note = bar.AddComponent<AudioSource>();
            // Each note starts silent. AudioScript.PlayBarAudio raises its volume only while a bar
            // is pressed, and MuteAudio sets it back to 0.
            note.volume = 0;
            bar.AddComponent<LayoutElement>().preferredWidth = 215;
            BarLogic logic = bar.AddComponent<BarLogic>();
            // Every value change reaches the bar's logic, whatever caused it.
            slider.onValueChanged.AddListener(value => logic.valueChanged());

            // The handle is the bar's child, and Commands.Drag presses it instead of the bar when
            // it carries a drag handler. Its hooks forward the press and release to the bar's
            // logic.
            GameObject handle = Make("Handle " + (char)('A' + i), 0, 0, bar.transform, "Handle");
            handle.AddComponent<TouchScript>().mySlider = slider;
            handle.AddComponent<HandleId>().id = i;
            PointerHooks hooks = handle.AddComponent<PointerHooks>();
            hooks.down.AddListener(logic.OnPointerDown);
            hooks.up.AddListener(logic.OnPointerUp);

            logic.barBackground = background;
            logic.handle = handle;
            // ActualDrag is the handle, whose TouchScript BarManager.SetBackToStartDone calls to
            // put it back on its bar.
            logic.ActualDrag = handle;
            logic.AnimationMgr = colours.gameObject;
            logic.AudioPlayer = audio.gameObject;
            logic.TimeMgr = time.gameObject;
            logic.BarMgr = barManager.gameObject;
            logic.TutorialMgr = tutorials.gameObject;
            barManager.bars[i] = bar;
        }

        barManager.TimeMgr = time.gameObject;
        barManager.TutorialMgr = tutorials.gameObject;
        barManager.AnimationMgr = colours.gameObject;
        barManager.PlayerMgr = player.gameObject;
        barManager.BarAnimator = fade.gameObject;

        player.BarMgr = barManager.gameObject;
        player.AnimationMgr = colours.gameObject;
        player.TimeMgr = time.gameObject;
        player.SocialMgr = social.gameObject;

        buttons.BarMgr = barManager.gameObject;
        buttons.TutorialMgr = tutorials.gameObject;
        buttons.audioMgr = audio.gameObject;
        buttons.timer = time.timerText.gameObject;
        // These markers are plain objects, so show skips them. The menu's positions are y −1500
        // and −700, and the settings panel's are x 1500 and 0; each panel is built at its start
        // position.
        buttons.menuStartPos = Make("Menu Start", 0, -1500).transform;
        buttons.menuEndPos = Make("Menu End", 0, -700).transform;
        buttons.settingsStartPos = Make("Settings Start", 1500, 0).transform;
        buttons.settingsEndPos = Make("Settings End", 0, 0).transform;

        // Block starts transparent, and its click calls ShowSettings(true). While it takes
        // raycasts, Commands.Drag clicks it instead of dragging.
        Image block = Picture("Block", 0, 0, 0);
        block.gameObject.AddComponent<Button>().onClick.AddListener(() => buttons.ShowSettings(true));
        buttons.settingsBlock = block.gameObject;
        // The Menu button sits at the root, outside the menu panel.
        buttons.buttonTop = Press("Menu", 0, -900, null, buttons.ShowButtons).gameObject;

        Transform menu = Picture("Menu Panel", 0, -1500).transform;
        buttons.menuUI = menu.gameObject;
        // Increase and Decrease carry both onClick and pointer hooks. Commands.Press invokes down,
        // then up after the hold, then the click.
        Button increase = Press("Increase", 200, 100, menu, buttons.Increase);
        Button decrease = Press("Decrease", -200, 100, menu, buttons.Decrease);
        increase.gameObject.AddComponent<PointerHooks>().down.AddListener(buttons.IncreaseDown);
        increase.GetComponent<PointerHooks>().up.AddListener(buttons.IncreaseUp);
        decrease.gameObject.AddComponent<PointerHooks>().down.AddListener(buttons.DecreaseDown);
        decrease.GetComponent<PointerHooks>().up.AddListener(buttons.DecreaseUp);
        buttons.IapButton = Press("Purchase", 400, 0, menu, buttons.InAppPurchase).gameObject;
        // Six menu buttons, including Increase, Decrease and Purchase.
        buttons.buttons = new[] {
            Press("Settings", -400, 0, menu, () => buttons.ShowSettings()).gameObject,
            Press("Reset", -200, 0, menu, buttons.ResetLevel).gameObject,
            Press("Level 1", 0, 0, menu, buttons.BackTo1).gameObject,
            increase.gameObject,
            decrease.gameObject,
            buttons.IapButton,
        };
        // Both icons share the Settings button's spot and are plain objects.
        buttons.settingsOnButton = Make("Settings On Icon", -400, 0, menu);
        buttons.settingsOffButton = Make("Settings Off Icon", -400, 0, menu);

        Transform settings = Picture("Settings Panel", 1500, 0).transform;
        buttons.settingsUI = settings.gameObject;
        // Sign In is both GPButton and the first of the settings buttons.
        buttons.GPButton = Press("Sign In", 0, 300, settings, buttons.GPLogin).gameObject;
        buttons.settingButtons = new[] {
            buttons.GPButton,
            Press("Leaderboard", 0, 150, settings, buttons.LeaderBoard).gameObject,
            Press("Achievements", 0, 0, settings, buttons.Achievements).gameObject,
        };
        // The orientation buttons are not kept in any field.
        Press("Landscape", -150, -150, settings, buttons.ChangeOrientation);
        Press("Portrait", 150, -150, settings, buttons.ChangeToPortrait);

        tutorials.BarMgr = barManager.gameObject;
        // Hints 1 and 2 point down from y 300 to 0. Hint 3 starts and ends at (0, −900), where the
        // Menu button is, so its start also serves as the press position.
        tutorials.Tutorial1 = Hint(1, new Vector3(-500, 300), new Vector3(-500, 0)).gameObject;
        tutorials.Tutorial2 = Hint(2, new Vector3(100, 300), new Vector3(100, 0)).gameObject;
        tutorials.Tutorial3 = Hint(3, new Vector3(0, -900), new Vector3(0, -900)).gameObject;
        // The tutorial positions reuse the hints' own markers rather than making new ones.
        tutorials.startPos = tutorials.Tutorial1.GetComponent<TouchTutorial>().startPosition;
        tutorials.startPos2 = tutorials.Tutorial2.GetComponent<TouchTutorial>().startPosition;
        tutorials.startPos3 = tutorials.Tutorial3.GetComponent<TouchTutorial>().startPosition;
        tutorials.endPos = tutorials.Tutorial1.GetComponent<TouchTutorial>().endPosition;
        tutorials.tutorial3UpPos = tutorials.Tutorial3.GetComponent<TouchTutorial>().endPosition;
        tutorials.tutorial3PressPos = tutorials.startPos3;
    }

    /// <summary>
    /// The bar prototype: Master, five world bars and two keyholes; in keyhole mode the first two bars
    /// carry a key each and play starts at two bars.
    /// </summary>
    public static void Prototype(bool keyhole) {
        // Prototype positions are in world units: the bars stand at x −4, −2, 0, 2 and 4, at y 3.
        Camera();
        GameObject[] bars = new GameObject[5];
        for (int i = 0; i < 5; i++) {
            bars[i] = Make("Bar " + (i + 1), i * 2 - 4, 3, null, "Bar");
            bars[i].AddComponent<BarController>();
            bars[i].AddComponent<AudioSource>();
            bars[i].AddComponent<Slider>();
            // Each bar gets a 2×2 collider.
            bars[i].AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        }
        Master master = Add<Master>("Master");
        master.bars = bars;
        master.speed = 5;
        master.levelText = Text("Level", 0, 5, "");
        // Keyhole mode changes the game mode and the starting player level, which is 1 instead of
        // 0.
        master.gamemode = keyhole ? GameMode.Keyhole : GameMode.MatchBars;
        master.movement = MovementType.BarOtherBars;
        master.startPosition = BarStartPosition.RandomRange;
        master.playerLevel = keyhole ? 1 : 0;
        master.Keyhole1 = Add<KeyholeController>("Keyhole 1");
        master.Keyhole2 = Add<KeyholeController>("Keyhole 2");
        foreach (KeyholeController hole in new[] { master.Keyhole1, master.Keyhole2 }) {
            hole.keyhole = hole == master.Keyhole1 ? 1 : 2;
            // Keyhole 1 sits at x −4 and Keyhole 2 at x −2, both at y 0, each below the bar of the
            // same number.
            hole.transform.position = new Vector3(hole.keyhole * 2 - 6, 0);
            BoxCollider2D trigger = hole.gameObject.AddComponent<BoxCollider2D>();
            trigger.size = new Vector2(0.3f, 0.3f);
            trigger.isTrigger = true;
            if (keyhole) {
                // Key N is a child of Bar N, at its origin, and its scale makes show list it.
                GameObject key = Make("Key " + hole.keyhole, 0, 0, bars[hole.keyhole - 1].transform, "Key");
                key.transform.localScale = new Vector3(2.5f, 5, 1);
                key.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
                hole.key = key.transform;
            }
        }
    }

    /// <summary>Two sliders coupled both ways, and a tone.</summary>
    public static void Sliders() {
        Camera();
        Slider first = Make("Slider 1", -100, 0).AddComponent<Slider>();
        Slider second = Make("Slider 2", 100, 0).AddComponent<Slider>();
        foreach (Slider slider in new[] { first, second }) {
            ((RectTransform)slider.transform).sizeDelta = new Vector2(40, 400);
            SliderControls controls = slider.gameObject.AddComponent<SliderControls>();
            controls.relatedTo = slider == first ? second : first;
            controls.relatedMagnitude = slider == first ? 0.5f : 2f;
            // A slider has no child with a drag handler, so Commands.Drag presses the slider
            // itself, and its drag hook calls OnDrag at each step.
            slider.gameObject.AddComponent<PointerHooks>().drag.AddListener(controls.OnDrag);
        }
        GameObject tone = Make("Tone", 0, -300);
        tone.AddComponent<AudioSource>();
        tone.AddComponent<SineFrequencyScript>();
    }

    public static void Benchmark(int spawnType) {
        Camera();
        Benchmark03 benchmark = Add<Benchmark03>("Benchmark");
        // The spawn type comes straight from the second argument, and the font is a bare one named
        // Font.
        benchmark.SpawnType = spawnType;
        benchmark.TheFont = new Font { name = "Font" };
    }
}
