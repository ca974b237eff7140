// The game's levels, built in code as its Unity scenes and prefabs hold them: level 0 the main
// menu, level 1 the game, and the debug scene. Art is a blank placeholder with a name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public static class Levels
{
	/// <summary>
	/// 2 × 5 × 16/9 ≈ 17.78 world units. With the camera stub's default orthographic size of 5 as
	/// the half-height, this is the width a 16:9 view spans. buildGame gives the reference wall
	/// bounds this wide and 10 high, centred on the origin.
	/// </summary>
	private static readonly float SCREEN_WIDTH = 2 * 5 * 16f / 9;
	/// <summary>
	/// Each entry is used twice. It is the GuiController field that set fills in buildGui, and,
	/// with its first letter upper-cased, the name of the row object made for it. So "highScoreRow"
	/// fills the field highScoreRow with the object HighScoreRow. An entry with no matching field
	/// makes set throw.
	/// </summary>
	private static readonly string[] STATS_ROWS = {
		"highScoreRow", "stagesCompletedRow", "mostStagesCompletedRow", "mirrorsDrawnRow",
		"mostMirrorsDrawnRow", "timeSurvivedRow", "longestTimeSurvivedRow", "killedByStageRow",
		"timesKilledByStageRow", "nemesisStageRow", "longestMirrorTimeRow",
		"longestEverMirrorTimeRow", "totalMirrorTimeRow", "longestTotalMirrorTimeRow"
	};

	/// <summary>
	/// The stage prefabs of the game level last built, one list a level.
	/// </summary>
	public static List<GameObject>[] stages;

	/// <summary>
	/// Only the build actions are stored here, and nothing is built until Engine.loadLevel runs
	/// one. Level 1 is the game whatever the flag; the flag only swaps level 0 between the test
	/// scene and the main menu.
	/// </summary>
	public static void register (bool testScene)
	{
		// The cast to Action gives the conditional expression a type, since two bare method groups
		// have none of their own.
		Engine.registerLevel (0, testScene ? (Action)buildTestScene : buildMainMenu);
		Engine.registerLevel (1, buildGame);
		// As the project's settings order them: the laser retraces a stage that StageHandler
		// loads in the next frame, once the stage has started.
		Engine.setExecutionOrder (typeof(StageHandler), 1);
	}

	private static void buildMainMenu ()
	{
		// The tag makes this camera what Camera.main returns: the first active object in scene
		// order with a Camera and the MainCamera tag.
		camera ("Main Camera").tag = "MainCamera";
		// GoogleServiceManager looks this object up by the name "Persistent Services" to reach its
		// PreferencesManager, so the name must stay as it is.
		GameObject services = new GameObject ("Persistent Services");
		services.AddComponent<PersistentObject> ();
		services.AddComponent<PreferencesManager> ();
		services.AddComponent<GoogleAdMobManager> ();
		services.AddComponent<GoogleServiceManager> ();

		GameObject menuObject = new GameObject ("Main Menu");
		MainMenu menu = menuObject.AddComponent<MainMenu> ();
		set (menu, "mainPanel", make ("MainPanel", menuObject));
		set (menu, "titleTextSprite", make ("Title", menuObject));
		GameObject options = make ("OptionsPanel", menuObject);
		// The options panel starts inactive. Its toggles are still made as its children and can be
		// found, since Program's lookups include inactive objects.
		options.SetActive (false);
		set (menu, "optionsPanel", options);
		set (menu, "muteToggle", make ("MuteToggle", options).AddComponent<Toggle> ());
		set (menu, "leftHandedToggle", make ("LeftHandedToggle", options).AddComponent<Toggle> ());
		set (menu, "tutorialToggle", make ("TutorialToggle", options).AddComponent<Toggle> ());
		set (menu, "signInAutoToggle", make ("SignInAutoToggle", options).AddComponent<Toggle> ());
		// These three buttons sit at the scene root, in neither panel, and no set call hands them
		// to MainMenu.
		button ("SignInButton", null);
		button ("LeaderBoardsButton", null);
		button ("AchievementsButton", null);
		fader ();
	}

	/// <summary>
	/// Order matters here. buildGui must run before the StageHandler fields are set, because
	/// LevelValue and StageValue are looked up by name and a missing one gives null, on which
	/// GetComponent throws. Each template must also be complete before prefab takes it out of the
	/// scene.
	/// </summary>
	private static void buildGame ()
	{
		GameObject mainCamera = camera ("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Animator> ();
		Camera sceneCamera = camera ("Scene Camera").GetComponent<Camera> ();
		sceneCamera.gameObject.AddComponent<Animator> ();
		Camera staticMirrorCamera = camera ("Static Mirror Camera").GetComponent<Camera> ();
		Camera starFieldCamera = camera ("Star Field Camera").GetComponent<Camera> ();
		Camera backgroundCamera = camera ("Background Camera").GetComponent<Camera> ();
		backgroundCamera.gameObject.AddComponent<Animator> ();
		GameObject referenceWall = new GameObject ("Stage Reference Wall");
		// StageHandler and MirrorCreator are both given this same object below.
		referenceWall.AddComponent<Renderer> ().bounds = new Bounds (Vector3.zero, new Vector3 (SCREEN_WIDTH, 10));

		buildGui ();
		fader ();
		GameObject tutorialLeft = tutorialPanel ("Tutorial Panel LHS");
		GameObject tutorialRight = tutorialPanel ("Tutorial Panel RHS");

		// The opener's wall stops the straight beam; two mirrors can lead it over the wall.
		GameObject opener = stage ("Opener", 2, false);
		// The opener is built as a live stage, not a prefab, so it is in the scene from the start;
		// the Prefab Replacer is given it at the end.
		wall ("Wall", opener, new Vector3 (3, -1.5f), new Vector3 (0.5f, 7));

		// prefab returns its argument, so the divider is made and taken out of the scene in one
		// step before StageHandler gets it as boundary.
		GameObject divider = prefab (new GameObject ("Divider"));
		GameObject levelUpText = new GameObject ("LevelUpText");
		levelUpText.AddComponent<Destroyer> ();
		GameObject speedUpText = new GameObject ("SpeedUpText");
		speedUpText.AddComponent<Destroyer> ();
		GameObject mirror = new GameObject ("Mirror");
		set (mirror.AddComponent<MirrorParams> (), "material", asset<Material> ("MirrorMaterial"));
		GameObject halo = new GameObject ("Halo");
		// The Sparks child must exist before the loop below, because makePrefab only takes out of
		// the scene the children present when it runs.
		make ("Sparks", halo).AddComponent<ParticleEmitter> ();
		GameObject wallPrefab = wall ("Wall", null, Vector3.zero, new Vector3 (1, 1));
		// Making these templates prefabs keeps them out of the scene. The engine sends them no
		// Awake, Start or Update, and find never returns them; the game reaches them only through
		// the fields set below.
		foreach (GameObject each in new[] { levelUpText, speedUpText, mirror, halo, wallPrefab }) {
			prefab (each);
		}
		// The five lists are kept in the static field, which the loop below reads.
		stages = buildStages ();

		// Every script on this object wakes together at the end of loadLevel, since building is on
		// while a level builds. Among scripts left at execution order 0, Update then follows scene
		// order and then component order.
		GameObject controller = new GameObject ("GameController");
		CameraController cameraController = controller.AddComponent<CameraController> ();
		set (cameraController, "sceneCamera", sceneCamera);
		set (cameraController, "staticMirrorCamera", staticMirrorCamera);
		set (cameraController, "starFieldCamera", starFieldCamera);
		set (cameraController, "speed", 0.3f);
		Tutorial tutorial = controller.AddComponent<Tutorial> ();
		set (tutorial, "tutorialPanelLHS", tutorialLeft);
		set (tutorial, "tutorialPanelRHS", tutorialRight);
		controller.AddComponent<GameParams> ();
		controller.AddComponent<Stats> ();
		StageHandler stageHandler = controller.AddComponent<StageHandler> ();
		set (stageHandler, "stageReferenceWall", referenceWall);
		set (stageHandler, "boundary", divider);
		set (stageHandler, "levelUpText", levelUpText);
		set (stageHandler, "speedUpText", speedUpText);
		set (stageHandler, "backgroundCamera", backgroundCamera);
		// Engine.find, with inactive objects included, returns the first object of that name in
		// scene order; buildGui made both as label values.
		set (stageHandler, "levelText", Engine.find ("LevelValue", true).GetComponent<Text> ());
		set (stageHandler, "stageText", Engine.find ("StageValue", true).GetComponent<Text> ());
		// With five lists this fills level1Prefabs to level5Prefabs. For level = 1 the field
		// level1Prefabs gets stages[0], the Low Wall list. StageHandler needs a field for each
		// number up to stages.Length.
		for (int level = 1; level <= stages.Length; level++) {
			set (stageHandler, "level" + level + "Prefabs", stages [level - 1]);
		}
		MirrorCreator mirrorCreator = controller.AddComponent<MirrorCreator> ();
		set (mirrorCreator, "mirrorTemplate", mirror);
		set (mirrorCreator, "endCapTexture", asset<Texture2D> ("MirrorEndCap"));
		set (mirrorCreator, "stageReferenceWall", referenceWall);
		set (mirrorCreator, "highThud", asset<AudioClip> ("highThud"));
		set (mirrorCreator, "lowThud", asset<AudioClip> ("lowThud"));
		set (mirrorCreator, "sceneCamera", sceneCamera);
		controller.AddComponent<AudioSource> ();

		// The laser stays a live scene object. Its LaserParams and LaserTrajectory wake with the
		// level, and its halo field points at the Halo prefab made above.
		GameObject laser = new GameObject ("Laser");
		LaserParams laserParams = laser.AddComponent<LaserParams> ();
		set (laserParams, "material", asset<Material> ("LaserMaterial"));
		set (laserParams, "halo", halo);
		laser.AddComponent<LaserTrajectory> ();

		PrefabReplacer replacer = new GameObject ("Prefab Replacer").AddComponent<PrefabReplacer> ();
		// The wall template is the one prefab the replacer holds, and the opener is the one scene
		// object it is given to update.
		replacer.prefabs.Add (wallPrefab);
		replacer.objectsToUpdate = new List<GameObject> { opener };
	}

	/// <summary>
	/// Builds the GUI under one root, whose GuiController gets its children through set. The value
	/// objects LevelValue and StageValue made here are later found by name from buildGame.
	/// </summary>
	private static void buildGui ()
	{
		GameObject guiCamera = new GameObject ("GUI Camera");
		GuiController gui = guiCamera.AddComponent<GuiController> ();
		GameObject scoreText = make ("ScoreText", guiCamera);
		scoreText.AddComponent<Text> ().text = "0";
		set (gui, "scoreText", scoreText);
		GameObject parPanel = make ("ParPanel", guiCamera);
		parPanel.AddComponent<Image> ();
		make ("ParValue", parPanel).AddComponent<Text> ();
		make ("MirrorsValue", parPanel).AddComponent<Text> ();
		set (gui, "parPanel", parPanel);
		GameObject bonusScoreText = make ("BonusScoreText", guiCamera);
		bonusScoreText.AddComponent<Text> ().text = "0";
		bonusScoreText.AddComponent<Animator> ();
		bonusScoreText.AddComponent<BonusScoreController> ();
		set (gui, "bonusScoreText", bonusScoreText);
		// label returns the outer label object, so the GUI holds StageLabel while the "Opener"
		// text sits in its StageValue child.
		set (gui, "stageLabel", label ("StageLabel", "StageValue", "Opener", guiCamera));
		set (gui, "levelLabel", label ("LevelLabel", "LevelValue", "1 - Solid State", guiCamera));
		set (gui, "undoButton", button ("UndoButton", guiCamera));
		GameObject goText = make ("GoText", guiCamera);
		goText.AddComponent<Animator> ();
		set (gui, "goText", goText);

		GameObject statsPanel = make ("StatsPanel", guiCamera);
		// The panel is made inactive before its children are added. They are still made under it
		// and stay inactive in the hierarchy until it is turned on.
		statsPanel.SetActive (false);
		set (gui, "statsPanel", statsPanel);
		set (gui, "yourScoreLabel", make ("YourScoreLabel", statsPanel).AddComponent<Text> ());
		set (gui, "finalScoreText", make ("FinalScore", statsPanel).AddComponent<Text> ());
		set (gui, "scrollBar", make ("ScrollBar", statsPanel));
		foreach (string row in STATS_ROWS) {
			// Only the first letter is upper-cased: "timeSurvivedRow" becomes "TimeSurvivedRow".
			// Each row gets an Image and a StatText child with a Text.
			GameObject rowObject = make (char.ToUpper (row [0]) + row.Substring (1), statsPanel);
			rowObject.AddComponent<Image> ();
			make ("StatText", rowObject).AddComponent<Text> ();
			set (gui, row, rowObject);
		}
		set (gui, "signInObject", button ("StatsSignInButton", statsPanel));
		set (gui, "leaderBoardsObject", button ("StatsLeaderBoardsButton", statsPanel));
		set (gui, "achievementsObject", button ("StatsAchievementsButton", statsPanel));
		set (gui, "highlightBackgroundColour", new Color (1, 1, 0, 1));
		set (gui, "parColour", new Color (0, 1, 0, 1));
		set (gui, "overParColour", new Color (1, 0, 0, 1));
		set (gui, "defaultParPanelColour", new Color (1, 1, 1, 1));
		set (gui, "highScoreColour", new Color (1, 0.84f, 0, 1));
	}

	/// <summary>
	/// Level 1's stage leaves the height of the opener's gap (2 to 5) open; levels 2 and 3 put a
	/// bonus bubble and a static mirror in it.
	/// </summary>
	private static List<GameObject>[] buildStages ()
	{
		// Walls are made as children of their stage, so the prefab call at the end takes them out
		// of the scene along with it.
		GameObject lowWall = stage ("Low Wall", 3, false);
		wall ("Wall", lowWall, new Vector3 (0, -3), new Vector3 (1, 4));

		GameObject bubbleStage = stage ("Bubble", 2, false);
		wall ("WallBase", bubbleStage, new Vector3 (0, -4), new Vector3 (4, 2));
		GameObject bubble = make ("BonusBubble", bubbleStage);
		bubble.AddComponent<BonusBubble> ();
		make ("StarBurst", bubble).AddComponent<ParticleSystem> ();
		GameObject bubbleText = make ("BonusBubbleText", bubble);
		bubbleText.AddComponent<BonusBubbleText> ();
		bubbleText.AddComponent<BoxCollider2D> ();
		bubbleText.AddComponent<Animator> ();
		bubbleText.AddComponent<TextMesh> ();
		bubble.transform.position = new Vector3 (0, 4);

		GameObject mirrorStage = stage ("Static Mirror", 2, false);
		GameObject staticMirror = make ("StaticMirror", mirrorStage);
		staticMirror.tag = "staticMirror";
		// The collider is 2 wide and 0.1 thick. Rotate turns the mirror −45° about z after it is
		// placed at (0, 3).
		staticMirror.AddComponent<BoxCollider2D> ().size = new Vector2 (2, 0.1f);
		make ("StaticMirrorMask", staticMirror).AddComponent<Animator> ();
		staticMirror.transform.position = new Vector3 (0, 3);
		staticMirror.transform.Rotate (0, 0, -45);

		// Passing true sets both canFlipInX and canFlipInY; this is the only stage built
		// flippable.
		GameObject flipStage = stage ("Flip", 3, true);
		wall ("Wall", flipStage, new Vector3 (0, -3.5f), new Vector3 (6, 3));
		make ("Sign", flipStage).tag = "nonRotating";

		GameObject spinStage = stage ("Spinners", 4, false);
		PrefabBoxRotator rotator = spinStage.AddComponent<PrefabBoxRotator> ();
		rotator.includeNullRotate = true;
		rotator.includeRandomRotate = true;
		rotator.includeGradualRotate = true;
		rotator.includeFixed30Rotate = true;
		rotator.includeFixed45Rotate = true;
		// Both wall names below contain this fragment.
		rotator.nameFragment = "Spinner";
		wall ("WallSpinnerLeft", spinStage, new Vector3 (-4, -3), new Vector3 (2, 0.5f));
		wall ("WallSpinnerRight", spinStage, new Vector3 (4, -3), new Vector3 (2, 0.5f));

		// Five levels of one stage each: levels[i] holds the prefab of stagePrefabs[i]. So level 1
		// gets Low Wall (par 3) and level 5 gets Spinners (par 4).
		List<GameObject>[] levels = new List<GameObject>[5];
		GameObject[] stagePrefabs = { lowWall, bubbleStage, mirrorStage, flipStage, spinStage };
		for (int i = 0; i < levels.Length; i++) {
			// prefab runs only after every stage is complete, because makePrefab takes out only
			// the children that exist at that point.
			levels [i] = new List<GameObject> { prefab (stagePrefabs [i]) };
		}
		return levels;
	}

	private static void buildTestScene ()
	{
		camera ("Main Camera").tag = "MainCamera";
		new GameObject ("Test").AddComponent<TestScript> ();
	}

	/// <summary>
	/// At z = −10 the camera sits in front of objects at z = 0. The camera stub's
	/// WorldToScreenPoint then gives them a screen z of 0 − (−10) = 10.
	/// </summary>
	private static GameObject camera (string name)
	{
		GameObject cameraObject = new GameObject (name);
		cameraObject.AddComponent<Camera> ();
		cameraObject.transform.position = new Vector3 (0, 0, -10);
		return cameraObject;
	}

	/// <summary>
	/// Both the main menu and the game build a Fader at the scene root.
	/// </summary>
	private static void fader ()
	{
		GameObject faderObject = new GameObject ("Fader");
		faderObject.AddComponent<GUITexture> ();
		faderObject.AddComponent<Fader> ();
	}

	/// <summary>
	/// This is called twice in buildGame, so both panels hold children named Tutorial1 to Tutorial4
	/// and NextButton. A lookup by such a name gets the one in the left panel, which is made first.
	/// The phases and the panel all start inactive.
	/// </summary>
	private static GameObject tutorialPanel (string name)
	{
		GameObject panel = new GameObject (name);
		for (int phase = 1; phase <= 4; phase++) {
			make ("Tutorial" + phase, panel).SetActive (false);
		}
		// button returns the button object, which becomes the parent of the Next text.
		make ("Next", button ("NextButton", panel)).AddComponent<Text> ().text = "Next";
		panel.SetActive (false);
		return panel;
	}

	/// <summary>
	/// One flag sets both flip axes; par is stored as given.
	/// </summary>
	private static GameObject stage (string name, int par, bool canFlip)
	{
		GameObject stageObject = new GameObject (name);
		StageParams stageParams = stageObject.AddComponent<StageParams> ();
		set (stageParams, "par", par);
		set (stageParams, "canFlipInX", canFlip);
		set (stageParams, "canFlipInY", canFlip);
		return stageObject;
	}

	private static GameObject wall (string name, GameObject parent, Vector3 position, Vector3 scale)
	{
		GameObject wallObject = make (name, parent);
		wallObject.transform.position = position;
		// Only x and y of the given scale are used; z is always 1.
		wallObject.transform.localScale = new Vector3 (scale.x, scale.y, 1);
		wallObject.AddComponent<BoxCollider2D> ();
		wallObject.AddComponent<Animator> ();
		return wallObject;
	}

	private static GameObject label (string name, string valueName, string value, GameObject parent)
	{
		GameObject labelObject = make (name, parent);
		make (valueName, labelObject).AddComponent<Text> ().text = value;
		return labelObject;
	}

	private static GameObject button (string name, GameObject parent)
	{
		GameObject buttonObject = make (name, parent);
		buttonObject.AddComponent<Button> ();
		return buttonObject;
	}

	/// <summary>
	/// A null parent leaves the object at the scene root, as with the main menu buttons.
	/// </summary>
	private static GameObject make (string name, GameObject parent)
	{
		GameObject made = new GameObject (name);
		if (parent != null) {
			made.transform.parent = parent.transform;
		}
		return made;
	}

	/// <summary>
	/// Returns its argument, so one expression can both make an object and take it out of the
	/// scene.
	/// </summary>
	private static GameObject prefab (GameObject made)
	{
		Engine.makePrefab (made);
		return made;
	}

	/// <summary>
	/// Each call makes a new instance, so two calls with the same name give two distinct objects; T
	/// needs a public parameterless constructor.
	/// </summary>
	private static T asset<T> (string name) where T : UnityEngine.Object, new()
	{
		T made = new T ();
		made.name = name;
		return made;
	}

	/// <summary>
	/// Fills a field as the scene does, private or not.
	/// </summary>
	private static void set (object target, string field, object value)
	{
		// GetField finds public and non-public fields of the target's runtime type, but not
		// private fields declared on a base class. A name that matches none gives null, and the
		// call then throws NullReferenceException. A value of the wrong type throws
		// ArgumentException.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}
}
