using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level colour: currentColor is the palette entry at colorChanger, which BarManager moves on at
/// each win and PlayerManagerScript saves. The background image takes it.
/// </summary>
public class AnimationManager : MonoBehaviour {
    public Color[] colors;
    public Image background;
    public int colorChanger;
    public Color currentColor;

    void Update() {
        currentColor = colors[colorChanger];
        background.color = currentColor;
    }

    public void NextColor() {
        colorChanger = (colorChanger + 1) % colors.Length;
    }
}
