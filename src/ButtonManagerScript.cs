/*
 * Drives the main menu and settings panel of the game screen: it slides them in and out with
 * DOTween, switches which buttons accept taps, and passes taps on to the bar, tutorial, audio and
 * social manager objects. Open or closed state is kept in buttonAnimate and settingsAnimate on
 * this instance, and in the static settingsIsShowing and buttonsAreShowing, which Awake reads to
 * rebuild the same layout when the object is created again. Animations are started by coroutine or
 * Invoke name strings, so renaming those methods breaks them without a compile error. The saved
 * orientation is reapplied in Start, along with the bar widths that depend on it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonManagerScript : MonoBehaviour {

    /// <summary>
    /// Menu buttons that are switched between interactable and not as the menu and settings panel
    /// open and close.
    /// </summary>
    public GameObject[] buttons;
    public GameObject timer;
    public GameObject BarMgr;
    public GameObject socialMgr;
    public GameObject TutorialMgr;
    public GameObject IapButton;
    public GameObject settingsUI;
    public GameObject settingsBlock;
    public GameObject menuUI;
    public GameObject[] settingButtons;
    public GameObject[] bars;
    public GameObject[] handles;
    public GameObject GPButton;
    public GameObject settingsOffButton;
    public GameObject settingsOnButton;
    public GameObject buttonTop;
    public GameObject audioMgr;
    /// <summary>
    /// True while the menu is shown; ShowButtons reads it to decide whether the next tap opens or
    /// closes the menu.
    /// </summary>
    public bool buttonAnimate = false;
    private bool holdingIncrease = false;
    private bool holdingDecrease = false;
    /// <summary>
    /// holdTimer counts time between repeats, and timerStart counts time since the press began;
    /// both are reset on each press.
    /// </summary>
    private float holdTimer;
    private float timerStart;
    public Transform settingsStartPos;
    public Transform settingsEndPos;
    public Transform menuStartPos;
    public Transform menuEndPos;
    /// <summary>
    /// Static so the values outlive this object, letting Awake restore the panel and menu state
    /// when the object is created again.
    /// </summary>
    public static bool settingsIsShowing;
    public static bool buttonsAreShowing;
    /// <summary>
    /// True when the settings panel is open; SettingsAnimation opens the panel when this is false
    /// and closes it when it is true.
    /// </summary>
    public bool settingsAnimate = true;


    void Awake() {
        socialMgr = GameObject.FindGameObjectWithTag("SocialManager");

        // A duration of 0 snaps the scale at once, so settingsOnButton starts visible and
        // settingsOffButton starts hidden.
        settingsOffButton.GetComponent<RectTransform>().DOScale(0, 0);
        settingsOnButton.GetComponent<RectTransform>().DOScale(1, 0);

        buttonTop.GetComponent<Button>().interactable = true;


        if (!settingsIsShowing) {
            settingsUI.transform.DOMove(settingsStartPos.position, 0);
            settingsBlock.GetComponent<Image>().DOFade(0, 0);
            settingsBlock.GetComponent<Image>().raycastTarget = false;
            // Set false before ButtonHideAnimation starts, because that coroutine would otherwise
            // also run SettingsAnimation.
            settingsAnimate = false;
            StartCoroutine("ButtonHideAnimation", 0);
        }

        else {
            settingsUI.transform.DOMove(settingsEndPos.position, 0);
            settingsBlock.GetComponent<Image>().raycastTarget = true;
            settingsAnimate = true;
            StartCoroutine("ButtonShowAnimation", 0);
        }

        // This runs after the settings branch, so its show or hide call comes last. For example,
        // with settings open but buttonsAreShowing false, ButtonHideAnimation sees settingsAnimate
        // true and closes the panel as well.
        if (buttonsAreShowing) {
            StartCoroutine("ButtonShowAnimation", 0);
        }

        else {
            StartCoroutine("ButtonHideAnimation", 0);
        }

    }

    /// <summary>
    /// Applies the orientation saved by ChangeOrientation or ChangeToPortrait and resizes the bars
    /// to match; with no saved value the screen is locked to portrait.
    /// </summary>
    public void CheckOrientation() {
        bars = GameObject.FindGameObjectsWithTag("Bar");
        handles = GameObject.FindGameObjectsWithTag("Handle");

        if (PlayerPrefs.HasKey("Orientation")) {

            if (PlayerPrefs.GetString("Orientation") == "Landscape") {

                // The screen is first forced into an allowed landscape orientation, then switched
                // to AutoRotation limited to the two landscape sides.
                if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }

                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;

                Screen.orientation = ScreenOrientation.AutoRotation;

                // Handles are looked up by index alongside the bars and given centred anchors with
                // a fixed 250 by 200 size; the portrait branch leaves the handles as they are.
                for (int i = 0; i < bars.Length; i++) {
                    bars[i].GetComponent<LayoutElement>().preferredWidth = 400;
                    handles[i].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                    handles[i].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                    handles[i].GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 200f);
                }


            }
            else {

                if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) {
                    Screen.orientation = ScreenOrientation.Portrait;
                }


                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;

                Screen.orientation = ScreenOrientation.AutoRotation;

                for (int i = 0; i < bars.Length; i++) {
                    bars[i].GetComponent<LayoutElement>().preferredWidth = 215;
                }
            }
        }

        else {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    // Update is called once per frame
    void Update() {

        // Checked every frame, so a purchase saved elsewhere hides the IAP button on the next
        // frame.
        if (PlayerPrefs.HasKey("BoughtAds") && PlayerPrefs.GetInt("BoughtAds") == 1) {
            HideIAP();
        }


        // Hold-to-repeat: nothing repeats for the first 0.25 s, then IncreaseLevels runs about
        // every 0.1 s. For example, a 0.5 s hold gives repeats at roughly 0.35 s and 0.45 s,
        // rounded to frame times.
        if (holdingIncrease) {

            timerStart += Time.deltaTime;

            if (timerStart >= 0.25f) {
                holdTimer += Time.deltaTime;
            }

            if (holdTimer >= 0.1f) {

                BarMgr.GetComponent<BarManager>().IncreaseLevels();
                holdTimer = 0;
            }

        }


        if (holdingDecrease) {

            timerStart += Time.deltaTime;

            if (timerStart >= 0.25f) {
                holdTimer += Time.deltaTime;
            }

            if (holdTimer >= 0.1f) {

                BarMgr.GetComponent<BarManager>().DecreaseLevels();

                holdTimer = 0;
            }

        }

    }

    /// <summary>
    /// Deactivates the in-app purchase button.
    /// </summary>
    public void HideIAP() {
        IapButton.SetActive(false);
    }
    

    public void ShowButtons() {
        checkLoggedInToGP();

        // Completes the third tutorial step once the player is on level 3 or later; saving the
        // Tutorial key stops this block from running again.
        if (!PlayerPrefs.HasKey("Tutorial") && BarMgr.GetComponent<BarManager>().levelCounter >= 3 && TutorialMgr.GetComponent<TutorialManagerScript>().tutorial3) {
            TutorialMgr.GetComponent<TutorialManagerScript>().tutorial3finished = true;

            TutorialMgr.GetComponent<TutorialManagerScript>().FadeOut();
            TutorialMgr.GetComponent<TutorialManagerScript>().tutorial3 = false;
            PlayerPrefs.SetInt("Tutorial", 1);
            PlayerPrefs.Save();
        }


        // Toggles the menu with a 0.75 s slide; the click sound plays only when opening.
        if (!buttonAnimate) {
            StartCoroutine("ButtonShowAnimation", 0.75f);
            buttonsAreShowing = true;
            audioMgr.GetComponent<AudioScript>().PlayClickSound();
        }

        else {
            StartCoroutine("ButtonHideAnimation", 0.75f);
            buttonsAreShowing = false;
        }
    }

    /// <summary>
    /// When called from the overlay panel while the menu is fully open and settings are not, the
    /// tap closes the menu instead of toggling settings. Unity compares Vector3 values
    /// approximately here.
    /// </summary>
    public void ShowSettings (bool panelPress = false) {
        checkLoggedInToGP();

        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        if (panelPress && menuUI.transform.position == menuEndPos.position && settingsUI.transform.position != settingsEndPos.position) {
            ShowButtons();
        }

        else {
            StartCoroutine("SettingsAnimation");
        }
        
    }

    /// <summary>
    /// Swaps the two settings icons in a 0.2 s sequence: one shrinks over 0.1 s, then the other
    /// grows over 0.1 s. A true argument leaves settingsOffButton showing.
    /// </summary>
    void flipShowSettingsButton (bool bShow) {
        if(bShow) {
            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(settingsOnButton.GetComponent<RectTransform>().DOScale(0, 0.1f).SetEase(Ease.InCubic))
              .Append(settingsOffButton.GetComponent<RectTransform>().DOScale(1, 0.1f).SetEase(Ease.InCubic));
        }
        else {
            Sequence mySequence = DOTween.Sequence();

            mySequence.Append(settingsOffButton.GetComponent<RectTransform>().DOScale(0, 0.1f).SetEase(Ease.InCubic))
              .Append(settingsOnButton.GetComponent<RectTransform>().DOScale(1, 0.1f).SetEase(Ease.InCubic));
        }

        
    }

    private IEnumerator SettingsAnimation() {

        // All menu buttons stay disabled until the slide finishes, so the panel cannot be toggled
        // again while it is moving.
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].GetComponent<Button>().interactable = false;
        }

        // Opening: settingsAnimate turns true only after the 0.75 s slide, while settingsIsShowing
        // is set at once.
        if (!settingsAnimate) {
            settingsUI.transform.DOMove(settingsEndPos.position, 0.75f).SetEase(Ease.Linear).OnComplete(()=> { flipShowSettingsButton(true); });
            settingsBlock.GetComponent<Image>().raycastTarget = true;
            settingsIsShowing = true;

            yield return new WaitForSeconds(0.75f);
            settingsAnimate = true;

            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].GetComponent<Button>().interactable = true;
            }
        }

        else {
            // Closing waits 0.25 s before sliding back, then fades the overlay over the same 0.75
            // s as the slide.
            yield return new WaitForSeconds(0.25f);
            settingsUI.transform.DOMove(settingsStartPos.position, 0.75f).SetEase(Ease.Linear).OnComplete(() => { flipShowSettingsButton(false); });
            settingsBlock.GetComponent<Image>().DOFade(0, 0.75f).SetEase(Ease.Linear);
            settingsBlock.GetComponent<Image>().raycastTarget = false;
            settingsIsShowing = false;
            settingsAnimate = false;
            
            yield return new WaitForSeconds(0.75f);
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].GetComponent<Button>().interactable = true;
            }
           


        }



    }


    /// <summary>
    /// Slides the menu into place over the given time. The overlay starts catching taps, and
    /// buttonTop is disabled while the menu is open.
    /// </summary>
    private IEnumerator ButtonShowAnimation(float time) {

        menuUI.transform.DOMove(menuEndPos.position, time).SetEase(Ease.Linear);
        settingsBlock.GetComponent<Image>().raycastTarget = true;
        buttonTop.GetComponent<Button>().interactable = false;
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].GetComponent<Button>().interactable = true;
        }

        buttonAnimate = true;
        yield return null;
    }

    /// <summary>
    /// Used as the tween completion callback in ButtonHideAnimation, so buttonTop becomes usable
    /// only after the menu has fully slid away.
    /// </summary>
    private void turnOnButtonTop () {
        buttonTop.GetComponent<Button>().interactable = true;
    }

    public void turnOffOverlay () {
        settingsBlock.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Closes the settings panel first if it is open, then slides the menu back and disables its
    /// buttons; buttonAnimate turns false one frame later, after the yield.
    /// </summary>
    private IEnumerator ButtonHideAnimation(float time) {
        if (settingsAnimate) {
            StartCoroutine("SettingsAnimation");
        }
        menuUI.transform.DOMove(menuStartPos.position, time).SetEase(Ease.Linear).OnComplete(turnOnButtonTop);
        settingsBlock.GetComponent<Image>().raycastTarget = false;
        
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].GetComponent<Button>().interactable = false;
        }
        

        yield return null;
        buttonAnimate = false;
    }

    public void ResetLevel() {
        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        StartCoroutine("ResetAnimation");
    }

    /// <summary>
    /// Calls SetBackToStart, waits 0.5 s, then calls SetBackToStartDone.
    /// </summary>
    IEnumerator ResetAnimation() {

        float duration = 0.5f;

        BarMgr.GetComponent<BarManager>().SetBackToStart();
        yield return new WaitForSeconds(duration);
        BarMgr.GetComponent<BarManager>().SetBackToStartDone();


        yield return null;
    }

    // Use this for initialization
    void Start() {
        // Sets the first settings button to 0.75 alpha at once; when the player is not connected,
        // checkLoggedInToGP dims only the buttons after it.
        settingButtons[0].GetComponent<Image>().DOFade(0.75f, 0);
        CheckOrientation();
        // Invoke finds the method by its string name, so the login check first runs one second
        // after Start.
        Invoke("checkLoggedInToGP", 1f);
    }

    
    public void BackTo1() {
        BarMgr.GetComponent<BarManager>().ResetStatic();
    }


    /// <summary>
    /// Starts the hold-to-repeat handled in Update; resetting both timers gives each new press the
    /// full 0.25 s delay.
    /// </summary>
    public void IncreaseDown() {

        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        timerStart = 0;
        holdTimer = 0;
        holdingIncrease = true;

    }

    public void Increase() {
        BarMgr.GetComponent<BarManager>().IncreaseLevels();
    }

    public void Decrease() {
        BarMgr.GetComponent<BarManager>().DecreaseLevels();
    }


    /// <summary>
    /// Stops the repeat and lets BarManager react to the release.
    /// </summary>
    public void IncreaseUp() {
        holdingIncrease = false;
        BarMgr.GetComponent<BarManager>().IncreaseUp();

    }


    public void DecreaseDown() {

        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        timerStart = 0;
        holdTimer = 0;
        holdingDecrease = true;

    }

    public void DecreaseUp() {
        holdingDecrease = false;
        BarMgr.GetComponent<BarManager>().DecreaseUp();

    }

    /// <summary>
    /// Toggles the login and checks again after one second so the button alpha matches the new
    /// state.
    /// </summary>
    public void GPLogin() {
        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        if (!socialMgr.GetComponent<SocialManagerScript>().isConnected) {
            socialMgr.GetComponent<SocialManagerScript>().userLogin();


        }

        else {
            socialMgr.GetComponent<SocialManagerScript>().userLogout();
        }

        Invoke("checkLoggedInToGP", 1f);
    }

    /// <summary>
    /// When connected, all settings buttons get 0.75 alpha; when not, those from index 1 on are
    /// dimmed to 0.2 and index 0 keeps its alpha.
    /// </summary>
    void checkLoggedInToGP() {

        if (SocialManagerScript.Instance.isConnected) {
            for (int i = 0; i < settingButtons.Length; i++) {
                settingButtons[i].GetComponent<Image>().DOFade(0.75f, 0);
            }
        }

        else {
            for (var i = 1; i < settingButtons.Length; i++) {
                settingButtons[i].GetComponent<Image>().DOFade(0.2f, 0);
            }
        }



    }

    public void InAppPurchase() {
        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        // The 0.2 s delay lets the click sound start before the social manager call runs; the same
        // pattern is used for the leaderboard and achievements.
        Invoke("actualShowIAP", 0.2f);


    }

    public void LeaderBoard() {
        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        Invoke("actualShowleaderboard", 0.2f);

    }

    public void Achievements() {
        audioMgr.GetComponent<AudioScript>().PlayClickSound();

        Invoke("actualShowAchievements", 0.2f);

    }

    void actualShowIAP() {
        socialMgr.GetComponent<SocialManagerScript>().buyDialog();
    }

    void actualShowleaderboard() {
        socialMgr.GetComponent<SocialManagerScript>().showLeaderboard();
    }

    void actualShowAchievements() {
        socialMgr.GetComponent<SocialManagerScript>().showAchievements();
    }

    /// <summary>
    /// Acts only when the current orientation is portrait; it saves Landscape and sets the same bar
    /// and handle sizes as the landscape branch of CheckOrientation, so the two should be kept in
    /// step.
    /// </summary>
    public void ChangeOrientation() {

        bars = GameObject.FindGameObjectsWithTag("Bar");
        handles = GameObject.FindGameObjectsWithTag("Handle");

        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {

            Screen.orientation = ScreenOrientation.LandscapeLeft;

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            Screen.orientation = ScreenOrientation.AutoRotation;

            PlayerPrefs.SetString("Orientation", "Landscape");
            PlayerPrefs.Save();

            for (int i = 0; i < bars.Length; i++) {
                bars[i].GetComponent<LayoutElement>().preferredWidth = 400;
                handles[i].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                handles[i].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                handles[i].GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 200f);
            }
        }
    }


    /// <summary>
    /// Always switches to portrait and saves Portrait; bars go back to a width of 215 and handles
    /// are left unchanged.
    /// </summary>
    public void ChangeToPortrait() {

        bars = GameObject.FindGameObjectsWithTag("Bar");
        handles = GameObject.FindGameObjectsWithTag("Handle");

        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;

        Screen.orientation = ScreenOrientation.AutoRotation;

        PlayerPrefs.SetString("Orientation", "Portrait");
        PlayerPrefs.Save();

        for (int i = 0; i < bars.Length; i++) {
            bars[i].GetComponent<LayoutElement>().preferredWidth = 215;
        }




    }
}
