/*
 * Signs the player into Google Play Games, reports scores to three leaderboards, and opens
 * Facebook and Twitter share sheets with a hashtag and store link appended. Sign-in runs from
 * Awake, from Start, and on resume when signed out, but only while the stored force-login flag is
 * true; a failed sign-in clears that flag. Score reports are skipped when no user is
 * authenticated.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
    //Post Texts
    private static string hashtag = " #DriftDraft";
    private static string postCaption = "Drift Draft Destroy";
    private static string postRedirectLinkName = "Drift Draft Destroy";
    private static string storeLink = " https://play.google.com/store/apps/details?id=syritia.game.ddd";

    //Unity Leaderboards ID's
    private static string leaderboardID_Kill = "YOUR_LEADERBOARD_ID_KILL";
    private static string leaderboardID_Point = "YOUR_LEADERBOARD_ID_POINT";
    private static string leaderboardID_BestTime = "YOUR_LEADERBOARD_ID_BESTTIME";

    //Twitter Keys
    private string twitter_consumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    private string twitter_consumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

    //Forcing Login
    private bool forceLogin = true;

    //Regular Methods
    private void Awake()
    {
        _InitSocial();
    }

    void Start()
    {
        _InitSocial();
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            if (!Social.localUser.authenticated)
            {
                _InitSocial();
            }
        }
    }

    private void _InitSocial()
    {
        // The flag defaults to true, so a first launch tries to sign in.
        forceLogin = CryptoPlayerPrefsX.GetBool(Constants.PPStrings.ForceGooglePlayLoginString, true);

        if (forceLogin)
        {
            HandleSocialAuthentication();
        }
    }

    //--Google Play Auth
    private void HandleSocialAuthentication()
    {
        // The Play Games platform is activated before Authenticate, so Social.localUser refers to
        // it.
        SwitchToGooglePlayGames();
        Social.localUser.Authenticate(SocialUserAuthCallback);
    }

    private void SwitchToGooglePlayGames()
    {
        PlayGamesPlatform.Activate();
        ((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(leaderboardID_Kill);
    }

    //--LeaderBoard
    public static void Send_HighScoreKill(int kill)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(kill, leaderboardID_Kill, HighScoreSendCallback);
    }

    public static void Send_HighScorePoint(int point)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(point, leaderboardID_Point, HighScoreSendCallback);
    }

    public static void Send_HighScoreBestTime(float time)
    {
        if (Social.localUser.authenticated)
        {
            time *= 100; //Because ios not fetching float values from leaderboard
            // For example, 63.456 seconds becomes 6345.6 and then 6345, since the cast truncates.
            Social.ReportScore((long)time, leaderboardID_BestTime, HighScoreSendCallback);
        }
    }

    private static void HighScoreSendCallback(bool sendingSucceed)
    {
        if (sendingSucceed)
        {
            Debug.Log("Leaderboard Send Score Succeed");
        }
    }

    //--Callbacks
    void SocialUserAuthCallback(bool authSucceed)
    {
        if (authSucceed)
        {
        }
        else
        {
            Debug.Log("Social User Auth Failed");
            // The flag is stored false below in this same call, so this retry, and any later
            // resume, reads false and does not authenticate.
            Invoke("_InitSocial", 5);
        }

        if (!authSucceed)
        {
            CryptoPlayerPrefsX.SetBool(Constants.PPStrings.ForceGooglePlayLoginString, false);
        }
    }

    //--Facebook Posts
    public static void Share_Facebook(string shareString)
    {
        // The text gets the hashtag, then the store link.
        shareString = shareString + hashtag + storeLink;

        System.Collections.Generic.Dictionary<string, object> dictParams = new System.Collections.Generic.Dictionary<string, object>(){
                                                                        {"link", storeLink},
                                                                        {"name", postRedirectLinkName},
                                                                        {"caption", postCaption},
                                                                        {"description", shareString}};
        System.Collections.Generic.Dictionary<string, string> stringParams = new System.Collections.Generic.Dictionary<string, string>();

        // The cast holds because every value in dictParams is a string.
        foreach (System.Collections.Generic.KeyValuePair<string, object> kvp in dictParams)
            stringParams.Add(kvp.Key, (string)kvp.Value);
        ShareSheets.ShowFacebookComposer(stringParams);
    }

    //--Twitter Posts
    public static void Share_Twitter(string shareString)
    {
        shareString = shareString + hashtag + storeLink;
        ShareSheets.ShowTweetComposer(shareString);
    }
}
