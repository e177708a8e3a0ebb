/*
 * Turns each typed line into engine input and frames. The first word picks the command, a name is
 * made of the words between it and a trailing number, and numbers parse with invariant culture.
 * Presses and drags set Input's mouse button and position and fire an object's PointerHooks, drag
 * handlers and onClick in Unity's order. They end with Engine.Frame, so the scene reacts before
 * the next line runs. Show lists the visible state of active objects, and audio saves AudioOutput
 * samples as a 16-bit stereo WAV. Parse failures are thrown as exceptions, not reported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: frames to run, the screen to print, and presses, drags and keys
/// sent as the engine's event system would send them. A name may hold spaces; a number ends the line.
/// </summary>
public static class Commands {
    public const string Help = "wait S | show | click NAME | hold NAME S | drag NAME V | key K | mouse X Y | down | up | audio S FILE";

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Run(string line) {
        // Runs of spaces collapse, so an empty or blank line gives no words and falls to the null
        // case below.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // These are the words between the command and the last word, for commands that end in a
        // number: "hold Slider A 2" gives "Slider A" and 2 seconds. With fewer than three words
        // the name is empty.
        string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
        switch (words.FirstOrDefault()) {
            case null: return "";
            // A missing number throws IndexOutOfRangeException, and text that is not a number
            // throws FormatException.
            case "wait": Engine.Run(Number(words[1])); return "";
            case "show": return Show();
            // Click has no trailing number, so every word after the command is the name: "click
            // Level 1" presses the button named "Level 1".
            case "click": return Press(string.Join(" ", words.Skip(1)), 0);
            case "hold": return Press(name, Number(words.Last()));
            case "drag": return Drag(name, Number(words.Last()));
            // Key names match KeyCode members, ignoring case, and an unknown name throws
            // ArgumentException. One frame lets the scene see the press.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); Engine.Frame(); return "";
            // This only moves the pointer; no frame runs until the next command that runs one.
            case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2])); return "";
            case "down":
            // Both words share one branch: "down" sets the button and "up" clears it.
            case "up": Input.SetMouseButton(words[0] == "down"); Engine.Frame(); return "";
            // The first argument goes to AudioOutput.Read, and the returned samples are written to
            // the file named by the second.
            case "audio": WriteWav(words[2], AudioOutput.Read(Number(words[1]))); return "wrote " + words[2] + "\n";
            default: return "commands: " + Help + "\n";
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same in any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Presses the button, keeps it down (a frame, or the given seconds), releases it and clicks it:
    /// pointer down, up, then click, as Unity orders them.
    /// </summary>
    static string Press(string name, float seconds) {
        // GameObject.Find returns only active objects, so a button on a hidden panel reports as
        // missing.
        GameObject o = GameObject.Find(name);
        if (o == null) return "no active object " + name + "\n";
        Button button = o.GetComponent<Button>();
        Image image = o.GetComponent<Image>();
        // A press on an object with no Button, a button that is not interactable, or an Image that
        // ignores raycasts does nothing and prints nothing.
        if (button == null || !button.interactable || (image != null && !image.raycastTarget)) return "";
        PointerHooks hooks = o.GetComponent<PointerHooks>();
        Input.SetMouseButton(true);
        hooks?.down.Invoke();
        // The button is held for at least one frame's time: click and "hold NAME 0" pass 0 and get
        // Time.deltaTime.
        Engine.Run(Math.Max(seconds, Time.deltaTime));
        Input.SetMouseButton(false);
        hooks?.up.Invoke();
        // The click follows the release, so listeners on up run before onClick. A frame then lets
        // their effects show.
        button.onClick.Invoke();
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// Drags bar or slider NAME so its value becomes V: presses on its handle (or on it), moves the
    /// pointer over five frames and releases. While the settings block is a raycast target it is on
    /// top, and the press lands on it.
    /// </summary>
    static string Drag(string name, float value) {
        GameObject target = GameObject.Find(name);
        if (target == null) return "no active object " + name + "\n";
        GameObject block = GameObject.Find("Block");
        // While Block takes raycasts, the drag becomes a click on Block and nothing is dragged.
        if (block != null && block.GetComponent<Image>().raycastTarget) return Press("Block", 0);

        // The first child, in Engine.Objects order, that carries an IDragHandler is what gets
        // pressed, such as a bar's handle. A target with no such child is pressed itself.
        GameObject pressed = Engine.Objects.FirstOrDefault(o => o.transform.parent == target.transform && o.GetComponent<IDragHandler>() != null) ?? target;
        PointerHooks hooks = pressed.GetComponent<PointerHooks>();
        // One event object serves the begin, every drag step and the end.
        PointerEventData data = new PointerEventData();
        // The slider's value maps linearly onto its height, with 0.5 at its centre. For a bar at y
        // 0 that is 800 high and at value 0.2, the pointer starts at 0 + (0.2 − 0.5) × 800 = −240,
        // and V 0.8 ends it at 240. The target must carry a Slider, since its current value sets
        // the start.
        float height = ((RectTransform)target.transform).sizeDelta.y;
        float from = target.transform.position.y + (target.GetComponent<Slider>().value - 0.5f) * height;
        float to = target.transform.position.y + (value - 0.5f) * height;

        Input.mousePosition = new Vector3(pressed.transform.position.x, from);
        Input.SetMouseButton(true);
        hooks?.down.Invoke();
        foreach (IBeginDragHandler handler in pressed.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        // A frame passes between the begin and the first move.
        Engine.Frame();
        for (int step = 1; step <= 5; step++) {
            // Each step covers a fifth of the way. From −240 to 240 the pointer stands at −144,
            // −48, 48, 144 and finally exactly 240.
            Input.mousePosition = new Vector3(pressed.transform.position.x, from + (to - from) * step / 5);
            foreach (IDragHandler handler in pressed.GetComponents<IDragHandler>()) handler.OnDrag(data);
            hooks?.drag.Invoke();
            Engine.Frame();
        }
        // The release runs in this order: button up, end-drag handlers, the up hook, then a frame.
        Input.SetMouseButton(false);
        foreach (IEndDragHandler handler in pressed.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        hooks?.up.Invoke();
        Engine.Frame();
        return "";
    }

    /// <summary>A line per active object that shows something, then the screen's orientation.</summary>
    static string Show() {
        StringBuilder screen = new StringBuilder();
        // Objects come in Engine.Objects order. Inactive ones, and ones under an inactive parent,
        // are left out.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy)) {
            List<string> parts = new List<string>();
            Slider slider = o.GetComponent<Slider>();
            TMP_Text text = o.GetComponent<TMP_Text>();
            TextMesh mesh = o.GetComponent<TextMesh>();
            Image image = o.GetComponent<Image>();
            Button button = o.GetComponent<Button>();
            AudioSource audio = o.GetComponent<AudioSource>();
            Collider2D box = o.GetComponent<Collider2D>();
            // The value is shown to three decimals and marked locked when the slider is not
            // interactable.
            if (slider != null) parts.Add(FormattableString.Invariant($"value {slider.value:0.000}") + (slider.interactable ? "" : " locked"));
            if (text != null) parts.Add("text \"" + text.text + "\"");
            if (mesh != null) parts.Add("text \"" + mesh.text + "\"");
            // Alpha is shown to two decimals, followed by the colour only when it is not white.
            if (image != null) parts.Add(FormattableString.Invariant($"alpha {image.color.a:0.00}") + Colour(image.color));
            if (button != null) parts.Add(button.interactable ? "button on" : "button off");
            if (audio != null) parts.Add(FormattableString.Invariant($"audio {(audio.clip == null ? "none" : audio.clip.name)} volume {audio.volume:0.00} pitch {audio.pitch:0.00}") + (audio.isPlaying ? " playing" : ""));
            if (box != null) parts.Add(box.isTrigger ? "trigger" : "collider");
            // Scale is listed only when it differs from (1, 1, 1).
            if (o.transform.localScale != new Vector3(1, 1, 1)) parts.Add("scale " + o.transform.localScale);
            // An object with nothing listed, such as a bare position marker, gets no line.
            if (parts.Count > 0) screen.AppendLine(o.name + ": " + string.Join(", ", parts) + ", at " + o.transform.position);
        }
        // The orientation line always comes last, even when no object is listed.
        return screen.AppendLine("Screen: " + Screen.orientation).ToString();
    }

    /// <summary>
    /// Pure white prints nothing. Otherwise each channel is scaled to 0–255, truncated and written
    /// in hex, with alpha ignored: (0.2, 0.4, 0.8) gives #3366CC.
    /// </summary>
    static string Colour(Color c) => c.r == 1 && c.g == 1 && c.b == 1 ? "" : $" colour #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";

    /// <summary>
    /// Writes a 44-byte PCM header, then the samples. Each float is clamped to −1..1, scaled by
    /// 32767 and truncated toward zero, so 0.5 becomes 16383. BinaryWriter writes little-endian, as
    /// WAV expects. The header declares two channels, so the samples are read as interleaved stereo
    /// pairs.
    /// </summary>
    static void WriteWav(string path, float[] samples) {
        using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
            // The u8 literals write raw ASCII bytes, whereas Write(string) would add a length
            // prefix.
            w.Write("RIFF"u8);
            // The RIFF size is the 36 header bytes that follow this field plus 2 bytes per sample.
            w.Write(36 + samples.Length * 2);
            w.Write("WAVEfmt "u8);
            // The format chunk is 16 bytes: PCM (1), 2 channels, the sample rate, bytes per second
            // at 4 bytes a frame, block align 4, and 16 bits.
            w.Write(16);
            w.Write((short)1);
            w.Write((short)2);
            w.Write(AudioOutput.sampleRate);
            w.Write(AudioOutput.sampleRate * 4);
            w.Write((short)4);
            w.Write((short)16);
            w.Write("data"u8);
            // The data size in bytes is 2 per sample.
            w.Write(samples.Length * 2);
            foreach (float sample in samples) w.Write((short)(Mathf.Clamp(sample, -1, 1) * 32767));
        }
    }
}
