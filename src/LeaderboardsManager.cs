/*
 * Keeps the player signed in to a leaderboard service and posts high scores. Init picks the
 * Android or iOS leaderboard ID, activates Google Play Games and calls Connect. Sign-in results
 * arrive in callbacks, which set loginSuccessful. SendLeaderboardsUpdate posts nothing until that
 * flag is true, so a score reached before sign-in completes is not sent.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class LeaderboardsManager : MonoBehaviour
{
    /// <summary>
    /// Holds the latest sign-in result. It stays false until a callback reports success or the user
    /// is found already signed in.
    /// </summary>
    public bool loginSuccessful = false;

    // Android ID
    string leaderboardAndroidID = "YOUR_ANDROID_LEADERBOARD_ID";
    // iOS ID
    string leaderboardIOSID = "racingpixelcarleaderboard";

    string currentLeaderboardID = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
        // select Leaderboard ID based on device
        if (Application.platform == RuntimePlatform.Android)
        {
            currentLeaderboardID = leaderboardAndroidID;
        }
        else
        {
            currentLeaderboardID = leaderboardIOSID;
        }

            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
            .Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);

            // Activate the Google Play Games platform
            GooglePlayGames.PlayGamesPlatform.Activate();
            Debug.Log("Play Services Activated!");

        Connect();
    }

    public void Connect()
    {
        // Android checks the Play Games client, and other platforms check Social.localUser. A user
        // who is already signed in sets the flag at once, without a callback.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() == false)
            {
                // Sign-in is asynchronous, so the flag changes only when this callback runs.
                GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        loginSuccessful = true;
                        Debug.Log("Game Center Connected");
                    }
                    else
                    {
                        loginSuccessful = false;
                        Debug.Log("Game Center Not Connected");
                    }
                });
            }
            else
            {
                loginSuccessful = true;
            }
        }
        else
        {
            if (!UnityEngine.Social.localUser.authenticated)
            {
                UnityEngine.Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        loginSuccessful = true;
                    }
                    else
                    {
                        loginSuccessful = false;
                    }
                });
            }
            else
            {
                loginSuccessful = true;
            }
        }
    }

    public void ShowLeaderboards()
    {
        // Shows the Play Games leaderboard for the current ID. If the player is not signed in, it
        // signs in first and shows the leaderboard from the success callback.
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(currentLeaderboardID);
        }
        else
        {
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    loginSuccessful = true;
                    Debug.Log("Game Center Connected");
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(currentLeaderboardID);
                }
                else
                {
                    loginSuccessful = false;
                    Debug.Log("Game Center Not Connected");
                }
            });
        }

        if (Application.platform != RuntimePlatform.Android)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    loginSuccessful = true;
                    UnityEngine.Social.ShowLeaderboardUI();
                }
                else
                {
                    loginSuccessful = false;
                }
            });
        }
    }

    public void SendLeaderboardsUpdate(int myScore)
    {
        // Nothing is posted while the flag is false, and posting results are only logged.
        if (loginSuccessful == true)
        {
            // Outside the macOS editor the score goes through UnityEngine.Social; in that editor
            // it goes straight through the Play Games instance.
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                UnityEngine.Social.ReportScore(myScore, currentLeaderboardID, (bool success) =>
                {
                    if (success == true)
                    {
                        Debug.Log("Leaderboard Posted");
                    }
                    else
                    {
                        Debug.Log("Leaderboard Failed to Post");
                    }
                });
            }
            else
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(myScore, currentLeaderboardID, (bool success) =>
                {
                });
            }
        }
    }
}
