/*
 * Keeps player settings and counters in fields that are loaded from PlayerPrefs in Awake and
 * written back by each setter. Booleans are stored as the strings from bool.ToString and read back
 * with bool.Parse, while integers go through SetInt and GetInt. A key missing from PlayerPrefs
 * leaves its field at the default, which is true for tutorial and autoSignIn and false or zero for
 * the rest. Getters return only the cached fields, so reads made before Awake runs see those
 * defaults.
 */
using UnityEngine;

public class PreferencesManager : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key names. Renaming one leaves values saved under the old name unread, so that
	/// setting falls back to its default.
	/// </summary>
	private const string PREFS_MUTE_KEY = "prefsMute";
	private const string PREFS_LEFT_HANDED_KEY = "prefsLeftHanded";
	private const string PREFS_TUTORIAL_KEY = "prefsTutorial";
	private const string PREFS_AUTO_SIGN_IN_KEY = "prefsAutoSignIn";
	private const string PREFS_SIGNED_IN_BEFORE_KEY = "prefsSignedInBefore";
	private const string PREFS_SYNCED_HIGH_SCORE_KEY = "prefsSyncedHighScore";
	private const string PREFS_UNSYNCED_HIGH_SCORE_KEY = "prefsUnsyncedHighScore";
	private const string PREFS_PLAYS_SINCE_LAST_INTERSTITIAL = "prefPlaysSinceLastInterstitial";
	
    private bool mute;
    private bool leftHanded;
    /// <summary>
    /// Starts as true so that, with no saved key, the tutorial flag is on.
    /// </summary>
    private bool tutorial = true;
    private bool autoSignIn = true;
    private bool signedInBefore;
    private int syncedHighScore;
    private int unsyncedHighScore;
	private int playsSinceLastInterstitial;

    void Awake()
    {
        // bool.Parse accepts True or False in any letter case and throws a FormatException for
        // anything else, so these keys must hold only strings written by the setters below.
        if (PlayerPrefs.HasKey(PREFS_MUTE_KEY)) {
	        mute = bool.Parse(PlayerPrefs.GetString(PREFS_MUTE_KEY));
		}
        if (PlayerPrefs.HasKey(PREFS_LEFT_HANDED_KEY)) {
	        leftHanded = bool.Parse(PlayerPrefs.GetString(PREFS_LEFT_HANDED_KEY));
		}
        if (PlayerPrefs.HasKey(PREFS_TUTORIAL_KEY)) {
	        tutorial = bool.Parse(PlayerPrefs.GetString(PREFS_TUTORIAL_KEY));
		}
		if (PlayerPrefs.HasKey(PREFS_AUTO_SIGN_IN_KEY)) {
	        autoSignIn = bool.Parse(PlayerPrefs.GetString(PREFS_AUTO_SIGN_IN_KEY));
		}
		if (PlayerPrefs.HasKey(PREFS_SIGNED_IN_BEFORE_KEY)) {
	        signedInBefore = bool.Parse(PlayerPrefs.GetString(PREFS_SIGNED_IN_BEFORE_KEY));
		}
		if (PlayerPrefs.HasKey(PREFS_SYNCED_HIGH_SCORE_KEY)) {
			// Read with GetInt to match the SetInt calls in the setters.
			syncedHighScore = PlayerPrefs.GetInt(PREFS_SYNCED_HIGH_SCORE_KEY);
		}
		if (PlayerPrefs.HasKey(PREFS_UNSYNCED_HIGH_SCORE_KEY)) {
			unsyncedHighScore = PlayerPrefs.GetInt(PREFS_UNSYNCED_HIGH_SCORE_KEY);
		}
		if (PlayerPrefs.HasKey(PREFS_PLAYS_SINCE_LAST_INTERSTITIAL)) {
			playsSinceLastInterstitial = PlayerPrefs.GetInt(PREFS_PLAYS_SINCE_LAST_INTERSTITIAL);
		}
    }
    
    void Update()
    {        
    }

	public bool getMute() {
		return mute;
	}
	
	public void setMute(bool value) {
		mute = value;
		// Writes through to PlayerPrefs at once. No PlayerPrefs.Save call follows, so the value
		// reaches disk whenever Unity next saves PlayerPrefs.
		PlayerPrefs.SetString(PREFS_MUTE_KEY, value.ToString());
	}
	
	public bool getLeftHanded() {
		return leftHanded;
	}
	
	public void setLeftHanded(bool value) {
		leftHanded = value;
		PlayerPrefs.SetString(PREFS_LEFT_HANDED_KEY, value.ToString());
	}
	
	public bool getTutorial() {
		return tutorial;
	}
	
	public void setTutorial(bool value) {
		tutorial = value;
		PlayerPrefs.SetString(PREFS_TUTORIAL_KEY, value.ToString());
	}

	public bool getAutoSignIn() {
		return autoSignIn;
	}

	public void setAutoSignIn(bool value) {
		autoSignIn = value;
		PlayerPrefs.SetString(PREFS_AUTO_SIGN_IN_KEY, value.ToString());
	}
	
	public bool getSignedInBefore() {
		return signedInBefore;
	}
	
	public void setSignedInBefore(bool value) {
		signedInBefore = value;
		PlayerPrefs.SetString(PREFS_SIGNED_IN_BEFORE_KEY, value.ToString());
	}

	public int getSyncedHighScore() {
		return syncedHighScore;
	}

	public void setSyncedHighScore(int value) {
		syncedHighScore = value;
		PlayerPrefs.SetInt(PREFS_SYNCED_HIGH_SCORE_KEY, value);
	}

	public int getUnsyncedHighScore() {
		return unsyncedHighScore;
	}
	
	public void setUnsyncedHighScore(int value) {
		unsyncedHighScore = value;
		PlayerPrefs.SetInt(PREFS_UNSYNCED_HIGH_SCORE_KEY, value);
	}
	
	public int getPlaysSinceLastInterstitial() {
		return playsSinceLastInterstitial;
	}
	
	public void setPlaysSinceLastInterstitial(int value) {
		playsSinceLastInterstitial = value;
		PlayerPrefs.SetInt(PREFS_PLAYS_SINCE_LAST_INTERSTITIAL, value);
	}

	/*
	 * Debug function.
	 */
	public void logPrefs(string message) {
		Debug.Log(message);
		// Prints the caller's label first, then the full dump from the overload below.
		logPrefs();
	}

	public void logPrefs() {
		// Goes through the getters, so it shows the cached fields rather than whatever PlayerPrefs
		// holds now.
		Debug.Log("Mute: " + getMute());
		Debug.Log("Left Handed: " + getLeftHanded());
		Debug.Log("Tutorial: " + getTutorial());
		Debug.Log("Auto Sign In: " + getAutoSignIn());
		Debug.Log("Signed In Before: " + getSignedInBefore());
		Debug.Log("Synced High Score: " + getSyncedHighScore());
		Debug.Log("Un-synced High Score: " + getUnsyncedHighScore());
		Debug.Log("Plays since last interstitial: " + getPlaysSinceLastInterstitial());
	}

}
