/*
 * Saves progress to PlayerPrefs and reads it back into the BarManager and AnimationManager
 * components, asks SocialManagerScript to show a rating prompt at set levels, and logs a
 * level-completed analytics event. BarMgr, AnimationMgr and TimeMgr must be assigned in the scene;
 * SocialMgr is found by tag in Start, before LoadState restores the saved values.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManagerScript : MonoBehaviour
{
    public GameObject BarMgr;
    public GameObject AnimationMgr;
    public GameObject TimeMgr;
    public GameObject SocialMgr;

    private int highestLevel = 1;

    void Awake()
    {
    }

    void Start()
    {
        SocialMgr = GameObject.FindGameObjectWithTag("SocialManager");
        LoadState();
    }
    
    public void RateMe()
    {
        // A missing Rated key is treated like a stored value other than 1, so the prompt shows at
        // levels 6, 16 and 31 until Rated holds 1.
        if (PlayerPrefs.HasKey("Rated"))
        {
            if (PlayerPrefs.GetInt("Rated") != 1)
            {
                if (BarMgr.GetComponent<BarManager>().levelCounter == 6 ||
                    BarMgr.GetComponent<BarManager>().levelCounter == 16 ||
                    BarMgr.GetComponent<BarManager>().levelCounter == 31)
                {
                    SocialMgr.GetComponent<SocialManagerScript>().showRateMe();

                }
            }
        }
        else
        {
            if (BarMgr.GetComponent<BarManager>().levelCounter == 6 ||
                    BarMgr.GetComponent<BarManager>().levelCounter == 16 ||
                    BarMgr.GetComponent<BarManager>().levelCounter == 31)
            {
                SocialMgr.GetComponent<SocialManagerScript>().showRateMe();

            }
        }
    }


    public void SaveState()
    {
        // HighestLevel only grows: with 12 stored, a levelCounter of 9 leaves it at 12.
        if (PlayerPrefs.HasKey("HighestLevel"))
        {
            if(BarMgr.GetComponent<BarManager>().levelCounter > PlayerPrefs.GetInt("HighestLevel"))
            {
                PlayerPrefs.SetInt("HighestLevel", BarMgr.GetComponent<BarManager>().levelCounter);
            }
        }
        else
        {
            PlayerPrefs.SetInt("HighestLevel", BarMgr.GetComponent<BarManager>().levelCounter);
        }

        PlayerPrefs.SetInt("Level", BarMgr.GetComponent<BarManager>().level);
        PlayerPrefs.SetInt("LevelCounter", BarMgr.GetComponent<BarManager>().levelCounter);
        PlayerPrefs.SetInt("CurrentFrequency", BarMgr.GetComponent<BarManager>().currentFrequency);

        PlayerPrefs.SetInt("ColorChanger", AnimationMgr.GetComponent<AnimationManager>().colorChanger);

        // Save writes the changed keys to disk now rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }

    public void LoadState()
    {
        // The loaded flag is set even when no keys exist; each value is copied only if its key is
        // present, so the GetInt defaults never apply and BarManager keeps its own values
        // otherwise.
        BarMgr.GetComponent<BarManager>().loaded = true;

        if (PlayerPrefs.HasKey("Level"))
        {
            BarMgr.GetComponent<BarManager>().level = PlayerPrefs.GetInt("Level", 0);
        }
        if (PlayerPrefs.HasKey("LevelCounter"))
        {
            BarMgr.GetComponent<BarManager>().levelCounter = PlayerPrefs.GetInt("LevelCounter", 1);
        }
        if (PlayerPrefs.HasKey("CurrentFrequency"))
        {
            BarMgr.GetComponent<BarManager>().currentFrequency = PlayerPrefs.GetInt("CurrentFrequency", 0);
        }

        if (PlayerPrefs.HasKey("ColorChanger"))
        {
            AnimationMgr.GetComponent<AnimationManager>().colorChanger = PlayerPrefs.GetInt("ColorChanger", 0);
        }
    }
    
    public void SaveAnalytics()
    {
        Dictionary<string, object> customAttributes = new Dictionary<string, object>();

        customAttributes.Add("current level", BarMgr.GetComponent<BarManager>().levelCounter);
        // HighestLevel reads as 0 if SaveState has never run; the time and tap values are the ones
        // TimeManagerScript captured at its last TimerPause.
        customAttributes.Add("highest level", PlayerPrefs.GetInt("HighestLevel"));
        customAttributes.Add("time to complete", TimeMgr.GetComponent<TimeManagerScript>().currentTime);
        customAttributes.Add("number of taps", TimeMgr.GetComponent<TimeManagerScript>().currentTaps);        

        AnalyticsManagerScript.Instance.logEvent("level completed", customAttributes);
    }
}
