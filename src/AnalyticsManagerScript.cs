using System.Collections.Generic;
using Services;
using UnityEngine;

/// <summary>
/// Hands the game's events to the analytics service.
/// </summary>
public class AnalyticsManagerScript : MonoBehaviour {
    public static AnalyticsManagerScript Instance { get; private set; }

    void Awake() {
        Instance = this;
    }

    public void logEvent(string eventName, Dictionary<string, object> attributes) {
        Analytics.LogEvent(eventName, attributes);
    }
}
