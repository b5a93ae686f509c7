// Stand-in for the OpenFeint plug-in's facade (sign-in, dashboard, leaderboard), a service that
// can't be had: no user is ever logged in, it is initialized once Init ran, and each call prints
// one line with its arguments.
using UnityEngine;

public class OpenFeintFacade
{
    public enum Orientation { kOrientationPortrait }

    static bool initialized;

    public bool isUserLoggedIn() => false;
    public bool isInitialized() => initialized;

    public void Init(string appName, string productKey, string productSecret, string clientApplicationId, Orientation orientation)
    {
        initialized = true;
        Engine.Print($"openfeint Init {appName} {productKey} {productSecret} {clientApplicationId} {orientation}");
    }

    public void LaunchDashboard() => Engine.Print("openfeint LaunchDashboard");
    public void SubmitScore(string leaderboardId, long score) => Engine.Print($"openfeint SubmitScore {leaderboardId} {score}");
}
