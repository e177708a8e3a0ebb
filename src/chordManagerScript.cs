/*
 * Keeps one lasting instance that picks a chord, gives each bar a shuffled note clip, and plays
 * the win sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class chordManagerScript : MonoBehaviour {

    [Header("Notes in Game")]
    [NamedArray(new string[] { "Note0", "Note1", "Note2", "Note3", "Note4", "Note5", "Note6", "Note7", "Note8", "Note9", "Note10", "Note11", "Note12", "Note13", "Note14", "Note15", "Note16", "Note17", "Note18", "Note19", "Note20" })]
    public AudioClip[] NoteClips;

    GameObject BarMgr;
    [Header("Chords")]
    public ChordTemplate[] ChordArray;
    [System.Serializable]
    public class ChordTemplate {
        public int[] notes;
    }


    [Header("Note")]
    public int rootNote, rootNoteMax, allNotes, highestNoteValue;
    public int currentChord;
    public float targetVolume;
    AudioClip[] audioShuffler;
    public GameObject[] activeBars;

    [Header("Current Notes")]
    public List<AudioClip> CurrentNotes = new List<AudioClip>();

    public static chordManagerScript Instance { get; private set; }

    /// <summary>
    /// The first instance survives scene loads, and later copies destroy themselves; every copy
    /// still sets the frame rate and turns off multi-touch.
    /// </summary>
    void Awake() {

        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else {
            Destroy(gameObject);
        }


        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }


    /// <summary>
    /// The last note of the chord sets how high the root can go. For example, with 21 clips and
    /// chord notes {0,4,7}: allNotes is 20, rootNoteMax is 13, rootNote falls in 1 to 13, and the
    /// clip indices top out at 7+13-1 = 19.
    /// </summary>
    public void GetCurrentClips() {

        
        CurrentNotes.Clear();

        highestNoteValue = ChordArray[currentChord].notes[ChordArray[currentChord].notes.Length - 1];

        allNotes = NoteClips.Length - 1;

        rootNoteMax = allNotes - highestNoteValue;

        rootNote = Random.Range(1, rootNoteMax + 1);

        for (int i = 0; i < ChordArray[currentChord].notes.Length; i++) {
            int tempNoteValue = ChordArray[currentChord].notes[i] + rootNote - 1;
            CurrentNotes.Add(NoteClips[tempNoteValue]);

        }

        AssignClips();
    }

    public void AssignClips() {

        activeBars = GameObject.FindGameObjectsWithTag("Bar");

        // Shuffle gets a copy, so CurrentNotes keeps the chord order.
        Shuffle(CurrentNotes.ToArray());
    }

    public void winSoundPlay() {
        StartCoroutine("winSoundActual");
    }

    IEnumerator winSoundActual() {

        BarMgr = GameObject.FindGameObjectWithTag("BarManager");

        // Each bar's volume is set so the chord together stays below full volume; for example, 4
        // bars give 1/4 - 0.05 = 0.2.
        targetVolume = 1f / activeBars.Length - 0.05f;

        // On every fifth level the fade-out lasts 4 s instead of 1.5 s. Each wait runs 0.15 s past
        // its fade, and clips are cleared afterwards.
        if (BarMgr.GetComponent<BarManager>().levelCounter % 5 == 0) {

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().Play();
                activeBars[i].GetComponent<AudioSource>().DOFade(targetVolume, 1.0f);
            }

            yield return new WaitForSeconds(1.15f);

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().DOFade(0, 4.0f);
            }

            yield return new WaitForSeconds(4.15f);

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().clip = null;
            }
        }

        else {

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().Play();
                activeBars[i].GetComponent<AudioSource>().DOFade(targetVolume, 1.0f);
            }

            yield return new WaitForSeconds(1.15f);

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().DOFade(0, 1.5f);
            }

            yield return new WaitForSeconds(1.65f);

            for (int i = 0; i < activeBars.Length; i++) {
                activeBars[i].GetComponent<AudioSource>().clip = null;
            }
        }
    }

    void Shuffle(AudioClip[] a) {

        for (int i = a.Length - 1; i > 0; i--) {
            // The integer Random.Range excludes its upper bound, so j falls between 0 and i-1.
            int j = Random.Range(0, i);
            AudioClip tmp = a[i];
            a[i] = a[j];
            a[j] = tmp;

        }

        // Clips are assigned to bars in shuffled order, and each bar starts playing at once.
        for (int i = 0; i < activeBars.Length; i++) {
            activeBars[i].GetComponent<AudioSource>().clip = a[i];
            activeBars[i].GetComponent<AudioSource>().Play();
        }

    }
}
