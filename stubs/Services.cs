// Stand-ins for the online services the game calls: sign-in, leaderboards, achievements, billing,
// the store's review prompt and analytics. They print what was asked and send nothing anywhere.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Services {
    /// <summary>Sign-in succeeds; sign-out signs out.</summary>
    public static class SignIn {
        public static bool IsSignedIn { get; private set; }

        public static void Authenticate() {
            IsSignedIn = true;
            Debug.Log("sign-in: signed in");
        }

        public static void SignOut() {
            IsSignedIn = false;
            Debug.Log("sign-in: signed out");
        }
    }

    public static class Leaderboards {
        public static void Show() => Debug.Log("leaderboard shown");
    }

    public static class Achievements {
        public static void Show() => Debug.Log("achievements shown");
    }

    /// <summary>A purchase answers unpaid; only a test's own call sets AnswerPaid.</summary>
    public static class Billing {
        public static bool AnswerPaid;

        public static bool Purchase(string product) {
            Debug.Log("billing: " + product + (AnswerPaid ? " paid" : " refused, unpaid"));
            return AnswerPaid;
        }
    }

    public static class StoreReview {
        public static void Request() => Debug.Log("rate prompt shown");
    }

    public static class Analytics {
        public static void LogEvent(string name, IDictionary<string, object> values) {
            Debug.Log("analytics: " + name + " {" + string.Join(", ", values.Select(v => v.Key + ": " + v.Value)) + "}");
        }
    }
}
