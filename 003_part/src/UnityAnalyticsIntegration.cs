/*
 * Sends custom analytics events through the Unity Analytics SDK. Start on a scene instance is the
 * only place the SDK is started with the project identifier. Each static method builds a fresh
 * dictionary of values and passes it with an event name to UnityAnalytics.CustomEvent. The static
 * methods share no state, so callers invoke them directly without a component reference.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

//Note required to init and make call to unity analytics SDk
public class UnityAnalyticsIntegration : MonoBehaviour {

    private const string projectId = "YOUR_UNITY_ANALYTICS_PROJECT_ID";

    // Use this for initialization
    void Start () {
        UnityAnalytics.StartSDK (projectId);
    }

    public static void LeveComplete(int lvl, int fails, float timeLeft, int stars)
    {
        print("Analytics Received : Level Complete");
        // The level is padded to two digits for the event name, so lvl 7 gives "Lvl07" and lvl 12
        // gives "Lvl12"; a value such as 123 keeps all its digits.
        string lvlReached = "Lvl" + lvl.ToString("00");

        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("FaillCount", fails);
        data.Add ("TimeLeft:", timeLeft);
		data.Add ("Stars", stars);

        //send the event with data up
        UnityAnalytics.CustomEvent (lvlReached, data);
    }

    public static void QuitGame()
    {
        print("Analytics Received : QUIT GAME");

        // PlayerPrefs.GetInt returns 0 when the "levelReached" key has never been saved.
        int highestFinished           = PlayerPrefs.GetInt ("levelReached");
        // realtimeSinceStartup counts seconds since the application launched and ignores time
        // scale, so pausing does not shrink it.
        float timeSinceStarted          = Time.realtimeSinceStartup;
        string eventName                = "QuitGame";

        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("LevelsReached", highestFinished);
        data.Add ("SessionTime:", timeSinceStarted);

        UnityAnalytics.CustomEvent(eventName, data);
    }

    public static void SkipCutscene(int cutscene, float screenTime)
    {
        print("Analytics Received : SKIP CUTSCENE");

        // The cutscene number is not padded, so cutscene 3 gives "SkipCutScene3".
        string skippedIn            = "SkipCutScene" + cutscene;
        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("ScreenTime:", screenTime);
 
        UnityAnalytics.CustomEvent (skippedIn, data);
    }


    public static void FinishGame(float sessionTime, float startDate, float endDate)
    {
        print("Analytics Received : FINISH GAME");

        string eventName               = "FinishGame";
        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("DayStartedPlaying:", startDate);
        data.Add ("DayFinishedPlaying:", endDate);
        data.Add ("TimeTakenToFinishGame:", sessionTime);

        UnityAnalytics.CustomEvent (eventName, data);
    }


    /// <summary>
    /// This sends the same four fields as ArcadeHardScore; only the event name tells the two modes
    /// apart.
    /// </summary>
    public static void ArcadeNormalScore(int score, int best, float duration, int replays)
    {
        string eventName               = "ArcadeNormal";
        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("Score", score);
        data.Add ("BestScore", best);
        data.Add ("Duration", duration);
        data.Add ("Replays", replays);

        UnityAnalytics.CustomEvent (eventName, data);
    }

    public static void ArcadeHardScore(int score, int best, float duration, int replays)
    {
        string eventName               = "ArcadeHard";
        Dictionary<string, object> data = new  Dictionary<string, object> ();
        data.Add ("Score", score);
        data.Add ("BestScore", best);
        data.Add ("Duration", duration);
        data.Add ("Replays", replays);

        UnityAnalytics.CustomEvent (eventName, data);
    }

    /// <summary>
    /// One event name covers every prompt; the prompt and its outcome travel as data fields.
    /// </summary>
    public static void UserRateGame(int rateType, bool didTheyRate)
    {
        string eventName                    = "DidUserRateGameAt";
        Dictionary<string, object> data     = new  Dictionary<string, object> ();
        data.Add ("WhichPrompt", rateType);
        data.Add ("DidTheyRate", didTheyRate);

        UnityAnalytics.CustomEvent (eventName, data);
    }
}
