using Services;
using UnityEngine;

/// <summary>
/// Sign-in, leaderboards, achievements, the ad-free purchase and the rate prompt, through the
/// platform's services. A paid purchase stores BoughtAds = 1, which hides the purchase button.
/// </summary>
public class SocialManagerScript : MonoBehaviour {
    public const string removeAdsProduct = "remove_ads";

    public static SocialManagerScript Instance { get; private set; }

    public bool isConnected {
        get { return SignIn.IsSignedIn; }
    }

    void Awake() {
        Instance = this;
    }

    public void userLogin() {
        SignIn.Authenticate();
    }

    public void userLogout() {
        SignIn.SignOut();
    }

    public void buyDialog() {
        if (Billing.Purchase(removeAdsProduct)) {
            PlayerPrefs.SetInt("BoughtAds", 1);
            PlayerPrefs.Save();
        }
    }

    public void showLeaderboard() {
        Leaderboards.Show();
    }

    public void showAchievements() {
        Achievements.Show();
    }

    public void showRateMe() {
        StoreReview.Request();
    }
}
