/*
 * Drives the game level end to end on top of GameTest. Each test calls startGame, then advances
 * frames, presses, drags and sends messages through run. It checks objects found by name, label
 * texts and what the game printed. Some tests change a stage prefab in Levels.stages, or
 * StageHandler's serialized fields through reflection, to force a case that is otherwise random.
 */
using System;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

public class GameTests : GameTest
{
	/// <summary>
	/// These accessors look their component up on every use rather than caching it, so they return
	/// the one from the most recent load of the level.
	/// </summary>
	private static GameParams game {
		get { return find<GameParams> ("GameController"); }
	}

	private static StageHandler stageHandler {
		get { return find<StageHandler> ("GameController"); }
	}

	private static CameraController cameraController {
		get { return find<CameraController> ("GameController"); }
	}

	/// <summary>
	/// The beam's line: points3 holds its vertices and drawEnd the index of its last drawn one, so
	/// a drawEnd of 1 means a single straight segment.
	/// </summary>
	private static VectorLine laser {
		get { return find<LaserParams> ("Laser").LaserLine; }
	}

	/// <summary>
	/// Callers run a frame after placing, before checking anything the stage's Start sets.
	/// </summary>
	private static GameObject placeStage (int level, float x)
	{
		// level - 1 turns the one-based level into an index; [0] takes that level's first stage
		// prefab.
		GameObject stage = (GameObject)UnityEngine.Object.Instantiate (Levels.stages [level - 1] [0]);
		stage.transform.position = new Vector3 (x, 0);
		return stage;
	}

	/// <summary>
	/// Places the level's stage again, as StageHandler does, until its Start has randomly made the
	/// case wanted (at most 50 times).
	/// </summary>
	private static GameObject placeStageUntil (int level, Func<GameObject, bool> wanted)
	{
		GameObject stage;
		int tries = 0;
		// The do-while places at least once. After 50 misses it returns the last stage even though
		// wanted is false, and the caller's assert then fails; the stages placed earlier stay in
		// the scene.
		do {
			stage = placeStage (level, 20);
			// One frame lets the new stage's Start run before wanted inspects it.
			run ("frames 1");
		} while (!wanted (stage) && ++tries < 50);
		return stage;
	}

	[Fact]
	public void gameStartShowsTheParThenTheGoTextAndScrollsAndMirrorsForLeftHands ()
	{
		startGame ();
		// The opener's par is 2.
		Assert.Equal ("2", text ("ParValue"));
		float startX = Camera.main.transform.position.x;
		// At 70 frames the go text hasn't shown; by 90 it has, and the camera has moved right.
		run ("frames 70");
		Assert.DoesNotContain ("GoText: show", printed ());
		run ("frames 20");
		Assert.Contains ("GoText: show", printed ());
		Assert.True (Camera.main.transform.position.x > startX);

		startGame (leftHanded: true);
		// Left-handed, the scene camera maps screen x 100 to the world x the main camera gives for
		// 1820, a mirror about x 960 (100 + 1820 = 1920).
		Vector3 mirrored = cameraController.SceneCamera.ScreenToWorldPoint (new Vector3 (100, 540));
		Assert.Equal (Camera.main.ScreenToWorldPoint (new Vector3 (1820, 540)).x, mirrored.x, 3);
	}

	[Fact]
	public void tutorialWalksItsPhasesWaitsForTheOpenerAndEndsByItself ()
	{
		startGame (tutorial: true);
		GameObject panel = find ("Tutorial Panel LHS");
		// The panel and its first phase show at start.
		Assert.True (panel.activeSelf && find ("Tutorial1").activeSelf);
		// Two moveToNextPhase messages reach the third phase, whose Next button stays disabled
		// until the beam passes the opener.
		run ("send GameController moveToNextPhase", "send GameController moveToNextPhase");
		Button next = find<Button> ("NextButton");
		Assert.True (find ("Tutorial3").activeSelf);
		Assert.False (next.interactable);

		// Passing the opener moves to the fourth phase, enables Next and relabels it Finish.
		drawMirrorsThroughGap ();
		Assert.True (find ("Tutorial4").activeSelf);
		Assert.True (next.interactable);
		Assert.Equal ("Finish", text ("Next"));
		run ("frames 290");
		Assert.True (panel.activeSelf);
		// Clears earlier output, so the next Contains sees only these last 20 frames, in which the
		// panel hides itself and stores the tutorial as done.
		printed ();
		run ("frames 20");
		Assert.False (panel.activeSelf);
		Assert.False (preferences.getTutorial ());
		Assert.Contains ("GoText: show", printed ());

		// Finish pressed before the auto-hide ends the tutorial once.
		startGame (tutorial: true);
		run ("send GameController moveToNextPhase", "send GameController moveToNextPhase");
		drawMirrorsThroughGap ();
		// Here the third moveToNextPhase acts as Finish. The go text shows at once and not again
		// in the next 310 frames, which run past the 290 + 20 frames after which the auto-hide ran
		// above.
		run ("send GameController moveToNextPhase");
		Assert.Contains ("GoText: show", printed ());
		run ("frames 310");
		Assert.DoesNotContain ("GoText: show", printed ());
	}

	[Fact]
	public void drawingMirrorsCountsDropsClampsUndoesAndCulls ()
	{
		startGame ();
		MirrorCreator creator = find<MirrorCreator> ("GameController");
		// A press, drag and release makes one mirror and counts it; a one-pixel press and release
		// makes none.
		run ("press 300 200", "drag 350 250", "release 400 300");
		Assert.Single (creator.Mirrors);
		Assert.Equal ("1", text ("MirrorsValue"));
		run ("press 500 200", "release 501 200");
		Assert.Single (creator.Mirrors);

		// A 1200-pixel drag still gives a mirror whose ends, points3[0] and [1], lie 3 world units
		// apart in x and y.
		run ("press 300 900", "drag 900 900", "release 1500 900");
		Vector3[] ends = creator.Mirrors [1].GetComponent<MirrorParams> ().Line.points3;
		Assert.Equal (3, Math.Sqrt (Math.Pow (ends [1].x - ends [0].x, 2) + Math.Pow (ends [1].y - ends [0].y, 2)), 3);
		Assert.Equal ("2", text ("MirrorsValue"));

		// Undo while a mirror is being drawn takes it and the last one; the held line isn't drawn.
		run ("press 700 500", "drag 750 550", "send GameController undo", "drag 760 560", "release 770 570");
		Assert.Single (creator.Mirrors);
		Assert.Equal ("1", text ("MirrorsValue"));
		// Running the camera at speed 20 for 300 frames leaves no mirrors in the list.
		cameraController.Speed = 20;
		run ("frames 300");
		Assert.Empty (creator.Mirrors);
	}

	[Fact]
	public void laserStopsAtTheWallGoesThroughTheGapAndReflectsOffAStaticMirror ()
	{
		startGame ();
		// With no mirrors the beam is one segment that ends at the opener's wall at x = 2.75,
		// where the halo is placed.
		Assert.Equal (1, laser.drawEnd);
		Assert.Equal (2.75f, laser.points3 [1].x, 2);
		Assert.Equal (2.75f, find ("Halo(Clone)").transform.position.x, 2);

		// A level-3 stage at x = 20 lies in the path of the beam raised to y = 3.
		placeStage (3, 20);
		drawMirrorsThroughGap ();
		// Four segments: up to the first mirror, up to y = 3, along y = 3 to x = 20, then down
		// past y = -40 after the reflection.
		Assert.Equal (4, laser.drawEnd);
		Assert.Equal (3, laser.points3 [2].y, 1);
		Assert.Equal (20, laser.points3 [3].x, 0);
		Assert.Equal (3, laser.points3 [3].y, 1);
		Assert.True (laser.points3 [4].y < -40);
	}

	[Fact]
	public void passingTheOpenerScoresItAndMovesTheLabelsOn ()
	{
		startGame ();
		drawMirrorsThroughGap ();
		// Par 2 with two mirrors: the stage's 1000 and 100 for meeting the par.
		Assert.Equal (1100, game.Score);
		// The stage label names the stage just scored while the score label still reads 0. After
		// 200 frames, the par label shows the next stage's 3 and the score label has caught up.
		Assert.Equal ("Low Wall", text ("StageValue"));
		Assert.Equal ("0", text ("ScoreText"));
		run ("frames 200");
		Assert.Equal ("3", text ("ParValue"));
		Assert.Equal (game.Score.ToString (), text ("ScoreText"));
	}

	[Fact]
	public void fiveStagesScoredLevelUpAndUnlockTheLevelAchievement ()
	{
		// Allowing sign-in lets logIn succeed, so an achievement can be unlocked.
		Social.localUser.refuseSignIn = false;
		startGame ();
		find<GoogleServiceManager> ("Persistent Services").logIn ();
		drawMirrorsThroughGap ();
		// Once the camera has come on, two more mirrors lead the beam down to y = 1 and past the
		// fifth stage.
		run ("frames 1800", "press 1424 940", "drag 1500 864", "release 1576 788", "press 1446 702", "drag 1500 648", "release 1554 594", "frames 3");
		// Five stages scored brings level 2, its level-up text, and the level-2 achievement among
		// those printed by showAchievements.
		Assert.Equal (5, stageHandler.getNumScreensScored ());
		Assert.Equal ("2 - Gas", text ("LevelValue"));
		Assert.NotNull (GameObject.Find ("LevelUpText(Clone)"));
		run ("send Persistent Services showAchievements");
		Assert.Contains ("Achievement YOUR_LEVEL_2_ACHIEVEMENT_ID", printed ());
	}

	[Fact]
	public void aBubbleOnAStageLoadedUnderTheBeamPopsOnceStartedAndItsPointsAreAddedAndShown ()
	{
		startGame ();
		drawMirrorsThroughGap ();
		run ("frames 3");
		BonusBubble prefabBubble = Levels.stages [1] [0].GetComponentInChildren<BonusBubble> ();
		// A display probability of 0 hides the prefab's bubble. currentLevelToLoad 2 with a window
		// of 1 narrows the stages loaded to level 2.
		setSerialized (prefabBubble, "displayProbability", 0f);
		setSerialized (stageHandler, "currentLevelToLoad", 2);
		setSerialized (stageHandler, "stageWindowSize", 1);
		// Once the camera has left the opener, a check loads a bubble stage whose bubble hides.
		for (int i = 0; i < 900 && GameObject.Find ("Bubble(Clone)") == null; i++) {
			run ("frames 1");
		}
		// With the camera stopped in the next stage, the next check, two seconds on, loads one
		// whose bubble shows, at x = 88.9, where the beam will run.
		setSerialized (prefabBubble, "displayProbability", 1f);
		cameraController.Speed = 0;
		cameraController.SceneCamera.transform.position = new Vector3 (30, 0, -10);
		// makeHideable then hide resets the bonus label to 0, so the bonus read later is this
		// bubble's points alone.
		run ("send BonusScoreText makeHideable", "send BonusScoreText hide", "frames 3");
		// Two mirrors lift the beam to the bubbles' height; the second is held, so no stage scores.
		run ("press 1662 810", "release 1770 918", "press 1662 918", "drag 1770 1026");
		// The score before the pop; the loop then waits up to 130 frames for the shown bubble.
		int score = game.Score;
		GameObject bubble = null;
		for (int i = 0; i < 130 && bubble == null; i++) {
			run ("frames 1");
			bubble = GameObject.Find ("BonusBubble");
		}
		// One more frame lets the pop add its points and update the bonus label; both are read
		// before the held mirror is released.
		run ("frames 1");
		string bonus = text ("BonusScoreText");
		int scored = game.Score;
		run ("release 1770 1026");

		// The bubble's TextMesh holds its point value: the score grew by exactly that and the
		// bonus label shows it.
		int points = int.Parse (bubble.GetComponentInChildren<TextMesh> ().text);
		Assert.Contains ("StarBurst: particles", printed ());
		Assert.Equal (score + points, scored);
		Assert.Equal (points.ToString (), bonus);
	}

	[Fact]
	public void stagesFlipWithTheirSignsUprightOrTurnedForLeftHandsAndBoxRotatorsTurnTheirNamedChildren ()
	{
		startGame ();
		// Flipped in X: the wall below is mirrored above, and the sign (the last child) is upright.
		GameObject stage = placeStageUntil (4, flip => flip.GetComponentInChildren<BoxCollider2D> ().transform.position.y > 0);
		// A flipped wall sits at y = 3.5.
		Assert.Equal (3.5f, stage.GetComponentInChildren<BoxCollider2D> ().transform.position.y, 3);
		Assert.Equal (Quaternion.identity, stage.transform.Cast<Transform> ().Last ().rotation);

		// Left-handed, an unflipped stage's sign is turned about y as well.
		startGame (leftHanded: true);
		// Retries until the stage isn't rotated, that is not flipped. The sign's |rotation.y| of 1
		// is a quaternion for a 180° turn about y.
		stage = placeStageUntil (4, flip => flip.transform.rotation.Equals (Quaternion.identity));
		Assert.Equal (1, Math.Abs (stage.transform.Cast<Transform> ().Last ().rotation.y), 3);

		// Only the child whose name holds the fragment turns.
		Levels.stages [4] [0].GetComponent<PrefabBoxRotator> ().nameFragment = "Left";
		stage = placeStageUntil (5, spinners => spinners.GetComponentInChildren<BoxCollider2D> ().transform.rotation.z != 0);
		Assert.NotEqual (0, stage.GetComponentInChildren<BoxCollider2D> ().transform.rotation.z);
		// The sign stays upright though its sibling turned.
		Assert.Equal (Quaternion.identity, stage.transform.Cast<Transform> ().Last ().rotation);

		// With no null rotate and every rotator above the level, none turns.
		PrefabBoxRotator rotator = Levels.stages [4] [0].GetComponent<PrefabBoxRotator> ();
		rotator.includeNullRotate = false;
		rotator.randomRotateLevel = rotator.gradualRotateLevel = rotator.fixed30RotateLevel = rotator.fixed45RotateLevel = 2;
		// No retry is needed: with these settings every placement leaves the wall unturned.
		stage = placeStage (5, 20);
		run ("frames 1");
		Assert.Equal (Quaternion.identity, stage.GetComponentInChildren<BoxCollider2D> ().transform.rotation);
	}

	[Fact]
	public void gameOverShowsTheStatsBoardStoresAndPostsTheScore ()
	{
		Social.localUser.refuseSignIn = false;
		startGame ();
		find<GoogleServiceManager> ("Persistent Services").logIn ();
		// Four plays since the last interstitial makes this game over the fifth, which shows one.
		preferences.setPlaysSinceLastInterstitial (4);
		drawMirrorsThroughGap ();
		run ("frames 3");
		// Speed 30 for 200 frames ends the game after three stages scored with two mirrors, for
		// 4300.
		cameraController.Speed = 30;
		run ("frames 200");

		Assert.True (game.GameOver);
		Assert.True (find ("StatsPanel").activeSelf);
		Assert.False (find ("ParPanel").activeSelf);
		Assert.Equal ("4300", text ("FinalScore"));
		Assert.Equal ("3", find ("StagesCompletedRow").GetComponentInChildren<Text> ().text);
		Assert.Equal ("2", find ("MirrorsDrawnRow").GetComponentInChildren<Text> ().text);
		// At least, not equal: the shared PlayerPrefs file may already hold a higher score from an
		// earlier test.
		Assert.True (PlayerPrefs.GetInt (Stats.HIGH_SCORE_KEY) >= 4300);
		// Signed in, the board hides sign-in and offers the leaderboards.
		Assert.False (find ("StatsSignInButton").activeSelf);
		Assert.True (find ("StatsLeaderBoardsButton").activeSelf);
		string shown = printed ();
		Assert.Contains ("Interstitial YOUR_GAME_OVER_INTERSTITIAL_AD_UNIT_ID: shown", shown);
		Assert.Contains ("Banner YOUR_SCORE_BOARD_BANNER_AD_UNIT_ID: shown", shown);
		run ("send GUI Camera showLeaderBaord");
		Assert.Contains ("Leaderboard YOUR_HIGH_SCORE_LEADERBOARD_ID: " + PlayerPrefs.GetInt (Stats.HIGH_SCORE_KEY), printed ());
	}

	[Fact]
	public void afterTheGamePlayAgainReloadsAndEscapeFadesBackToTheMenu ()
	{
		startGame ();
		printed ();
		// playAgain reloads level 1 within one frame.
		run ("send GameController playAgain", "frames 1");
		Assert.Contains ("Loaded level 1", printed ());
		// Escape after 100 frames returns to level 0 within 100 more and hides the score-board
		// banner.
		run ("frames 100", "key Escape", "frames 100");
		string shown = printed ();
		Assert.Contains ("Banner YOUR_SCORE_BOARD_BANNER_AD_UNIT_ID: hidden", shown);
		Assert.Contains ("Loaded level 0", shown);
		Assert.NotNull (GameObject.Find ("Main Menu"));
	}

	[Fact]
	public void prefabReplacerSwapsTheOpenersWallForAFreshCopy ()
	{
		startGame ();
		GameObject old = find ("Opener").GetComponentInChildren<BoxCollider2D> ().gameObject;
		// Rotating the wall by 10° checks that the replacement copies rotation as well as
		// position.
		old.transform.Rotate (0, 0, 10);
		Vector3 position = old.transform.position;
		Quaternion rotation = old.transform.rotation;

		run ("send Prefab Replacer Go");
		GameObject fresh = find ("Opener").GetComponentInChildren<BoxCollider2D> ().gameObject;
		// Unity's overloaded == makes a destroyed object equal null, so this checks the old wall
		// was destroyed.
		Assert.True (old == null);
		Assert.Equal ("Wall", fresh.name);
		Assert.Equal (position.x, fresh.transform.position.x, 4);
		Assert.Equal (position.y, fresh.transform.position.y, 4);
		Assert.Equal (rotation.z, fresh.transform.rotation.z, 4);
		Assert.Equal (7, fresh.transform.localScale.y);
	}

	[Fact]
	public void destroyerRemovesItsObjectOnItsAnimationEvent ()
	{
		startGame ();
		// A bare object with a Destroyer is gone as soon as its message arrives.
		new GameObject ("Fading Text").AddComponent<Destroyer> ();
		run ("send Fading Text destroyGameObject");
		Assert.Null (GameObject.Find ("Fading Text"));
	}

	[Fact]
	public void stageScoreHalvesBeyondMaxOverParAndGrowsTheBonusUnderPar ()
	{
		startGame ();
		// With par 3 the test expects 500 for six mirrors (three over) and 1000 for five (two
		// over). Three, meeting par, gives 1000 + 100, and one, two under, gives 1600.
		game.Par = 3;
		int[][] mirrorsAndScores = { new[] { 6, 500 }, new[] { 5, 1000 }, new[] { 3, 1100 }, new[] { 1, 1600 } };
		foreach (int[] each in mirrorsAndScores) {
			game.NumMirrorsThisStage = each [0];
			Assert.Equal (each [1], stageHandler.calculateStageScore ());
		}
	}

	[Fact]
	public void bonusPointsAddUpUntilTheBonusTextIsHidden ()
	{
		startGame ();
		GuiController gui = find<GuiController> ("GUI Camera");
		// Only the two additions flagged true reach the bonus label, 600 + 900 = 1500. All three
		// reach the score: 600 + 900 + 1200 = 2700.
		gui.addPoints (600, true);
		gui.addPoints (900, true);
		gui.addPoints (1200, false);
		Assert.Equal ("1500", text ("BonusScoreText"));
		Assert.Equal (2700, game.Score);

		// hide alone leaves the label; only after makeHideable does hide reset it to 0.
		run ("send BonusScoreText hide");
		Assert.Equal ("1500", text ("BonusScoreText"));
		run ("send BonusScoreText makeHideable", "send BonusScoreText hide");
		Assert.Equal ("0", text ("BonusScoreText"));

		// A smaller addition that ends first leaves the label at the stored score.
		run ("frames 20");
		gui.addPoints (10, false);
		run ("frames 200");
		// 2700 + 10 = 2710.
		Assert.Equal ("2710", text ("ScoreText"));
	}

	[Fact]
	public void mirrorCountNeverGoesBelowZeroAndItsLabelWaitsWhileBlocked ()
	{
		startGame ();
		// Decrementing at zero leaves the count at 0.
		game.decrementMirrorCount ();
		Assert.Equal (0, game.NumMirrorsThisStage);
		// While updates are blocked the label keeps 0 though the count is 1. It changes only when
		// updateNumMirrorsDisplay is called after unblocking.
		game.AllowNumMirrorsDisplayUpdate = false;
		game.incrementMirrorCount ();
		Assert.Equal (1, game.NumMirrorsThisStage);
		Assert.Equal ("0", text ("MirrorsValue"));
		game.AllowNumMirrorsDisplayUpdate = true;
		game.updateNumMirrorsDisplay ();
		Assert.Equal ("1", text ("MirrorsValue"));
	}

	[Fact]
	public void laserPassesATooShortMirrorAndStopsAtItsSegmentCap ()
	{
		startGame ();
		// While the 8-pixel mirror is held the beam ends beyond x = 40; once released it ends at
		// the wall's 2.75 again.
		run ("press 420 536", "drag 420 544");
		Assert.Equal (1, laser.drawEnd);
		Assert.True (laser.points3 [1].x > 40);
		run ("release 420 544");
		Assert.Equal (2.75f, laser.points3 [1].x, 2);

		// A small static mirror turns the beam almost straight up between two long ones, 1 apart.
		GameObject turn = placeStage (3, 0).GetComponentInChildren<BoxCollider2D> ().gameObject;
		turn.transform.position = new Vector3 (-5, 0);
		turn.transform.rotation = Quaternion.AngleAxis (43, Vector3.forward);
		turn.transform.localScale = new Vector3 (0.05f, 0.2f, 1);
		foreach (float y in new[] { 0.5f, -0.5f }) {
			Transform side = placeStage (3, 0).GetComponentInChildren<BoxCollider2D> ().transform;
			side.position = new Vector3 (-2, y);
			side.rotation = Quaternion.identity;
			side.localScale = new Vector3 (4, 0.1f, 1);
		}
		run ("press 300 100", "release 300 100");
		// After a press and release in one place the beam has the full MAX_LASER_PARTS segments.
		// It ends on one side at |y| ≈ 0.5, with the halo at that end.
		Assert.Equal (LaserTrajectory.MAX_LASER_PARTS, laser.drawEnd);
		Vector3 end = laser.points3 [laser.drawEnd];
		Assert.Equal (0.5f, Math.Abs (end.y), 2);
		Assert.Equal (end.x, find ("Halo(Clone)").transform.position.x, 3);
	}

	[Fact]
	public void openerSpeedUpsAndTheStagePoolFollowTheLevelWindow ()
	{
		startGame ();
		// At start the opener's stages are loaded and no bubble stage is.
		Assert.NotNull (GameObject.Find ("Low Wall(Clone)"));
		Assert.Null (GameObject.Find ("Bubble(Clone)"));
		// Each opener stage scored raises the camera speed: 0.75 after the first, 1 after the
		// second.
		stageHandler.attemptToScoreStage (1000);
		Assert.Equal (0.75f, cameraController.Speed);
		stageHandler.attemptToScoreStage (1000);
		Assert.Equal (1f, cameraController.Speed);
		Assert.Equal ("Low Wall", text ("StageValue"));

		Engine.loadLevel (1);
		// Set after the load but before its first frame, so the stage handler's first frame reads
		// them. Only level-3 stages are then loaded.
		setSerialized (stageHandler, "currentLevelToLoad", 3);
		setSerialized (stageHandler, "stageWindowSize", 1);
		run ("frames 1");
		Assert.Equal ("Static Mirror", GameObject.Find ("Static Mirror(Clone)").GetComponent<StageParams> ().displayName ());
		Assert.Null (GameObject.Find ("Low Wall(Clone)"));
		Assert.Null (GameObject.Find ("Bubble(Clone)"));
	}

	[Fact]
	public void toughLevelsCycleTheirSpeedUpAndTurnsAndLevelsPastTheEighthAreNumbered ()
	{
		startGame ();
		// Level 5 with one stage per level makes each stage scored a level up. printed() then
		// clears the output, so each step below sees only what its scoring printed.
		stageHandler.Level = 5;
		setSerialized (stageHandler, "stagesPerLevel", 1);
		cameraController.Speed = 10;
		run ("frames 250");
		printed ();

		string[] turns = { "RotateNone", "RotateUp", "RotateDown", "RotateBoth" };
		string[] names = { "6 - Dye", "7 - Free Electron", "8 - Quantum Cascade", "Nuclear Pump 1" };
		for (int i = 0; i < turns.Length; i++) {
			stageHandler.attemptToScoreStage (float.MaxValue);
			// The camera's turns run none, up, down, both in order, and the name after "8 -
			// Quantum Cascade" is numbered.
			Assert.Contains ("Scene Camera: " + turns [i], printed ());
			Assert.Equal (names [i], text ("LevelValue"));
			// From the third tough level on, every level up to the one loaded is in the pool.
			Assert.Equal (i >= 2 ? 5 : 2, getSerialized (stageHandler, "stageWindowSize"));
			// Only the first level up here shows the speed-up text instead of the level-up one.
			// Its speed is 0.75 × 1.2 = 0.9, not the 10 set above.
			if (i == 0) {
				Assert.Equal (0.75f * 1.2f, cameraController.Speed, 4);
				Assert.NotNull (GameObject.Find ("SpeedUpText(Clone)"));
				Assert.Null (GameObject.Find ("LevelUpText(Clone)"));
			}
		}
		// By the last, the level-up text has appeared.
		Assert.NotNull (GameObject.Find ("LevelUpText(Clone)"));
	}
}
