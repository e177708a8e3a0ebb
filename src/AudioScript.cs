using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sounds the bars' dealt notes while they are pressed: in tune (pitch 1) at 0.5 and detuned with the
/// distance from it, the pitch following the active sliders while they move. Also the button click.
/// </summary>
public class AudioScript : MonoBehaviour {
    public Slider ActiveSlider;
    public Slider ActiveSliderBar1;
    public Slider ActiveSliderBar2;
    public Slider ActiveSliderBar3;
    public AudioSource clickSound;
    public float barVolume = 1f;
    List<AudioSource> sounding = new List<AudioSource>();

    void Update() {
        foreach (Slider slider in new[] { ActiveSlider, ActiveSliderBar1, ActiveSliderBar2, ActiveSliderBar3 }) {
            if (slider != null) {
                slider.GetComponent<AudioSource>().pitch = Pitch(slider.value);
            }
        }
    }

    // 0.5 plays the note as it is; 0 plays it at half its pitch and 1 at one and a half times.
    float Pitch(float value) {
        return 0.5f + value;
    }

    // Only while a bar is pressed: the moves made when a level is dealt stay silent.
    public void PlayBarAudio(GameObject bar, float value, AudioSource source) {
        if (ActiveSlider == null) {
            return;
        }
        source.pitch = Pitch(value);
        source.volume = barVolume;
        if (!source.isPlaying) {
            source.Play();
        }
        if (!sounding.Contains(source)) {
            sounding.Add(source);
        }
    }

    public void MuteAudio() {
        foreach (AudioSource source in sounding) {
            source.volume = 0;
        }
        sounding.Clear();
    }

    public void PlayClickSound() {
        clickSound.Play();
    }
}
