using UnityEngine;

/// <summary>
/// Google Play Games sign-in, the high score leaderboard and the level achievements, through
/// Unity's Social API. A best score made while signed out is kept as unsynced and reaches the
/// leaderboard at the next sign-in.
/// </summary>
public class GoogleServiceManager : MonoBehaviour {

    private const string HIGH_SCORE_LEADERBOARD = "YOUR_HIGH_SCORE_LEADERBOARD_ID";
    /// <summary>
    /// The achievements for reaching levels 2 to 9, one a level-up.
    /// </summary>
    private const int FIRST_ACHIEVEMENT_LEVEL = 2;
    private static readonly string[] LEVEL_ACHIEVEMENTS = {
        "YOUR_LEVEL_2_ACHIEVEMENT_ID",
        "YOUR_LEVEL_3_ACHIEVEMENT_ID",
        "YOUR_LEVEL_4_ACHIEVEMENT_ID",
        "YOUR_LEVEL_5_ACHIEVEMENT_ID",
        "YOUR_LEVEL_6_ACHIEVEMENT_ID",
        "YOUR_LEVEL_7_ACHIEVEMENT_ID",
        "YOUR_LEVEL_8_ACHIEVEMENT_ID",
        "YOUR_LEVEL_9_ACHIEVEMENT_ID"
    };

    private PreferencesManager preferencesManager;
    private bool signingIn;

    private void Start () {
        preferencesManager = GameObject.Find("Persistent Services").GetComponent<PreferencesManager>();

        checkLogInState();
    }

    /// <summary>
    /// Signs in by itself when auto sign-in is on and the player has signed in before.
    /// </summary>
    public void checkLogInState()
    {
        if (preferencesManager.getAutoSignIn() && preferencesManager.getSignedInBefore() && !isAuthenticated() && !signingIn)
        {
            logIn();
        }
    }

    public void logIn()
    {
        Debug.Log("Signing in");
        signingIn = true;
        Social.localUser.Authenticate(handleSignIn);
    }

    private void handleSignIn(bool success)
    {
        signingIn = false;
        Debug.Log(success ? "Signed in" : "Sign in failed");

        if (success)
        {
            preferencesManager.setSignedInBefore(true);
            syncHighScore();
        }
    }

    public bool isAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public bool isSigningIn()
    {
        return signingIn;
    }

    public void postHighScore(int score)
    {
        if (score > preferencesManager.getUnsyncedHighScore())
        {
            preferencesManager.setUnsyncedHighScore(score);
        }

        syncHighScore();
    }

    /// <summary>
    /// Reports the unsynced best when signed in and above the synced one.
    /// </summary>
    private void syncHighScore()
    {
        int highScore = preferencesManager.getUnsyncedHighScore();

        if (isAuthenticated() && highScore > preferencesManager.getSyncedHighScore())
        {
            Social.ReportScore(highScore, HIGH_SCORE_LEADERBOARD, (bool success) => {
                if (success)
                {
                    preferencesManager.setSyncedHighScore(highScore);
                }
            });
        }
    }

    /// <summary>
    /// Levels without an achievement unlock nothing.
    /// </summary>
    public void awardLevel(int level)
    {
        int achievement = level - FIRST_ACHIEVEMENT_LEVEL;

        if (isAuthenticated() && achievement >= 0 && achievement < LEVEL_ACHIEVEMENTS.Length)
        {
            Social.ReportProgress(LEVEL_ACHIEVEMENTS[achievement], 100.0, (bool success) => {
                Debug.Log("Level " + level + " achievement " + (success ? "unlocked" : "not unlocked"));
            });
        }
    }

    public void showHighScores()
    {
        Social.ShowLeaderboardUI();
    }

    public void showAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
