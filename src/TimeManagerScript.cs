using UnityEngine;

public class TimeManagerScript : MonoBehaviour
{
    //timer that records the amount of time it takes for the player to complete a level
    //timer display text
    //track of the number of taps
    //number of taps display text

    public TMPro.TextMeshProUGUI timerText;
    public TMPro.TextMeshProUGUI numberOfTaps;
    public int tapCount;

    private bool timeIsRunning;

    private float timer;

    public float currentTime;
    public float currentTaps;

    /// <summary>
    /// Snapshots time and taps into currentTime/currentTaps, which analytics read after the timer
    /// stops.
    /// </summary>
    public void TimerPause()
    {
        timeIsRunning = false;

        currentTime = timer;
        currentTaps = tapCount;
    }

    public void TimerStart()
    {
        timer = 0.0f;
        timeIsRunning = true;
        tapCount = 0;
        numberOfTaps.text = tapCount.ToString();
    }

    public void IncreaseNumberOfTaps()
    {
        tapCount = tapCount + 1;
        numberOfTaps.text = tapCount.ToString();
    }

    private void Update()
    {
        if(timeIsRunning)
        {
            timer += Time.deltaTime;

            // Minutes come from the fractional hour and seconds from timer mod 60. Example: 3725 s
            // shows 01:02:05.
            int hours = Mathf.FloorToInt(timer / 3600F);
            int minutes = Mathf.FloorToInt((timer / 3600F - hours) * 60);
            int seconds = Mathf.FloorToInt(timer % 60);

            string display = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);

            timerText.text = display;
        }
    }
}
