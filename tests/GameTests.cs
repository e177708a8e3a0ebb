/*
 * Drives the full game scene through the shared Play helpers and checks what the player would see:
 * level labels, which bars are dealt, bar values and links, note pitch and volume, saved
 * PlayerPrefs keys, panel positions, button states, image alphas and lines printed by the
 * analytics, billing and sign-in services. Most tests seed saved progress with StartAt or load a
 * fresh level one, then issue drag, click, key, hold and wait commands, so each timing assertion
 * depends on the waits before it. Two tests read the level table and the chord manager directly to
 * check their data rules across every row or chord.
 */
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play {
    [Fact]
    public void StartRestoresProgressAndDealsTheLevelWithTheTimerRunning() {
        // ColorChanger 2 is the saved colour step, which the last assertion ties to the background
        // colour #4CB266.
        PlayerPrefs.SetInt("ColorChanger", 2);
        StartAt(3);
        // The timer runs from the deal, so two seconds of waiting show as 00:00:02.
        Do("wait 2");

        Assert.Equal("3", Shown("Level"));
        Assert.Equal(new[] { "Slider E", "Slider G", "Slider I" }, ShownBars);
        Assert.All(ShownBars, name => Assert.NotNull(Find(name).GetComponent<AudioSource>().clip));
        Assert.Equal("00:00:02", Shown("Timer"));
        Assert.Contains("Background: alpha 1.00 colour #4CB266", Commands.Run("show"));
    }

    /// <summary>Level 2, where Slider E is linked to Slider H: the factor and both values set.</summary>
    static void LinkEToH(float factor, float e, float h) {
        // Values are set directly rather than by a drag, so prevValue is set to match E, and
        // setPosition on the ActualDrag handle's TouchScript is called only after both values are
        // in place.
        StartAt(2);
        BarLogic logic = Bar("E").GetComponent<BarLogic>();
        // Relies on level 2's deal giving E the link to H as its first link; only the factor is
        // then overwritten.
        Assert.Equal(Bar("H"), logic.Bar1);
        logic.magnitudeBar1 = factor;
        Bar("E").value = e;
        Bar("H").value = h;
        logic.prevValue = e;
        logic.ActualDrag.GetComponent<TouchScript>().setPosition();
    }

    [Fact]
    public void DraggingABarMovesItsLinkedBarByTheFactor() {
        // E goes from 0.3 to 0.2, a move of -0.1; with factor 0.5 H moves -0.05, from 0.6 to 0.55,
        // and the single drag counts as one tap.
        LinkEToH(0.5f, 0.3f, 0.6f);
        Do("drag Slider E 0.2");

        Assert.Equal(0.2f, Bar("E").value, 3);
        Assert.Equal(0.55f, Bar("H").value, 3);
        Assert.Equal("1", Shown("Taps"));
    }

    /// <summary>
    /// Each row puts H at an end it would be pushed past: with factor -0.5 and H at 0, dragging E
    /// from 0.3 to 0.4 would move H by -0.05 below 0, so E must stay at 0.3 and H exactly at its
    /// end.
    /// </summary>
    [Theory]
    [InlineData(0.5f, 0f, 0.2f)]
    [InlineData(0.5f, 1f, 0.4f)]
    [InlineData(-0.5f, 0f, 0.4f)]
    [InlineData(-0.5f, 1f, 0.2f)]
    public void ALinkedBarAtTheEndItWouldBePushedPastHoldsTheDragBack(float factor, float end, float target) {
        LinkEToH(factor, 0.3f, end);
        Do("drag Slider E " + target);

        Assert.Equal(0.3f, Bar("E").value, 3);
        Assert.Equal(end, Bar("H").value);
    }

    [Fact]
    public void PressingABarSoundsItsNoteInTuneAtTheMiddleAndReleaseSilencesIt() {
        Load("game");
        PointerHooks hooks = Find("Handle E").GetComponent<PointerHooks>();
        AudioSource note = Bar("E").GetComponent<AudioSource>();

        // The handle's pointer hooks are invoked directly, as a press and a release would. Level
        // one's E starts at 0.875 and the note then has pitch 1.375; only with E at the middle,
        // 0.5, is the pitch exactly 1.
        hooks.down.Invoke();
        Do("wait 0.1");
        Assert.True(note.isPlaying);
        Assert.Equal(1f, note.volume);
        Assert.Equal(1.375f, note.pitch, 3);
        Bar("E").value = 0.5f;
        Do("wait 0.1");
        Assert.Equal(1f, note.pitch, 3);
        hooks.up.Invoke();
        // Release is checked by the volume falling to 0.
        Assert.Equal(0f, note.volume);

        // The Audio Manager's source stays silent until the menu is clicked.
        Assert.False(Find("Audio Manager").GetComponent<AudioSource>().isPlaying);
        Do("click Menu");
        Assert.True(Find("Audio Manager").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WinningPlaysTheChordAndFadeSavesAndDealsTheNextLevel() {
        Load("game");
        // Dragging level one's only bar to the middle wins; half a second later the analytics line
        // with one tap has been printed and the saved counters have advanced.
        Do("drag Slider E 0.5", "wait 0.5");

        Assert.Contains("analytics: level completed {current level: 2, highest level: 2, time to complete: ", Printed);
        Assert.Contains("number of taps: 1}", Printed);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCounter"));
        // ColorChanger starts unset, read as 0, and the win steps it to 1, giving the background
        // #CC4C4C.
        Assert.Equal(1, PlayerPrefs.GetInt("ColorChanger"));
        Assert.True(Bar("E").GetComponent<AudioSource>().volume > 0.5f);
        Assert.True(Alpha("Down Bar 1") > 0);
        Assert.Contains("Background: alpha 1.00 colour #CC4C4C", Commands.Run("show"));

        // The label still reads 1 at 2.7 seconds after the drag and reads 2 by 2.9 seconds, when
        // level 2 is dealt with E interactable again.
        Do("wait 2.2");
        Assert.Equal("1", Shown("Level"));
        Do("wait 0.2");
        Assert.Equal("2", Shown("Level"));
        Assert.Equal(new[] { "Slider E", "Slider H" }, ShownBars);
        Assert.True(Bar("E").interactable);
    }

    [Fact]
    public void EveryFifthLevelHasTheLongerWinChord() {
        // After key A, level 5 still shows at five seconds and level 6 by 5.5 seconds, longer than
        // the under three seconds level one takes in the test above.
        StartAt(5);
        Do("key A", "wait 5");
        Assert.Equal("5", Shown("Level"));
        Do("wait 0.5");
        Assert.Equal("6", Shown("Level"));
    }

    [Theory]
    [InlineData(5, -1, true)]
    [InlineData(5, 0, true)]
    [InlineData(5, 1, false)]
    [InlineData(4, -1, false)]
    public void TheRatePromptComesOnReachingLevelSixUnlessRated(int level, int rated, bool prompted) {
        // Rated -1 leaves the key unset; unset or 0 still prompts on the step from 5 to 6, 1
        // suppresses it, and the step from 4 to 5 with no key does not prompt.
        if (rated >= 0) PlayerPrefs.SetInt("Rated", rated);
        StartAt(level);
        Do("key A", "wait 0.1");
        Assert.Equal(prompted, Printed.Contains("rate prompt shown"));
    }

    [Fact]
    public void KeyACentresTheBarsAndWinsWithoutLoweringTheHighestLevel() {
        StartAt(3);
        // HighestLevel is raised above the level played, so the win from 3 to 4 must not overwrite
        // it with 4.
        PlayerPrefs.SetInt("HighestLevel", 10);
        // Key A sets every dealt bar to 0.5 at once, which counts as solving the level.
        Do("key A");

        Assert.All(ShownBars.Select(name => Find(name).GetComponent<Slider>()), bar => Assert.Equal(0.5f, bar.value));
        Do("wait 0.1");
        Assert.Equal(4, PlayerPrefs.GetInt("LevelCounter"));
        Assert.Equal(10, PlayerPrefs.GetInt("HighestLevel"));
    }

    [Fact]
    public void LevelOneShowsTheDragHint() {
        Load("game");
        // By 3.7 seconds after loading, level one's drag hint is fully opaque.
        Do("wait 3.7");
        Assert.Equal(1f, Alpha("Hint 1"));
    }

    [Fact]
    public void LevelTwoTeachesSliderEThenSliderH() {
        StartAt(2);
        Do("wait 0.1");
        // On level 2 only E can move at first; once E is centred it locks and H unlocks, and Hint
        // 2 appears within the next three seconds.
        Assert.False(Bar("H").interactable);

        Do("drag Slider E 0.5", "wait 0.6");
        Assert.Equal(0.5f, Bar("E").value, 3);
        Assert.False(Bar("E").interactable);
        Assert.True(Bar("H").interactable);
        Do("wait 3");
        Assert.True(Alpha("Hint 2") > 0);

        // Centring H finishes the level, so level 3 is dealt within three seconds.
        Do("drag Slider H 0.5", "wait 3");
        Assert.Equal("3", Shown("Level"));
    }

    [Fact]
    public void LevelThreeTapsOnTheMenuUntilTheMenuOpens() {
        StartAt(3);
        Do("wait 2.1");
        // The burst is fully shown by 2.1 seconds; clicking Menu saves the Tutorial key, and three
        // seconds later the burst has faded out.
        Assert.Equal(1f, Alpha("Hint 3 Burst"));

        Do("click Menu");
        Assert.True(PlayerPrefs.HasKey("Tutorial"));
        Do("wait 3");
        Assert.Equal(0f, Alpha("Hint 3 Burst"));
    }

    [Fact]
    public void MenuAndSettingsPanelsSlideInAndOut() {
        Load("game");
        // The first Reset click comes before the menu is open. Each slide gets 0.8 seconds to
        // reach its end marker; while the menu is open Menu is disabled and Reset enabled, and
        // clicking Block swaps them back.
        Do("click Reset", "click Menu", "wait 0.8");
        Assert.Equal(Find("Menu End").transform.position, Find("Menu Panel").transform.position);
        Assert.True(Find("Reset").GetComponent<Button>().interactable);
        Assert.False(Find("Menu").GetComponent<Button>().interactable);

        Do("click Block", "wait 0.8");
        Assert.Equal(Find("Menu Start").transform.position, Find("Menu Panel").transform.position);
        Assert.True(Find("Menu").GetComponent<Button>().interactable);
        Assert.False(Find("Reset").GetComponent<Button>().interactable);

        Do("click Menu", "wait 0.8", "click Settings", "wait 0.8");
        Assert.Equal(Find("Settings End").transform.position, Find("Settings Panel").transform.position);
        // A drag while Settings is open closes the panel and leaves E at level one's start value
        // 0.875.
        Do("drag Slider E 0.5", "wait 1.1");
        Assert.Equal(Find("Settings Start").transform.position, Find("Settings Panel").transform.position);
        Assert.Equal(0.875f, Bar("E").value);
    }

    [Theory]
    [InlineData(0.2f, "2")]
    [InlineData(0.5f, "4")]
    public void HoldingIncreaseRepeatsAfterAQuarterSecond(float seconds, string level) {
        // HighestLevel 20 leaves room to step up. A 0.2-second hold gives only the press's single
        // step, reaching 2; a 0.5-second hold passes the quarter-second delay and reaches 4, and
        // the manager's levelCounter must match the label.
        PlayerPrefs.SetInt("HighestLevel", 20);
        Load("game");
        Do("click Menu", "wait 0.8", "hold Increase " + seconds, "wait 0.1");

        Assert.Equal(level, Shown("Level"));
        Assert.Equal(int.Parse(level), Manager.levelCounter);
    }

    [Fact]
    public void LevelStepsStayBetweenOneAndTheHighestLevelReached() {
        StartAt(3);
        // Level 3 is both current and highest, so Increase stays at 3; the third Decrease finds
        // level 1 and stays there, and level 1 is dealt with Slider E alone.
        Do("click Menu", "wait 0.8", "click Increase");
        Assert.Equal("3", Shown("Level"));
        Do("click Decrease", "click Decrease", "click Decrease");
        Assert.Equal("1", Shown("Level"));
        Assert.Equal(new[] { "Slider E" }, ShownBars);
    }

    [Fact]
    public void ResetSlidesTheBarsBackToTheLevelsStart() {
        StartAt(3);
        // Start values are captured before G is dragged; Reset gets 0.6 seconds to slide the bars
        // back, and G's prevValue must return to its start value as well.
        float[] start = ShownBars.Select(name => Find(name).GetComponent<Slider>().value).ToArray();
        Do("drag Slider G 0.1", "click Menu", "wait 0.8", "click Reset", "wait 0.6");

        Assert.Equal(start, ShownBars.Select(name => Find(name).GetComponent<Slider>().value));
        Assert.Equal(start[1], Bar("G").GetComponent<BarLogic>().prevValue);
    }

    [Fact]
    public void LevelOneButtonGoesBackToLevelOne() {
        StartAt(3);
        // Level 1 deals its single bar at 0.875.
        Do("click Menu", "wait 0.8", "click Level 1");
        Assert.Equal("1", Shown("Level"));
        Assert.Equal(new[] { "Slider E" }, ShownBars);
        Assert.Equal(0.875f, Bar("E").value);
    }

    [Fact]
    public void OrientationIsSavedAndAppliedAtTheNextStart() {
        Load("game");
        // Landscape saves the choice and widens the bars to a preferred width of 400. The screen
        // is forced back to portrait before reloading, so the next Load must reapply the saved
        // orientation, seen here on Slider A.
        Do("click Landscape");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(400, Bar("E").GetComponent<LayoutElement>().preferredWidth);

        Screen.orientation = ScreenOrientation.Portrait;
        Load("game");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(400, Bar("A").GetComponent<LayoutElement>().preferredWidth);

        Do("click Portrait");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal("Portrait", PlayerPrefs.GetString("Orientation"));
    }

    [Fact]
    public void SigningInBrightensTheSettingButtons() {
        Load("game");
        // Signed out, Leaderboard is dimmed to 0.2 while Sign In shows 0.75; each Sign In click
        // toggles the state, and after 1.1 seconds Achievements follows it between 0.75 and 0.2.
        Do("wait 1.1");
        Assert.Equal(0.2f, Alpha("Leaderboard"));
        Assert.Equal(0.75f, Alpha("Sign In"));

        Do("click Sign In", "wait 1.1");
        Assert.Contains("sign-in: signed in", Printed);
        Assert.Equal(0.75f, Alpha("Achievements"));
        Do("click Sign In", "wait 1.1");
        Assert.Contains("sign-in: signed out", Printed);
        Assert.Equal(0.2f, Alpha("Achievements"));
    }

    [Fact]
    public void LeaderboardAndAchievementsOpen() {
        Load("game");
        Do("click Leaderboard", "click Achievements", "wait 0.3");
        Assert.Contains("leaderboard shown", Printed);
        Assert.Contains("achievements shown", Printed);
    }

    [Fact]
    public void APurchaseIsRefusedAndOnlyAPaidOneHidesTheButton() {
        Load("game");
        // With Billing.AnswerPaid false the purchase is refused as unpaid and the button stays;
        // once it is true, the next purchase saves BoughtAds as 1 and hides the button.
        Do("click Menu", "wait 0.8", "click Purchase", "wait 0.3");
        Assert.Contains("billing: remove_ads refused, unpaid", Printed);
        Assert.True(Find("Purchase").activeSelf);

        Billing.AnswerPaid = true;
        Do("click Purchase", "wait 0.3");
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtAds"));
        Assert.False(Find("Purchase").activeSelf);
    }

    [Fact]
    public void TheTimerCountsMinutesAndSecondsAndTheTapsCount() {
        StartAt(3);
        // Each drag counts as one tap, and 62 seconds show as 00:01:02.
        Do("drag Slider G 0.4", "drag Slider E 0.4", "wait 62");
        Assert.Equal("2", Shown("Taps"));
        Assert.Equal("00:01:02", Shown("Timer"));
    }

    [Fact]
    public void KeySFadesTheBarsInAndOut() {
        Load("game");
        // Key S fades the bars in, visible at 0.5 seconds, and out again by 2.5 seconds.
        Do("key S", "wait 0.5");
        Assert.True(Alpha("Down Bar 1") > 0);
        Do("wait 2");
        Assert.Equal(0f, Alpha("Down Bar 1"));
    }

    [Fact]
    public void TheLevelTableIsReadWholeAndEachChordHasANoteForEveryBar() {
        Load("game");
        // The table has 21 rows numbered 1 to 21. In each row the bar entries below 0 are not
        // counted, so the count of entries at or above 0 must equal numberOfBars, and the row's
        // chord needs a note for each of those bars.
        Assert.Equal(21, LevelManagerScript.levels.Count);
        Assert.Equal(Enumerable.Range(1, 21), LevelManagerScript.levels.Select(row => row.level));
        foreach (LevelLogic row in LevelManagerScript.levels) {
            int[] bars = { row.bar0, row.bar1, row.bar2, row.bar3, row.bar4, row.bar5, row.bar6, row.bar7, row.bar8, row.bar9, row.bar10, row.bar11, row.bar12, row.bar13 };
            Assert.Equal(row.numberOfBars, bars.Count(links => links >= 0));
            Assert.True(chordManagerScript.Instance.ChordArray[row.chord].notes.Length >= row.numberOfBars);
        }
    }

    /// <summary>Level 21 dealt again after level 20, so each bar picks its links a second time.</summary>
    [Fact]
    public void LinksAreDistinctFactorsAwayFromZeroAndNoBarTakesMoreThanThree() {
        StartAt(21);
        // Stepping down to 20 and back up to 21 deals level 21 again, with all 14 bars.
        Do("click Menu", "wait 0.8", "click Decrease", "click Increase", "wait 0.1");
        Assert.Equal(14, ShownBars.Length);
        foreach (BarLogic bar in ShownBars.Select(name => Find(name).GetComponent<BarLogic>())) {
            float[] factors = { bar.magnitudeBar1, bar.magnitudeBar2, bar.magnitudeBar3 };
            // Every factor, unused link slots included, lies between 0.205 and 0.805 in size, and
            // the three differ pairwise by more than 0.195; the links must be distinct, non-null,
            // not the bar itself, and as many as connections says.
            Assert.All(factors, f => Assert.InRange(Mathf.Abs(f), 0.205f, 0.805f));
            Assert.True(Mathf.Abs(factors[0] - factors[1]) > 0.195f && Mathf.Abs(factors[1] - factors[2]) > 0.195f && Mathf.Abs(factors[0] - factors[2]) > 0.195f);
            Assert.InRange(bar.currentConnected, 0, 3);
            Slider[] links = new[] { bar.Bar1, bar.Bar2, bar.Bar3 }.Where(link => link != null).ToArray();
            Assert.Equal(bar.connections, links.Length);
            Assert.Equal(links.Length, links.Distinct().Count());
            Assert.DoesNotContain(bar.GetComponent<Slider>(), links);
        }
    }

    [Fact]
    public void TheChordsRootKeepsEveryNoteWithinTheClips() {
        Load("game");
        chordManagerScript chords = chordManagerScript.Instance;
        for (int chord = 0; chord < chords.ChordArray.Length; chord++) {
            // Each chord is drawn 200 times under the fixed seed; the root must stay within 1 to
            // 20 minus the chord's last note, and each current note is NoteClips at n + root - 1,
            // so if the last note is 7 the root tops out at 13 and that note's index at 7 + 13 - 1
            // = 19.
            chords.currentChord = chord;
            int[] notes = chords.ChordArray[chord].notes;
            int highestRoot = 0;
            for (int i = 0; i < 200; i++) {
                chords.GetCurrentClips();
                Assert.InRange(chords.rootNote, 1, 20 - notes.Last());
                highestRoot = Mathf.Max(highestRoot, chords.rootNote);
                Assert.Equal(notes.Select(n => chords.NoteClips[n + chords.rootNote - 1]), chords.CurrentNotes);
            }
            // The draws must also reach that highest allowed root at least once.
            Assert.Equal(20 - notes.Last(), highestRoot);
        }
    }
}
