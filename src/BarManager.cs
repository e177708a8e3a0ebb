using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the level loop: deals the level table's row in play once the saved state is loaded, sees the
/// win when every shown bar is in its win zone, moves on once the win chord is over, and steps
/// between the levels reached.
/// </summary>
public class BarManager : MonoBehaviour {
    // level is the table's row in play (1-based); levelCounter the level number shown and counted,
    // which goes on past the table's last row while that row is played again.
    public int level = 1;
    public int levelCounter = 1;
    public int currentFrequency;
    public bool loaded;
    public int[] levelAdjust;

    public GameObject[] bars;
    public TextMeshProUGUI levelText;
    public GameObject TimeMgr;
    public GameObject TutorialMgr;
    public GameObject AnimationMgr;
    public GameObject PlayerMgr;
    public GameObject BarAnimator;

    bool started;
    bool playing;
    int chosenLevel = 1;
    float[] startValues;

    void Update() {
        if (loaded && !started && LevelManagerScript.levels.Count > 0) {
            started = true;
            StartLevel();
        }

        if (playing && AllInWinZone()) {
            Win();
        }
    }

    bool AllInWinZone() {
        for (int i = 0; i < bars.Length; i++) {
            if (bars[i].activeSelf && !bars[i].GetComponent<BarLogic>().winZone) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shows the row's bars, solved at 0.5 with their link counts, deals the chord's notes, then lets
    /// each bar pick its links and its start offset. Where the bars then stand is the level's start.
    /// </summary>
    void StartLevel() {
        LevelLogic row = LevelManagerScript.levels[level - 1];
        int[] links = { row.bar0, row.bar1, row.bar2, row.bar3, row.bar4, row.bar5, row.bar6, row.bar7, row.bar8, row.bar9, row.bar10, row.bar11, row.bar12, row.bar13 };

        for (int i = 0; i < bars.Length; i++) {
            BarLogic bar = bars[i].GetComponent<BarLogic>();
            bars[i].SetActive(links[i] >= 0);
            bar.enabled = true;
            bars[i].tag = "Bar";
            bars[i].GetComponent<Slider>().interactable = true;
            bar.connections = Mathf.Max(links[i], 0);
            bar.currentConnected = 0;
            bars[i].GetComponent<Slider>().value = 0.5f;
            bar.prevValue = 0.5f;
        }

        currentFrequency = row.chord;
        chordManagerScript.Instance.currentChord = currentFrequency;
        chordManagerScript.Instance.GetCurrentClips();

        startValues = new float[bars.Length];
        for (int i = 0; i < bars.Length; i++) {
            if (bars[i].activeSelf) {
                bars[i].GetComponent<BarLogic>().InitializeLevel();
            }
        }
        for (int i = 0; i < bars.Length; i++) {
            startValues[i] = bars[i].GetComponent<Slider>().value;
        }
        SetBackToStartDone();

        TimeMgr.GetComponent<TimeManagerScript>().TimerStart();
        chosenLevel = levelCounter;
        levelText.text = "" + levelCounter;
        TutorialMgr.GetComponent<TutorialManagerScript>().tutorial = levelCounter <= 2 && !PlayerPrefs.HasKey("Tutorial");
        playing = true;
    }

    // Until the next level is dealt, the bars' own rules stop too: they would read the next
    // level's counter against this level's solved bars.
    void Win() {
        playing = false;
        foreach (GameObject bar in bars) bar.GetComponent<BarLogic>().enabled = false;
        TimeMgr.GetComponent<TimeManagerScript>().TimerPause();
        chordManagerScript.Instance.winSoundPlay();
        BarAnimator.GetComponent<BarAnimation>().WinFadeAnimations();
        AnimationMgr.GetComponent<AnimationManager>().NextColor();

        TutorialManagerScript tutorials = TutorialMgr.GetComponent<TutorialManagerScript>();
        tutorials.tutorial = false;
        tutorials.tutorial2 = false;
        tutorials.FadeOut();

        levelCounter++;
        level = Mathf.Min(level + 1, LevelManagerScript.levels.Count);

        PlayerManagerScript player = PlayerMgr.GetComponent<PlayerManagerScript>();
        player.SaveState();
        player.SaveAnalytics();
        player.RateMe();

        StartCoroutine("NextLevel");
    }

    // The win chord clears the bars' clips when it is over.
    IEnumerator NextLevel() {
        while (chordManagerScript.Instance.activeBars[0].GetComponent<AudioSource>().clip != null) {
            yield return null;
        }
        StartLevel();
    }

    public void IncreaseLevels() {
        chosenLevel = Mathf.Min(chosenLevel + 1, PlayerPrefs.GetInt("HighestLevel", 1));
        levelText.text = "" + chosenLevel;
    }

    public void DecreaseLevels() {
        chosenLevel = Mathf.Max(chosenLevel - 1, 1);
        levelText.text = "" + chosenLevel;
    }

    public void IncreaseUp() {
        StartCoroutine("PlayChosenLevel");
    }

    public void DecreaseUp() {
        StartCoroutine("PlayChosenLevel");
    }

    // Waits a frame, so the button's click that comes after pointer-up still counts.
    IEnumerator PlayChosenLevel() {
        yield return null;
        levelCounter = chosenLevel;
        level = Mathf.Min(chosenLevel, LevelManagerScript.levels.Count);
        StartLevel();
    }

    public void SetBackToStart() {
        for (int i = 0; i < bars.Length; i++) {
            if (bars[i].activeSelf) {
                bars[i].GetComponent<Slider>().DOValue(startValues[i], 0.5f);
            }
        }
    }

    /// <summary>
    /// The bars stand at the level's start, which becomes the start of every drag, and the handles go
    /// back on their bars.
    /// </summary>
    public void SetBackToStartDone() {
        for (int i = 0; i < bars.Length; i++) {
            bars[i].GetComponent<Slider>().value = startValues[i];
            bars[i].GetComponent<BarLogic>().prevValue = startValues[i];
            bars[i].GetComponent<BarLogic>().ActualDrag.GetComponent<TouchScript>().setPosition();
        }
    }

    public void ResetStatic() {
        level = 1;
        levelCounter = 1;
        StartLevel();
    }
}
