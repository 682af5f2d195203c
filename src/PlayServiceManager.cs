/*
 * Activates the Google Play Games platform, signs the player in through Unity's Social API, and
 * gates achievements, the leaderboard and score reporting on the result. Sign-in is asynchronous,
 * and its callback sets the connected flag and user name, enables the leaderboard button and
 * starts notifications.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayServiceManager : MonoBehaviour
{
    private bool isConnectToGooglePlayServices;
    private string userName;

    public string UserName
    {
        get
        {
            return userName;
        }
    }
    public bool IsReady
    {
        get
        {
            return isConnectToGooglePlayServices;
        }
    }

    public void Init()
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;
        ConnectToGoogleServices();
    }

    private bool ConnectToGoogleServices()
    {
        // The flag starts false on each call. When sign-in is needed, the value returned is
        // whatever the flag holds at return, which is false until the callback has run.
        isConnectToGooglePlayServices = false;

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                isConnectToGooglePlayServices = Social.localUser.authenticated;

                Debug.Log("Sign in result: " + isConnectToGooglePlayServices);

                if (isConnectToGooglePlayServices)
                {
                    Manager.UI.SetEnableLeaderBoardBt(true);

                    Debug.Log("User name: " + Social.localUser.userName);
                    userName = Social.localUser.userName;
                    Manager.Noti.Init();
                } else
                {
                    // A failed sign-in still leaves a fallback user name for UserName.
                    userName = "bro";
                }
            });
        }
        else
        {
            isConnectToGooglePlayServices = true;
        }

        return isConnectToGooglePlayServices;
    }

    public void OpenAchievement()
    {
        if (isConnectToGooglePlayServices)
        {
            Social.ShowAchievementsUI();
        } else
        {
            Debug.Log("Achievement error");
        }
    }

    public void OpenLeaderBoard()
    {
        if(isConnectToGooglePlayServices)
        {
            Social.ShowLeaderboardUI();
        } else
        {
            Debug.Log("Not login");
        }
    }

    /// <summary>
    /// MapManager passes the best score here; nothing is sent while not signed in.
    /// </summary>
    public void PutScoreToLeaderBoard(int level)
    {
        if(isConnectToGooglePlayServices)
        {
            Social.ReportScore(level, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
            {
                Debug.Log("Update score to leader board");
            });
        } else
        {
            Debug.Log("Not login");
        }
    }

    /// <summary>
    /// Reads the name live from Social.localUser, unlike UserName, which returns the value cached
    /// at sign-in.
    /// </summary>
    public string GetUserName()
    {
        return Social.localUser.userName;
    }
}
