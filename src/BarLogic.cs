/*
 * Runs one slider in a puzzle where dragging a bar moves up to three linked bars by fixed ratios,
 * and the bar counts as solved while it sits in a narrow band around 0.5. InitializeLevel draws
 * random link strengths, picks linked bars from the other active bars, and shifts this slider away
 * from where it stands. On pointer-down the dragged bar is tagged "Primary" and its links
 * "Secondary", and the links are locked. valueChanged then moves the links by the drag distance
 * times each strength, or undoes the drag when a link is already at an end. Pointer-up restores
 * tags, colors and the drag baseline prevValue, and Update re-tests the band every frame into
 * winZone.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BarLogic : MonoBehaviour {
    /// <summary>
    /// Filled once in Start with every object tagged "Bar" at that moment. Later tag changes do not
    /// alter this array, so it still holds bars that are temporarily "Primary" or "Secondary".
    /// </summary>
    GameObject[] bars;
    public Slider Bar1;
    public Slider Bar2;
    public Slider Bar3;
    public Image barBackground;
    public GameObject handle;
    public GameObject AnimationMgr;
    public GameObject AudioPlayer;
    public GameObject TimeMgr;
    public GameObject BarMgr;
    public GameObject TutorialMgr;
    public GameObject ActualDrag;
    Vector3 startHandlePos;
    /// <summary>
    /// Static, so one value is shared by every BarLogic. Each instance writes it in Update from the
    /// level and touch state, so all instances set the same value in a frame.
    /// </summary>
    public static bool winCheck;

    //Bar Sounds
    public AudioSource[] BarSounds;

    /// <summary>
    /// The solved band is minValue to maxValue, about 0.5 ± 0.0174. Update treats values exactly on
    /// these edges as outside when it first clears winZone, and as inside when winCheck lets it
    /// re-test.
    /// </summary>
    float maxValue = 0.5174f;
    float minValue = 0.4826f;
    float endBoundaryTop = 0.975f;
    float endBoundaryBottom = 0.025f;
    public float prevValue;
    private float newRelatedValue1;
    private float newRelatedValue2;
    private float newRelatedValue3;
    public float magnitudeBar1;
    public float magnitudeBar2;
    public float magnitudeBar3;
    int timer = 0;
    bool setup = false;
    /// <summary>
    /// Scratch list that RandomSelectBars refills on each call. Entries are removed as link targets
    /// are picked, so no bar is linked twice.
    /// </summary>
    public List<GameObject> choices = new List<GameObject>();
    public bool winZone = true;
    float startPos = 0f;
    bool animate = false;
    bool bCanMove = false;
    
    //Bar Colors
    ColorBlock bar1Color;
    ColorBlock bar2Color;
    ColorBlock bar3Color;
    /// <summary>
    /// OnPointerUp writes one entry per bar in `bars` by index, so this array has room for up to 14
    /// bars.
    /// </summary>
    ColorBlock[] barsColor;
    //Bar Connections
    public int connections = 0;
    /// <summary>
    /// The limit on how many other bars may link to this one; RandomSelectBars skips any bar whose
    /// currentConnected has reached it.
    /// </summary>
    int maxConnected = 3;
    public int currentConnected = 0;
    public int currentIndex = 0;

    /// <summary>
    /// Bars are gathered here, so RandomSelectBars and the pointer handlers depend on Start having
    /// run first.
    /// </summary>
    void Start() {
        bars = GameObject.FindGameObjectsWithTag("Bar");
        barsColor = new ColorBlock[14];
        BarSounds = GetComponents<AudioSource>();
    }

    void OnEnable() {
       winZone = false;
    }

    /// <summary>
    /// Set-up order matters: links and strengths come first, then startPos is drawn, and only then
    /// does SetValues apply startPos to the slider.
    /// </summary>
    public void InitializeLevel() {
        setup = false;
        RandomSetMagnitudes();
        // Each entry of levelAdjust equal to the current level draws another full set of
        // strengths, which replaces the previous draw; level 275 does the same below.
        for (int i = 0; i < BarMgr.GetComponent<BarManager>().levelAdjust.Length; i++) {
            if(BarMgr.GetComponent<BarManager>().levelCounter == BarMgr.GetComponent<BarManager>().levelAdjust[i]) {
                RandomSetMagnitudes();
            }
        }

        if(BarMgr.GetComponent<BarManager>().levelCounter == 275) {
            RandomSetMagnitudes();
        }
        
        // Increments currentConnected on the bars it picks, so calling it again without resetting
        // those counts uses up their remaining link slots.
        RandomSelectBars();
        RandomSetPositions();
        SetValues();

        if (gameObject.activeSelf) {
            winZone = false;
        }
    }
    /// <summary>
    /// Draws three link strengths, each with a magnitude between 0.21 and 0.80 and either sign,
    /// kept at least about 0.2 apart from each other.
    /// </summary>
    void RandomSetMagnitudes() {
        List<float> magnitudeSet = new List<float>();

        magnitudeSet.Clear();
        // Steps i from -80 to 80 and adds i/100, then removes the same value straight away when it
        // lies in [-0.2, 0.2]. That leaves 120 candidates: -0.80 to -0.21 and 0.21 to 0.80.
        for (float i = -80f; i <= 80f; i++) {
            magnitudeSet.Add(i / 100);
            if(i / 100 >= -0.2f && i / 100 <= 0.2f) {
                magnitudeSet.Remove(i / 100);
            }
        }

        // After a pick, every candidate within about 0.2 of it is dropped. For example, picking
        // 0.5 removes 0.30 through 0.70, so the next strength differs from 0.5 by more than that.
        // At most 41 values go per pick, so the list never runs empty before the third draw.
        magnitudeBar1 = magnitudeSet[Random.Range(0, magnitudeSet.Count)];
        if (magnitudeSet.Contains(magnitudeBar1)) {
            for (float i = -80f; i <= 80f; i++) {
                if (i / 100 >= magnitudeBar1 - 0.2f && i / 100 <= magnitudeBar1 + 0.2f) {
                    magnitudeSet.Remove(i / 100);
                }
            }
        }

        magnitudeBar2 = magnitudeSet[Random.Range(0, magnitudeSet.Count)];
        if (magnitudeSet.Contains(magnitudeBar2)) {
            for (float i = -80f; i <= 80f; i++) {
                if (i / 100 >= magnitudeBar2 - 0.2f && i / 100 <= magnitudeBar2 + 0.2f) {
                    magnitudeSet.Remove(i / 100);
                }
            }
        }

        magnitudeBar3 = magnitudeSet[Random.Range(0, magnitudeSet.Count)];
        if (magnitudeSet.Contains(magnitudeBar3)) {
            for (float i = -80f; i <= 80f; i++) {
                if (i / 100 >= magnitudeBar3 - 0.2f && i / 100 <= magnitudeBar3 + 0.2f) {
                    magnitudeSet.Remove(i / 100);
                }
            }
        }
    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so bTop is 0 or 1 with equal odds.
    /// The float ranges include both ends, so the offset magnitude is always between 0.1 and 0.45.
    /// </summary>
    public void RandomSetPositions() {
        int bTop = Random.Range(0, 2);

        if (bTop == 0) {//choose between bottom
            startPos = Random.Range(-0.45f, -0.1f);

        } else if (bTop == 1) {//choose between top
            startPos = Random.Range(0.1f, 0.45f);
        }
    }
    /// <summary>
    /// Links this bar to `connections` other bars, from 0 to 3. Any other value clears `choices`
    /// but leaves Bar1 to Bar3 as they were.
    /// </summary>
    void RandomSelectBars() {
        choices.Clear();
        if (connections == 0) {
            Bar1 = null;
            Bar2 = null;
            Bar3 = null;
        } else if (connections == 3) {
            Bar1 = null;
            Bar2 = null;
            Bar3 = null;

            // `choices` is cleared above, so each bar is listed once and only as it stands now.
            for (var i = 0; i < bars.Length; i++) {
                // Only active bars with a free link slot qualify. This bar is then removed, so a
                // bar never links to itself.
                if (bars[i].activeSelf && bars[i].GetComponent<BarLogic>().currentConnected != bars[i].GetComponent<BarLogic>().maxConnected) {
                    choices.Add(bars[i]);
                }
            }
            if (choices.Contains(gameObject)) {
                choices.Remove(gameObject);
            }

            // With fewer candidates than requested links, the later links stay null. Every use of
            // Bar1 to Bar3 checks for null for this reason.
            if (choices.Count != 0) {
                Bar1 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar1.gameObject);
                Bar1.GetComponent<BarLogic>().currentConnected += 1;
            }

            if (choices.Count != 0) {
                Bar2 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar2.gameObject);
                Bar2.GetComponent<BarLogic>().currentConnected += 1;
            }

            if (choices.Count != 0) {
                Bar3 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar3.gameObject);
                Bar3.GetComponent<BarLogic>().currentConnected += 1;
            }
        } else if (connections == 2) {
            Bar1 = null;
            Bar2 = null;
            Bar3 = null;

            // Same selection as the three-link case, stopping after two picks.
            for (var i = 0; i < bars.Length; i++) {
                if (bars[i].activeSelf && bars[i].GetComponent<BarLogic>().currentConnected != bars[i].GetComponent<BarLogic>().maxConnected) {
                    choices.Add(bars[i]);
                }
            }
            if (choices.Contains(gameObject)) {
                choices.Remove(gameObject);
            }

            if (choices.Count != 0) {
                Bar1 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar1.gameObject);
                Bar1.GetComponent<BarLogic>().currentConnected += 1;
            }

            if (choices.Count != 0) {
                Bar2 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar2.gameObject);
                Bar2.GetComponent<BarLogic>().currentConnected += 1;
            }
        } else if (connections == 1) {
            Bar1 = null;
            Bar2 = null;
            Bar3 = null;

            for (var i = 0; i < bars.Length; i++) {
                if (bars[i].activeSelf && bars[i].GetComponent<BarLogic>().currentConnected != bars[i].GetComponent<BarLogic>().maxConnected) {
                    choices.Add(bars[i]);
                }
            }
            if (choices.Contains(gameObject)) {
                choices.Remove(gameObject);
            }

            if (choices.Count != 0) {
                Bar1 = choices[Random.Range(0, choices.Count)].GetComponent<Slider>();
                choices.Remove(Bar1.gameObject);
                Bar1.GetComponent<BarLogic>().currentConnected += 1;
            }
        }
    }
    /// <summary>
    /// StartCoroutine fails on an inactive object, which is why it is guarded by activeSelf.
    /// </summary>
    public void SetValues() {
        if (gameObject.activeSelf) {
            StartCoroutine("MoveBars");
        }
    }

    /// <summary>
    /// All work runs before the single yield, so the slider is moved in the first frame of the
    /// coroutine.
    /// </summary>
    IEnumerator MoveBars() {
        if (BarMgr.GetComponent<BarManager>().level == 1) {
            bCanMove = true;
            gameObject.tag = "Primary";
            // On level 1 the start value is fixed at 0.875. Tagging the bar "Primary" while
            // assigning means that, if valueChanged is hooked to the slider's change event, the
            // links are dragged along as in a player move.
            GetComponent<Slider>().value = 0.875f;
            prevValue = GetComponent<Slider>().value;

            gameObject.tag = "Bar";
            bCanMove = false;
            ActualDrag.GetComponent<TouchScript>().setPosition();
        } else {
            bCanMove = true;
            gameObject.tag = "Primary";
            // Adds the random offset to the current value, for example 0.5 + 0.3 = 0.8. Slider
            // clamps the result to its range. prevValue is then taken as the new drag baseline.
            GetComponent<Slider>().value = GetComponent<Slider>().value + startPos;
            prevValue = GetComponent<Slider>().value;
            gameObject.tag = "Bar";
            bCanMove = false;
            ActualDrag.GetComponent<TouchScript>().setPosition();
        }
        yield return null;

    }

    //Interactions
    public void OnPointerDown() {
        // Starts a drag: the audio player gets this slider, and the touch position is updated. A
        // bar tagged "Untagged" by the A key stops after the sound, so it takes no "Primary" role
        // and moves no links.
        AudioPlayer.GetComponent<AudioScript>().ActiveSlider = GetComponent<Slider>();
        AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(gameObject, GetComponent<Slider>().value, BarSounds[0]);
        ActualDrag.GetComponent<TouchScript>().setPosition();
        if (gameObject.tag != "Untagged") {
            for (var i = 0; i < bars.Length; i++) {
                // Every other bar gets alpha 0 in all color states so that it fades out. This bar
                // keeps its pressed color at alpha 0.875 and becomes "Primary", which is the tag
                // valueChanged needs in order to drive links.
                if (bars[i] != gameObject) {
                    ColorBlock barColor = bars[i].GetComponent<Slider>().colors;
                    Color highlighted = barColor.pressedColor;
                    highlighted.a = 0;
                    barColor.highlightedColor = highlighted;
                    barColor.pressedColor = highlighted;
                    barColor.normalColor = highlighted;
                    barColor.disabledColor = highlighted;
                    bars[i].GetComponent<Slider>().colors = barColor;
                } else {
                    ColorBlock barColor = bars[i].GetComponent<Slider>().colors;
                    Color highlighted = barColor.pressedColor;
                    highlighted.a = 0.875f;
                    barColor.highlightedColor = highlighted;
                    barColor.pressedColor = highlighted;
                    barColor.normalColor = highlighted;
                    barColor.disabledColor = highlighted;
                    bars[i].GetComponent<Slider>().colors = barColor;
                    gameObject.tag = "Primary";
                }
            }

            // The "Secondary" tag makes the link skip both branches of its own valueChanged, so it
            // does not drive its own links. Because the link is also made non-interactable, its
            // disabled color is the one shown, here set to the pressed color at half alpha. Each
            // linked bar needs at least one AudioSource for BarSounds[0].
            if (Bar1 != null) {
                AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar1 = Bar1;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar1.gameObject, Bar1.value, Bar1.GetComponent<BarLogic>().BarSounds[0]);
                Bar1.tag = "Secondary";
                Bar1.interactable = false;
                bar1Color = Bar1.colors;
                Color disabledColor = bar1Color.pressedColor;
                disabledColor.a = 0.5f;
                bar1Color.disabledColor = disabledColor;
                Bar1.colors = bar1Color;
            }

            if (Bar2 != null) {
                AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar2 = Bar2;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar2.gameObject, Bar2.value, Bar2.GetComponent<BarLogic>().BarSounds[0]);
                Bar2.tag = "Secondary";
                Bar2.interactable = false;
                bar2Color = Bar2.colors;
                Color disabledColor = bar2Color.pressedColor;
                disabledColor.a = 0.5f;
                bar2Color.disabledColor = disabledColor;
                Bar2.colors = bar2Color;
            }

            if (Bar3 != null) {
                AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar3 = Bar3;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar3.gameObject, Bar3.value, Bar3.GetComponent<BarLogic>().BarSounds[0]);
                Bar3.tag = "Secondary";
                Bar3.interactable = false;
                bar3Color = Bar3.colors;
                Color disabledColor = bar3Color.pressedColor;
                disabledColor.a = 0.5f;
                bar3Color.disabledColor = disabledColor;
                Bar3.colors = bar3Color;
            }
        }
    }

    /// <summary>
    /// Ends a drag: audio references are cleared and muted, and the tap count goes up once per
    /// release.
    /// </summary>
    public void OnPointerUp() {
        AudioPlayer.GetComponent<AudioScript>().ActiveSlider = null;
        AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar1 = null;
        AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar2 = null;
        AudioPlayer.GetComponent<AudioScript>().ActiveSliderBar3 = null;
        AudioPlayer.GetComponent<AudioScript>().MuteAudio();
        TimeMgr.GetComponent<TimeManagerScript>().IncreaseNumberOfTaps();

        for (int i = 0; i < bars.Length; i++) {
            // Every bar's current value becomes its prevValue, so the next drag measures its
            // movement from where the bars now rest.
            bars[i].GetComponent<BarLogic>().prevValue = bars[i].GetComponent<Slider>().value;
            bars[i].GetComponent<BarLogic>().ActualDrag.GetComponent<TouchScript>().setPosition();
            barsColor[i] = bars[i].GetComponent<Slider>().colors;
            // Disabled, normal and highlighted colors go to alpha 0, and the pressed color is left
            // as it is. Every bar's tag returns to "Bar", including this one and its links.
            Color disabledColor = barsColor[i].pressedColor;
            disabledColor.a = 0;
            barsColor[i].disabledColor = disabledColor;
            barsColor[i].normalColor = disabledColor;
            barsColor[i].highlightedColor = disabledColor;
            bars[i].GetComponent<Slider>().colors = barsColor[i];
            bars[i].tag = "Bar";
        }
        // The linked bars were locked only while the drag lasted.
        if (Bar1 != null) {
            Bar1.interactable = true;
        }
        if (Bar2 != null) {
            Bar2.interactable = true;
        }
        if (Bar3 != null) {
            Bar3.interactable = true;
        }
    }

   /// <summary>
   /// Handles a change of this slider's value. Only a "Primary" bar, one being dragged, recolors
   /// itself and moves its links.
   /// </summary>
   public void valueChanged() {
        if (gameObject.tag == "Primary") {
            // At either end of the range, 0 or 1, the bar is shown grey. Elsewhere it takes the
            // AnimationManager's current color at alpha 0.875.
            if(GetComponent<Slider>().value == 0 || GetComponent<Slider>().value == 1) {
                ColorBlock copy;
                Color greyOut = new Color(0.25f, 0.25f, 0.25f, 0.75f);
                copy = GetComponent<Slider>().colors;
                copy.disabledColor = greyOut;
                copy.highlightedColor = greyOut;
                GetComponent<Slider>().colors = copy;
            } else {
                ColorBlock copy;
                Color originalColor = AnimationMgr.GetComponent<AnimationManager>().currentColor;
                originalColor.a = 0.875f;
                copy = GetComponent<Slider>().colors;
                copy.disabledColor = originalColor;
                copy.highlightedColor = originalColor;
                GetComponent<Slider>().colors = copy;
            }
        }

        if (gameObject.tag == "Bar" && setup) {
            bCanMove = false;
        } else if (gameObject.tag == "Primary") {
            // bCanMove starts false and is set true by any link that can follow the drag. Links
            // are checked in the order 1, 2, 3.
            bCanMove = false;
            if (Bar1 != null) {
                // The link moves by the primary's change times its strength: new = link + (value −
                // prevValue) × m. For example, prev 0.5, value 0.6 and m = 0.5 move the link up by
                // 0.05; with m = −0.5 it moves down by 0.05.
                newRelatedValue1 = Bar1.value + (prevValue - GetComponent<Slider>().value) * -magnitudeBar1;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar1.gameObject, Bar1.value, Bar1.GetComponent<BarLogic>().BarSounds[0]);
                // With a positive strength, moving down pushes the link down, and moving up pushes
                // it up. A link already exactly at 0 or 1 in that direction snaps the primary back
                // to prevValue and greys the link. After a snap back, later links see zero change
                // and add no permission, but an earlier link's permission and its computed value
                // still stand.
                if (magnitudeBar1 > 0) {
                    if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar1.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(1);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar1.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(1);
                        } else {
                            bCanMove = true;
                        }
                    }
                } else if (magnitudeBar1 < 0) {
                    // A negative strength reverses the direction: moving up drives the link toward
                    // 0, and moving down drives it toward 1.
                    if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar1.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(1);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar1.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(1);
                        } else {
                            bCanMove = true;
                        }
                    }
                }
            }
            if (Bar2 != null) {
                newRelatedValue2 = Bar2.value + (prevValue - GetComponent<Slider>().value) * -magnitudeBar2;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar2.gameObject, Bar2.value, Bar2.GetComponent<BarLogic>().BarSounds[0]);
                if (magnitudeBar2 > 0) {
                    if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar2.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(2);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar2.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(2);
                        } else {
                            bCanMove = true;
                        }
                    }
                } else if (magnitudeBar2 < 0) {
                    if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar2.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(2);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar2.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(2);
                        } else {
                            bCanMove = true;
                        }
                    }
                }
            }
            if (Bar3 != null) {

                newRelatedValue3 = Bar3.value + (prevValue - GetComponent<Slider>().value) * -magnitudeBar3;
                AudioPlayer.GetComponent<AudioScript>().PlayBarAudio(Bar3.gameObject, Bar3.value, Bar3.GetComponent<BarLogic>().BarSounds[0]);
                if (magnitudeBar3 > 0) {
                    if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar3.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(3);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar3.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(3);
                        } else {
                            bCanMove = true;
                        }
                    }
                } else if (magnitudeBar3 < 0) {
                    if (prevValue - GetComponent<Slider>().value < 0) {
                        if (Bar3.value == 0) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(3);
                        } else {
                            bCanMove = true;
                        }
                    } else if (prevValue - GetComponent<Slider>().value > 0) {
                        if (Bar3.value == 1) {
                            GetComponent<Slider>().value = prevValue;
                            ChangePressedToGrey(3);
                        } else {
                            bCanMove = true;
                        }
                    }
                }
            }

            // When allowed, all present links take their computed values, and Slider clamps any
            // that overshoot 0 or 1. Their colors are restored, and the baseline advances so that
            // the next change is measured from here. With no links, bCanMove stays false and
            // prevValue keeps the value it had on release.
            if (bCanMove) {
                if (Bar1 != null) {
                    Bar1.value = newRelatedValue1;
                    ChangePressedBack(1);
                }
                if (Bar2 != null) {
                    Bar2.value = newRelatedValue2;
                    ChangePressedBack(2);
                }
                if (Bar3 != null) {
                    Bar3.value = newRelatedValue3;
                    ChangePressedBack(3);
                }
                prevValue = GetComponent<Slider>().value;
            }
        }
    }

    void Update() {
        // Starts the third tutorial on any level from 3 upward. This is checked each frame while
        // both of its flags are false.
        if(BarMgr.GetComponent<BarManager>().levelCounter >= 3 && !TutorialMgr.GetComponent<TutorialManagerScript>().tutorial3finished && !TutorialMgr.GetComponent<TutorialManagerScript>().tutorial3){
            TutorialMgr.GetComponent<TutorialManagerScript>().StartTutorial3();
        }

        // Level 2 tutorial: "Slider H" stays locked until tutorial2 is set. Reaching the band on
        // it fades the tutorial out.
        if (BarMgr.GetComponent<BarManager>().levelCounter == 2) {
            if (gameObject.name == "Slider H") {
                if (!TutorialMgr.GetComponent<TutorialManagerScript>().tutorial2) {
                    GetComponent<Slider>().interactable = false;
                }
                if (GetComponent<Slider>().value >= minValue && GetComponent<Slider>().value <= maxValue) {
                    TutorialMgr.GetComponent<TutorialManagerScript>().FadeOut();
                }
            }
            if (gameObject.name == "Slider E") {
                if (GetComponent<Slider>().value >= minValue && GetComponent<Slider>().value <= maxValue) {
                    // When "Slider E" enters the band, it is eased to exactly 0.5 over half a
                    // second with a DOTween tween, then locked, and the tutorial is marked as
                    // passed.
                    GetComponent<Slider>().DOValue(0.5f, 0.5f);
                    GetComponent<Slider>().interactable = false;
                    TutorialMgr.GetComponent<TutorialManagerScript>().tutorial2 = true;
                    if (TutorialMgr.GetComponent<TutorialManagerScript>().tutorial) {
                        TutorialMgr.GetComponent<TutorialManagerScript>().FadeOut();
                    }
                    TutorialMgr.GetComponent<TutorialManagerScript>().tutorial = false;
                }
            }
        }

        //for cheat codes
        if (Input.GetKeyDown(KeyCode.A)) {
            // "Untagged" removes the bar from the Primary/Bar logic in valueChanged and
            // OnPointerDown. Setting 0.5 puts it in the band.
            gameObject.tag = "Untagged";
            GetComponent<Slider>().value = 0.5f;
        }

        // Clears winZone whenever the value is at or past either edge. This still applies while
        // winCheck is false, so a bar can lose the solved state during a touch but not gain it.
        if (GetComponent<Slider>().value <= minValue || GetComponent<Slider>().value >= maxValue) {
            winZone = false;
        }

        
        // Levels 1 and 2 test the band at all times. Later levels test it only while no finger
        // touches the screen.
        if (BarMgr.GetComponent<BarManager>().levelCounter == 1 || BarMgr.GetComponent<BarManager>().levelCounter == 2) {
            winCheck = true;
        } else if (Input.touchCount > 0) {
            winCheck = false;
        } else {
            winCheck = true;
        }

        // Inclusive test. For example, 0.51 counts as solved and 0.52 does not.
        if (winCheck) {
            if (GetComponent<Slider>().value >= minValue && GetComponent<Slider>().value <= maxValue) {
                winZone = true;
            } else {
                winZone = false;
            }
        }
        
    }

    /// <summary>
    /// The parameter is the link's number, 1, 2 or 3. Any other number changes nothing.
    /// </summary>
    void ChangePressedToGrey(int barNumber) {
        // Links are non-interactable during a drag, so the disabled color is the one shown. Grey
        // marks the link that is blocking the move.
        Color greyColor = new Color(0.25f, 0.25f, 0.25f, 0.75f);

        if (Bar1 != null && barNumber == 1) {
            bar1Color = Bar1.colors;
            bar1Color.disabledColor = greyColor;
            Bar1.colors = bar1Color;
        }
        if (Bar2 != null && barNumber == 2) {
            bar2Color = Bar2.colors;
            bar2Color.disabledColor = greyColor;
            Bar2.colors = bar2Color;
        }
        if (Bar3 != null && barNumber == 3) {
            bar3Color = Bar3.colors;
            bar3Color.disabledColor = greyColor;
            Bar3.colors = bar3Color;
        }
    }
    /// <summary>
    /// Undoes ChangePressedToGrey by resetting the link's disabled color to its pressed color at
    /// alpha 0.5, the same look OnPointerDown gives a link. Numbers other than 1, 2 or 3 change
    /// nothing.
    /// </summary>
    void ChangePressedBack(int barNumber) {

        if (Bar1 != null && barNumber == 1) {
            bar1Color = Bar1.colors;
            Color disabledColor = bar1Color.pressedColor;
            disabledColor.a = 0.5f;
            bar1Color.disabledColor = disabledColor;
            Bar1.colors = bar1Color;
        }
        if (Bar2 != null && barNumber == 2) {
            bar2Color = Bar2.colors;
            Color disabledColor = bar2Color.pressedColor;
            disabledColor.a = 0.5f;
            bar2Color.disabledColor = disabledColor;
            Bar2.colors = bar2Color;
        }
        if (Bar3 != null && barNumber == 3) {
            bar3Color = Bar3.colors;
            Color disabledColor = bar3Color.pressedColor;
            disabledColor.a = 0.5f;
            bar3Color.disabledColor = disabledColor;
            Bar3.colors = bar3Color;
        }
    }
}
