/*
 * Exercises the prototype scenes, the two-slider scene, the tone output and the benchmark spawner
 * through the same commands as the game tests. Bars are moved by pointer commands: move onto the
 * bar, press, move to a target height, give it three seconds to follow, then release. Slider tests
 * set values directly and keep prevValue in step, and the tone test reads the written WAV file
 * back as samples.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrototypeTests : Play {
    static Transform Bar(int number) => Find("Bar " + number).transform;

    static void DragBar(int number, float y) {
        Vector3 bar = Bar(number).position;
        Do($"mouse {bar.x} {bar.y}", "down", $"mouse {bar.x} {y}", "wait 3", "up");
    }

    [Fact]
    public void CentringTheBarsWinsAndTheNextLevelShowsOneMoreBar() {
        Load("prototype");
        // Level 1 is shown after 1.1 seconds; dragging bar 1 to height 0 centres it and wins.
        Do("wait 1.1");
        Assert.Equal("1", Shown("Level"));
        DragBar(1, 0);
        Do("wait 1");

        Assert.Equal("2", Shown("Level"));
        Assert.Equal(new[] { "Bar 1", "Bar 2" }, GameObject.FindGameObjectsWithTag("Bar").Select(b => b.name));
    }

    /// <summary>
    /// Bar 2 follows bar 1 with the factor 1 and is 0.5 from the cap: a pointer 1 past bar 1 stops
    /// bar 2 at the cap, and bar 1 halfway.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void ALinkedBarStopsAtTheCapItWouldPass(float side) {
        Load("prototype");
        Do("wait 1.1");
        BarController dragged = Bar(1).GetComponent<BarController>();
        // Bar 1's links are replaced by a single link to bar 2 with factor 1, and bar 2 is shown.
        dragged.Bar1 = Bar(2);
        dragged.Bar2 = null;
        dragged.magnitudeBar1 = 1;
        Bar(2).gameObject.SetActive(true);
        Bar(1).position = new Vector3(-4, 0);
        Bar(2).position = new Vector3(-2, 2.5f * side);

        // The pointer moves by side; bar 2 would go from 2.5 to 3.5 times side but stops at 3, so
        // it and bar 1 each move only 0.5.
        Do("mouse -4 0", "down", "mouse -4 " + side, "wait 3", "up");
        Assert.Equal(3 * side, Bar(2).position.y, 2);
        Assert.Equal(0.5f * side, Bar(1).position.y, 2);
    }

    [Fact]
    public void BringingBothKeysIntoTheirKeyholesStartsTheNextLevel() {
        Load("prototype keyhole");
        // Movement is set to BarAlone before the 1.1-second start; this scene opens on level 2,
        // and each drag target is clamped to -3..3, the heights the cap test shows the bars
        // stopping at.
        Find("Master").GetComponent<Master>().movement = MovementType.BarAlone;
        Do("wait 1.1");
        Assert.Equal("2", Shown("Level"));
        Assert.False(Find("Keyhole 2").GetComponent<KeyholeController>().isWin);
        DragBar(1, Mathf.Clamp(Find("Keyhole 1").transform.position.y, -3, 3));
        Assert.True(Find("Keyhole 1").GetComponent<KeyholeController>().isWin);
        DragBar(2, Mathf.Clamp(Find("Keyhole 2").transform.position.y, -3, 3));
        Do("wait 0.7");

        Assert.Equal("3", Shown("Level"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bar").Length);
    }

    static Slider Slider(int number) => Find("Slider " + number).GetComponent<Slider>();

    static void SetSliders(float first, float second) {
        Slider(1).value = first;
        Slider(2).value = second;
        // Only slider 1 is dragged, so only its prevValue is set to match.
        Slider(1).GetComponent<SliderControls>().prevValue = first;
    }

    [Fact]
    public void DraggingASliderMovesTheOtherByItsFactor() {
        Load("sliders");
        SetSliders(0.5f, 0.3f);
        // A move of +0.2 on slider 1 moves slider 2 by +0.1, from 0.3 to 0.4, a factor of 0.5.
        Do("drag Slider 1 0.7");
        Assert.Equal(0.7f, Slider(1).value, 3);
        Assert.Equal(0.4f, Slider(2).value, 3);
    }

    [Fact]
    public void ASliderMoveThatWouldPushTheOtherPastItsEndSnapsBack() {
        Load("sliders");
        SetSliders(0.5f, 0.9f);
        // Moving slider 1 by +0.3 would push slider 2 by +0.15 to 1.05; instead slider 2 stays
        // below 1 and slider 1 ends short of 0.8, with its move still twice slider 2's.
        Do("drag Slider 1 0.8");
        Assert.True(Slider(2).value < 1);
        Assert.Equal(0.5f + (Slider(2).value - 0.9f) * 2, Slider(1).value, 3);
        Assert.True(Slider(1).value < 0.8f);
    }

    /// <summary>At the device's own rate, and still in tune after the tone has played a while.</summary>
    [Theory]
    [InlineData(44100)]
    [InlineData(48000)]
    public void TheToneIsA440HertzSine(int sampleRate) {
        AudioOutput.sampleRate = sampleRate;
        Load("sliders");
        string file = Path.Combine(Path.GetTempPath(), "bars-tests-tone.wav");
        // The first, ten-second render is not checked, so the one-second file checked below comes
        // after the tone has been running.
        Commands.Run("audio 10 " + file);
        Assert.Equal("wrote " + file + "\n", Commands.Run("audio 1 " + file));

        byte[] wav = File.ReadAllBytes(file);
        // The 44-byte header is skipped and each 4-byte frame's first 16-bit value is read as the
        // left sample; one second holds sampleRate samples, 440 upward zero crossings and a peak
        // just under full scale.
        short[] left = Enumerable.Range(0, (wav.Length - 44) / 4).Select(i => BitConverter.ToInt16(wav, 44 + i * 4)).ToArray();
        Assert.Equal(sampleRate, left.Length);
        Assert.Equal(440, Enumerable.Range(1, left.Length - 1).Count(i => left[i - 1] < 0 && left[i] >= 0));
        Assert.InRange(left.Max(), 32700, 32767);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void BenchmarkSpawnsTwelveAtSigns(int spawnType) {
        Load("benchmark " + spawnType);
        // Spawn type 0 makes TextMeshPro texts and type 1 TextMesh texts; either way exactly
        // twelve read @.
        string[] texts = Engine.Objects.Select(o => spawnType == 0 ? o.GetComponent<TMPro.TextMeshPro>()?.text : o.GetComponent<TextMesh>()?.text).Where(t => t != null).ToArray();
        Assert.Equal(Enumerable.Repeat("@", 12), texts);
    }
}
