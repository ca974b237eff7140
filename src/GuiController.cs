/*
 * Drives the in-game and game-over interface. It keeps one static instance and, in Start, wires up
 * the game parameters and the ad and sign-in services from named scene objects. It animates the
 * score label toward the stored score as points are added. At game end, displayStatsBoard hides
 * the play widgets, fills each stats row from a map of Stat values and requests the ads. While the
 * stats panel is visible, Update keeps the sign-in, leaderboard and achievement buttons in step
 * with the sign-in state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AssemblyCSharp;

[ExecuteInEditMode]
public class GuiController : MonoBehaviour
{
	public static readonly float GO_TEXT_DELAY = 1.33f;
	private static readonly float ANIMATE_POINTS_TIME = 1.5f;
	private static readonly int ANIMATE_POINTS_EACH_FRAMES = 3;
	private static readonly float BONUS_SCORE_RHS_OFFSET_PCT = 0.079f;
	private static readonly string YOUR_SCORE_TEXT = "Your Score";
	private static readonly string HIGH_SCORE_TEXT = "High Score!";
	/// <summary>
	/// Set in Awake, so Instance is null until this component has awakened, and a later
	/// GuiController replaces it.
	/// </summary>
	private static GuiController instance;
	private GameParams gameParams;
	private Text bonusScoreTextText;
	private GoogleServiceManager googleServiceManager;
	private GoogleAdMobManager googleAdMobManager;
	private Animator bonusTextAnimator;
	private BonusScoreController bonusScoreController;
	private PreferencesManager preferences;

	[SerializeField] private Text yourScoreLabel;
	[SerializeField] private GameObject statsPanel;
	[SerializeField] private Color highlightBackgroundColour;

	[SerializeField] private GameObject scrollBar;

	[SerializeField] private GameObject parPanel;
	[SerializeField] private Color parColour;
	[SerializeField] private Color overParColour;
	[SerializeField] private Color defaultParPanelColour;

	[SerializeField] private GameObject bonusScoreText;
	[SerializeField] private GameObject stageLabel;
	[SerializeField] private GameObject levelLabel;
	[SerializeField] private GameObject undoButton;
	[SerializeField] private Text finalScoreText;
	[SerializeField] private GameObject highScoreRow;
	[SerializeField] private GameObject scoreText;
	[SerializeField] private GameObject stagesCompletedRow;
	[SerializeField] private GameObject mostStagesCompletedRow;
	[SerializeField] private GameObject mirrorsDrawnRow;
	[SerializeField] private GameObject mostMirrorsDrawnRow;
	[SerializeField] private GameObject timeSurvivedRow;
	[SerializeField] private GameObject longestTimeSurvivedRow;
	[SerializeField] private GameObject killedByStageRow;
	[SerializeField] private GameObject timesKilledByStageRow;
	[SerializeField] private GameObject nemesisStageRow;
	[SerializeField] private GameObject longestMirrorTimeRow;
	[SerializeField] private GameObject longestEverMirrorTimeRow;
	[SerializeField] private GameObject totalMirrorTimeRow;
	[SerializeField] private GameObject longestTotalMirrorTimeRow;
	[SerializeField] private GameObject goText;
	[SerializeField] private Color highScoreColour;

	[SerializeField] private GameObject signInObject;
	[SerializeField] private GameObject leaderBoardsObject;
	[SerializeField] private GameObject achievementsObject;
	private Button signInButton;

	private Text scoreTextText;
	/// <summary>
	/// Value shown on the score label: it starts equal to gameParams.Score and lags behind it while
	/// animateAddPoints coroutines run.
	/// </summary>
	private int displayedScore;

	void Awake ()
	{
		instance = this;
	}

	public static GuiController Instance {
		get { return instance; }
	}

	void Start ()
	{
		// Both objects are found by name, so Start needs a GameObject called GameController and
		// one called Persistent Services in the scene.
		GameObject gameControllerObject = GameObject.Find ("GameController");
		gameParams = gameControllerObject.GetComponent<GameParams> ();
		bonusScoreTextText = bonusScoreText.GetComponent<Text> ();
		GameObject persistentServicesObject = GameObject.Find ("Persistent Services");
		googleServiceManager = persistentServicesObject.GetComponent<GoogleServiceManager> ();
		googleAdMobManager = persistentServicesObject.GetComponent<GoogleAdMobManager> ();
		preferences = persistentServicesObject.GetComponent<PreferencesManager> ();
		bonusTextAnimator = bonusScoreText.GetComponent<Animator> ();
		bonusScoreController = bonusScoreText.GetComponent<BonusScoreController> ();
		signInButton = signInObject.GetComponent<Button> ();

		// Places the bonus text a fixed fraction of the full view width in from the right edge:
		// with orthographicSize 5 and aspect 1.6, halfWidth is 8 and x = 8 − 0.079 × 8 × 2 =
		// 6.736.
		float halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
		Vector3 bonusTextPosition = bonusScoreText.transform.position;
		bonusTextPosition.x = halfWidth - BONUS_SCORE_RHS_OFFSET_PCT * halfWidth * 2.0f;
		bonusScoreText.transform.position = bonusTextPosition;
		
		scoreTextText = scoreText.GetComponent<Text>();
		displayedScore = gameParams.Score;
		scoreTextText.text = gameParams.Score.ToString();

		// Left-handed play mirrors the bonus text to the left side (x = −6.736 in the example
		// above) and turns it 180 degrees; this reuses bonusTextPosition, so it must follow the
		// right-hand placement.
		if (preferences.getLeftHanded ()) {
			bonusTextPosition.x *= -1;
			bonusScoreText.transform.position = bonusTextPosition;
			bonusScoreText.transform.Rotate (Vector3.forward, 180.0f);
		}
	}

	void Update ()
	{
		// The buttons are refreshed every frame, but only while the stats panel is active.
		if (statsPanel.activeSelf) {
			setButtonState ();
		}
	}

	public void displayStatsBoard (Dictionary<string, Stat> statsMap)
	{
		// Hides the play widgets before showing and filling the panel, and requests the ads only
		// after the board is built.
		parPanel.SetActive (false);
		scoreText.SetActive (false);
		stageLabel.SetActive (false);
		levelLabel.SetActive (false);
		undoButton.SetActive (false);
		statsPanel.SetActive (true);
		constructStatsBoard (statsMap);
		showGameOverInterstitial ();
		showScoreBoardBanner ();
	}

	private void constructStatsBoard (Dictionary<string, Stat> statsMap)
	{
		// Each stat is looked up by its Stats key, and one Stat can feed two rows: its Current
		// value on one and its Record on the other.
		Stat highScoreStat;
		statsMap.TryGetValue (Stats.HIGH_SCORE_KEY, out highScoreStat);
		Stat mostStagesCompletedStat;
		statsMap.TryGetValue (Stats.MOST_STAGES_KEY, out mostStagesCompletedStat);
		Stat mostMirrorsDrawnStat;
		statsMap.TryGetValue (Stats.MOST_MIRRORS_KEY, out mostMirrorsDrawnStat);
		Stat timeSurvivedStat;
		statsMap.TryGetValue (Stats.LONGEST_TIME_KEY, out timeSurvivedStat);
		Stat nemesisStageStat;
		Stat killedByStageStat;
		statsMap.TryGetValue (Stats.NEMESIS_STAGE_KEY, out nemesisStageStat);
		statsMap.TryGetValue (Stats.STAGE_DEATHS_KEY, out killedByStageStat);
		Stat longestMirrorTimeStat;
		statsMap.TryGetValue (Stats.LONGEST_MIRROR_TIME_KEY, out longestMirrorTimeStat);
		Stat longestTotalMirrorTimeStat;
		statsMap.TryGetValue (Stats.LONGEST_TOTAL_MIRROR_TIME_KEY, out longestTotalMirrorTimeStat);

		// A beaten high score changes the heading to High Score! and tints both the heading and
		// the final score.
		finalScoreText.text = highScoreStat.Current.ToString ();
		yourScoreLabel.text = highScoreStat.RecordBeaten ? HIGH_SCORE_TEXT : YOUR_SCORE_TEXT;
		if (highScoreStat.RecordBeaten) {
			finalScoreText.color = highScoreColour;
			yourScoreLabel.color = highScoreColour;
		}
		configureStatsRow (highScoreRow, highScoreStat, true);
		configureStatsRow (stagesCompletedRow, mostStagesCompletedStat, false);
		configureStatsRow (mostStagesCompletedRow, mostStagesCompletedStat, true);
		configureStatsRow (mirrorsDrawnRow, mostMirrorsDrawnStat, false);
		configureStatsRow (mostMirrorsDrawnRow, mostMirrorsDrawnStat, true);
		configureStatsRow (timeSurvivedRow, timeSurvivedStat, false);
		configureStatsRow (longestTimeSurvivedRow, timeSurvivedStat, true);
		// The killed-by row shows the nemesis stat's current value, while the nemesis row shows
		// that same stat's record.
		configureStatsRow (killedByStageRow, nemesisStageStat, false);
		configureStatsRow (timesKilledByStageRow, killedByStageStat, false);
		configureStatsRow (nemesisStageRow, nemesisStageStat, true);
		configureStatsRow (longestMirrorTimeRow, longestMirrorTimeStat, false);
		configureStatsRow (longestEverMirrorTimeRow, longestMirrorTimeStat, true);
		configureStatsRow (totalMirrorTimeRow, longestTotalMirrorTimeStat, false);
		configureStatsRow (longestTotalMirrorTimeRow, longestTotalMirrorTimeStat, true);
	}

	private void configureStatsRow (GameObject statsTableRow, Stat stat, bool showRecord)
	{
		// Only children named exactly StatText get text, so a row without one is left unchanged;
		// the row's Image is tinted only on record rows whose record was beaten, and nothing here
		// puts the colour back.
		foreach (Transform child in statsTableRow.transform) {
			GameObject childGO = child.gameObject;
			if (childGO.name.Equals ("StatText")) {
				childGO.GetComponent<Text> ().text = showRecord ? stat.Record : stat.Current;
				if (showRecord && stat.RecordBeaten) {
					statsTableRow.GetComponent<Image> ().color = highlightBackgroundColour;
				}
			}
		}
	}
	
	public void setStageEndParPanelColour (bool overPar)
	{
		// Tints the par panel at the end of a stage; resetParPanelColour puts the default back.
		parPanel.GetComponent<Image> ().color = overPar ? overParColour : parColour;
	}
	
	public void resetParPanelColour ()
	{
		parPanel.GetComponent<Image> ().color = defaultParPanelColour;
	}
	
	public void addPoints (int points, bool showBonusOnScreen)
	{
		// On-screen bonuses add up in BonusScoreController.CurrentBonus, so the label shows the
		// running bonus total and the showBonus trigger replays its animation.
		if (showBonusOnScreen) {
			int currentBonus = bonusScoreController.CurrentBonus;
			bonusScoreController.CurrentBonus = currentBonus + points;
			bonusScoreTextText.text = bonusScoreController.CurrentBonus.ToString ();
			bonusTextAnimator.SetTrigger ("showBonus");
		}
		// The stored Score is updated at once while the label catches up; animations that overlap
		// add to the same displayed score, so the label ends at the stored Score.
		StartCoroutine (animateAddPoints (points));
		gameParams.Score = gameParams.Score + points;
	}

	public void showScoreBoardBanner ()
	{
		googleAdMobManager.showScoreBoardBanner ();
	}

	public void hideScoreBoardBanner ()
	{
		googleAdMobManager.hideScoreBoardBanner ();
	}

	public void showGameOverInterstitial ()
	{
		googleAdMobManager.showGameOverInterstitial ();
	}

	public void showGoText (float delay)
	{
		// A zero or negative delay shows the text at once; otherwise a coroutine waits first.
		if (delay > 0) {
			StartCoroutine (showDelayedGoText (delay));
		} else {
			goText.GetComponent<Animator> ().SetTrigger ("show");
		}
	}

	private IEnumerator showDelayedGoText (float delay)
	{
		yield return StartCoroutine (wait (delay));
		goText.GetComponent<Animator> ().SetTrigger ("show");
	}
	
	private IEnumerator animateAddPoints (int points)
	{
		int totalPointsToAdd = points;
		int pointsYetToAdd = points;
		// Each step spans ANIMATE_POINTS_EACH_FRAMES frames, so effectiveTime = 1.5 / 3 = 0.5; at
		// 60 fps, adding 100 points gives floor(0.0167 / 0.5 × 100) = 3 per step every 3 frames,
		// about 1.7 seconds in all.
		float effectiveTime = ANIMATE_POINTS_TIME / ANIMATE_POINTS_EACH_FRAMES;
		
		// Counting starts one second after the points are awarded.
		yield return StartCoroutine (wait (1.0f));
		while (pointsYetToAdd > 0) {
			int increment = Mathf.FloorToInt (Time.deltaTime / effectiveTime * totalPointsToAdd);
			// At least one point is added per step so small totals still finish, and never more
			// than what remains, so the label cannot pass the target.
			if (increment < 1) {
				increment = 1;
			}
			if (increment > pointsYetToAdd) {
				increment = pointsYetToAdd;
			}
			displayedScore += increment;
			pointsYetToAdd -= increment;
			scoreTextText.text = displayedScore.ToString ();
			yield return StartCoroutine (waitFrames (ANIMATE_POINTS_EACH_FRAMES));
		}
	}
	
	private IEnumerator wait (float duration)
	{
		float timer = 0f;
		// Time is added after each yielded frame, so any positive duration waits at least one
		// frame, a zero or negative one ends at once, and the last frame can run past the
		// duration.
		while (timer < duration) {
			yield return null;
			timer += Time.deltaTime;
		}
	}
	
	private IEnumerator waitFrames (int frames)
	{
		// Yields once per frame for the given count; zero or less yields nothing.
		for (int i = 0; i < frames; i++) {
			yield return null;
		}
	}

	public void logIn ()
	{
		googleServiceManager.logIn ();
	}

	public void showLeaderBaord ()
	{
		googleServiceManager.showHighScores ();
	}

	public void showAchievements ()
	{
		googleServiceManager.showAchievements ();
	}

	public void setButtonState ()
	{
		bool isAuthenticated = googleServiceManager.isAuthenticated ();
		bool isSigningIn = googleServiceManager.isSigningIn ();
		// During a sign-in attempt the sign-in button stays visible but disabled; once
		// authenticated it is hidden and the leaderboard and achievement buttons appear instead.
		signInButton.interactable = !isSigningIn;
		signInObject.SetActive (!isAuthenticated);
		leaderBoardsObject.SetActive (isAuthenticated);
		achievementsObject.SetActive (isAuthenticated);
	}
}
