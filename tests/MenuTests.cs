/*
 * Drives the main menu level through GameTest's run and checks persistent services, options and
 * stored preferences, sign-in, the fader, quitting and ads, by finding objects and reading what
 * was printed. Most tests load level 0 first, so they start from the menu whatever the previous
 * test left loaded. Tests that need nothing stored point PlayerPrefs.path at a new temporary file
 * and put the shared path back in finally.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Printed prefixes; a test appends shown, created or destroyed to match one ad event.
	/// </summary>
	private const string MAIN_MENU_BANNER = "Banner YOUR_MAIN_MENU_BANNER_AD_UNIT_ID: ";
	private const string INTERSTITIAL = "Interstitial YOUR_GAME_OVER_INTERSTITIAL_AD_UNIT_ID: ";

	[Fact]
	public void mainMenuKeepsOnePersistentServicesAndShowsItsBanner ()
	{
		Engine.loadLevel (0);
		GameObject services = GameObject.Find ("Persistent Services");
		run ("frames 1", "send Main Menu play", "frames 1");
		Assert.NotNull (GameObject.Find ("GameController"));
		Engine.loadLevel (0);
		run ("frames 1");

		// After the game and back, the menu still has the same services object and printed no new
		// ad ID.
		Assert.Same (services, GameObject.Find ("Persistent Services"));
		string shown = printed ();
		Assert.DoesNotContain ("creating Ad ID", shown);
		Assert.Contains (MAIN_MENU_BANNER + "shown", shown);
	}

	[Fact]
	public void optionsPanelShowsTheStoredSettingsAndStoresEachToggle ()
	{
		Engine.loadLevel (0);
		run ("frames 1");
		PreferencesManager stored = preferences;
		// The panel's toggles must show these stored values when it opens.
		stored.setMute (false);
		stored.setLeftHanded (true);
		stored.setTutorial (false);
		stored.setAutoSignIn (true);

		run ("send Main Menu showOptionsPanel");
		Assert.True (find ("OptionsPanel").activeSelf);
		Assert.False (find<Toggle> ("MuteToggle").isOn);
		Assert.True (find<Toggle> ("LeftHandedToggle").isOn);
		Assert.False (find<Toggle> ("TutorialToggle").isOn);
		Assert.True (find<Toggle> ("SignInAutoToggle").isOn);

		// Each toggle is flipped and then its message sent, so the menu stores the new state.
		run ("toggle MuteToggle", "send Main Menu toggleMute", "toggle LeftHandedToggle", "send Main Menu toggleLeftHanded",
			"toggle TutorialToggle", "send Main Menu toggleTutorial", "toggle SignInAutoToggle", "send Main Menu toggleAutoSignIn");
		// A new manager reads the file back, so the settings were stored and not only kept in
		// memory.
		PreferencesManager reread = new GameObject ("Reader").AddComponent<PreferencesManager> ();
		foreach (PreferencesManager each in new[] { stored, reread }) {
			Assert.True (each.getMute ());
			Assert.False (each.getLeftHanded ());
			Assert.True (each.getTutorial ());
			Assert.False (each.getAutoSignIn ());
		}
	}

	[Fact]
	public void signInShowsTheLeaderboardsAndAchievementsButtons ()
	{
		Engine.loadLevel (0);
		Social.localUser.refuseSignIn = true;
		// With sign-in refused, two log-ins leave the sign-in button showing and the other two
		// hidden.
		run ("frames 1", "send Main Menu logIn", "frames 1");
		assertSignedIn (false);
		run ("send Main Menu logIn", "frames 1");
		assertSignedIn (false);

		// Cleared so that only the later successful sign-in can set it.
		preferences.setSignedInBefore (false);
		Social.localUser.refuseSignIn = false;
		run ("send Main Menu logIn", "frames 1");
		assertSignedIn (true);
		Assert.True (preferences.getSignedInBefore ());
	}

	private static void assertSignedIn (bool signedIn)
	{
		Assert.Equal (!signedIn, find ("SignInButton").activeSelf);
		Assert.Equal (signedIn, find ("LeaderBoardsButton").activeSelf);
		Assert.Equal (signedIn, find ("AchievementsButton").activeSelf);
	}

	[Fact]
	public void playLoadsTheGameAndTheFaderLoadsItAfterFadingOut ()
	{
		Engine.loadLevel (0);
		run ("frames 1", "send Main Menu play", "frames 1");
		Assert.NotNull (GameObject.Find ("GameController"));

		Engine.loadLevel (0);
		GUITexture fade = find<GUITexture> ("Fader");
		// Back at the menu, the fader is still enabled at 80 frames and off by 90.
		Assert.True (fade.enabled);
		run ("frames 80");
		Assert.True (fade.enabled);
		run ("frames 10");
		Assert.False (fade.enabled);

		// makeMainMenuSceneEnd fades out: the menu stays for 80 frames and the game loads within
		// 10 more.
		run ("send Fader makeMainMenuSceneEnd", "frames 80");
		Assert.True (fade.enabled);
		Assert.NotNull (GameObject.Find ("Main Menu"));
		run ("frames 10");
		Assert.NotNull (GameObject.Find ("GameController"));
	}

	[Fact]
	public void quitTidiesUpTheAdsAndQuitsFromTheMenuAndTheGameOverBoard ()
	{
		Engine.loadLevel (0);
		run ("frames 1", "send Main Menu showOptionsPanel");
		// Escape held past the 0.1 s closes the panel only.
		for (int i = 0; i < 12; i++) {
			run ("key Escape");
		}
		Assert.False (find ("OptionsPanel").activeSelf);
		Assert.DoesNotContain ("Application.Quit", printed ());

		// Six frames on, one Escape quits. The banners and the interstitial are destroyed before
		// Application.Quit, the last thing printed.
		run ("frames 6", "key Escape");
		string quitting = printed ();
		Assert.Contains (MAIN_MENU_BANNER + "destroyed", quitting);
		Assert.Contains ("Banner YOUR_SCORE_BOARD_BANNER_AD_UNIT_ID: destroyed", quitting);
		Assert.Contains (INTERSTITIAL + "destroyed", quitting);
		Assert.EndsWith ("Application.Quit" + Environment.NewLine, quitting);

		startGame ();
		// Quitting from the game does the same and sets Engine.quitting.
		run ("send GameController quit");
		quitting = printed ();
		Assert.Contains (MAIN_MENU_BANNER + "destroyed", quitting);
		Assert.EndsWith ("Application.Quit" + Environment.NewLine, quitting);
		Assert.True (Engine.quitting);
	}

	[Fact]
	public void interstitialShowsOnEveryFifthGameOver ()
	{
		Engine.loadLevel (0);
		run ("frames 1");
		GoogleAdMobManager ads = find<GoogleAdMobManager> ("Persistent Services");
		// From 3 plays, one game over raises the count to 4 without an ad. The next shows it,
		// resets to 0 and creates a fresh interstitial.
		preferences.setPlaysSinceLastInterstitial (3);
		printed ();

		ads.showGameOverInterstitial ();
		Assert.DoesNotContain (INTERSTITIAL + "shown", printed ());
		Assert.Equal (4, preferences.getPlaysSinceLastInterstitial ());

		ads.showGameOverInterstitial ();
		string shown = printed ();
		Assert.Contains (INTERSTITIAL + "shown", shown);
		// Searching only from the shown line checks the creation came after it.
		Assert.Contains (INTERSTITIAL + "created", shown.Substring (shown.IndexOf (INTERSTITIAL + "shown")));
		Assert.Equal (0, preferences.getPlaysSinceLastInterstitial ());
	}

	[Fact]
	public void preferencesDefaultWhenNothingIsStoredAndReadBackWhatIs ()
	{
		Engine.loadLevel (0);
		string path = PlayerPrefs.path;
		// A new file holds nothing: mute, left-handed and signed-in-before read false, tutorial
		// and auto sign-in true, and the three numbers sum to 0.
		PlayerPrefs.path = Path.GetTempFileName ();
		try {
			PreferencesManager fresh = new GameObject ("Fresh").AddComponent<PreferencesManager> ();
			Assert.False (fresh.getMute () || fresh.getLeftHanded () || fresh.getSignedInBefore ());
			Assert.True (fresh.getTutorial () && fresh.getAutoSignIn ());
			Assert.Equal (0, fresh.getSyncedHighScore () + fresh.getUnsyncedHighScore () + fresh.getPlaysSinceLastInterstitial ());

			fresh.setSignedInBefore (true);
			fresh.setSyncedHighScore (5);
			fresh.setUnsyncedHighScore (7);
			fresh.setPlaysSinceLastInterstitial (3);
			PreferencesManager reread = new GameObject ("Reader").AddComponent<PreferencesManager> ();
			Assert.True (reread.getSignedInBefore ());
			Assert.Equal (5, reread.getSyncedHighScore ());
			Assert.Equal (7, reread.getUnsyncedHighScore ());
			Assert.Equal (3, reread.getPlaysSinceLastInterstitial ());
		} finally {
			PlayerPrefs.path = path;
		}
	}

	[Fact]
	public void aBestMadeWhileSignedOutReachesTheLeaderboardAtTheNextAutomaticSignIn ()
	{
		Engine.loadLevel (0);
		run ("frames 1");
		GoogleServiceManager services = find<GoogleServiceManager> ("Persistent Services");
		Social.localUser.refuseSignIn = true;
		// A refused log-in leaves the services signed out, then later sign-ins are allowed. best
		// beats both stored scores by 1000.
		services.logIn ();
		Social.localUser.refuseSignIn = false;
		int best = Math.Max (preferences.getUnsyncedHighScore (), preferences.getSyncedHighScore ()) + 1000;

		// Signed out, the post is kept as unsynced; the lower one after it doesn't replace it.
		services.postHighScore (best);
		services.postHighScore (best - 1);
		Assert.Equal (best, preferences.getUnsyncedHighScore ());
		Assert.NotEqual (best, preferences.getSyncedHighScore ());

		preferences.setSignedInBefore (true);
		preferences.setAutoSignIn (false);
		// hideOptionsPanel signs in only with both signed-in-before and auto sign-in set. That
		// sign-in makes the unsynced best the synced one and posts it.
		run ("send Main Menu hideOptionsPanel");
		Assert.False (services.isAuthenticated ());
		preferences.setAutoSignIn (true);
		run ("send Main Menu hideOptionsPanel");
		Assert.True (services.isAuthenticated ());
		Assert.Equal (best, preferences.getSyncedHighScore ());
		services.showHighScores ();
		Assert.Contains ("Leaderboard YOUR_HIGH_SCORE_LEADERBOARD_ID: " + best, printed ());
	}

	[Fact]
	public void debugSceneLabelShowsTheCollidersCentreAndSize ()
	{
		// True for this one load only; finally restores the normal stages even if the load throws.
		Levels.register (true);
		try {
			Engine.loadLevel (0);
		} finally {
			Levels.register (false);
		}
		run ("frames 1");
		// The printed label gives the centre 0, 2 and the size w=0, h=2.
		Assert.Contains ("Label: 0, 2:   w=0, h=2", printed ());
	}
}
