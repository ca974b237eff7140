using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Streams random stages in on the right as the camera scrolls and culls them once they pass off
/// the left. Also scores each stage once the laser passes it and drives level-ups, speed-ups and
/// recolouring.
/// </summary>
public class StageHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject stageReferenceWall;
    [SerializeField]
    private GameObject boundary;
    [SerializeField]
    private GameObject levelUpText;
    [SerializeField]
    private GameObject speedUpText;
    [SerializeField]
    private Camera backgroundCamera;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text stageText;

    static readonly string OPENER_SCREEN_NAME = "Opener";
    static readonly float CHECK_INTERVAL = 2f;
    static readonly int DIVIDER_Z_POS = 1;
    static readonly int TOUGH_LEVEL_THRESHOLD = 5;
    static readonly int MAX_LEVEL_FOR_COLOUR_CHANGE = 10;

    private int numLevels;
    private System.Random random;
    private float stageUnitsWidth;
    private float halfStageUnitsWidth;
    private float lastCheckTime;
    /// <summary>
    /// loadedStages holds the stages still in the scene, oldest first. unscoredStages holds those
    /// the laser has not yet passed. dividers gets one entry per loaded stage, and stages and
    /// dividers are culled in pairs.
    /// </summary>
    private Queue<GameObject> loadedStages;
    private Queue<GameObject> dividers;
    private Queue<GameObject> unscoredStages;
    private int numScreensScored;
    private Vector3 mirrorCullScreenPoint;
    private GameParams gameParams;
    private bool recalculateLaserPathNextFrame;
    private GuiController guiController;
    private GoogleServiceManager googleServiceManager;
    private CameraController cameraController; 
    private PreferencesManager preferences;
	private bool stageRepeated;
	private string lastStageName;
	private Tutorial tutorial;
	private int numStagesTravelled;
	private GameObject currentStageWhenLastChecked;
	private bool openerCompleted;
	private bool spedUp;

    //Number of stages loaded starts with 1
    //Level 1 starts from stage 1
    private int totalScreensLoaded = 1;
    
    [SerializeField]
	int currentLevel = 1;

	[SerializeField]
	int currentLevelToLoad = 1;
    
    [SerializeField]
	int stagesPerLevel = 5;

	[SerializeField]
	int stageWindowSize = 2;
    
    [SerializeField]
	List<GameObject> level1Prefabs = new List<GameObject>();

    [SerializeField]
	List<GameObject> level2Prefabs = new List<GameObject>();
    
    [SerializeField]
	List<GameObject> level3Prefabs = new List<GameObject>();
    
    [SerializeField]
	List<GameObject> level4Prefabs = new List<GameObject>();
    
    [SerializeField]
	List<GameObject> level5Prefabs = new List<GameObject>();
    
    [SerializeField]
	int clearStageScore = 1000;
    
    [SerializeField]
	int maxOverPar = 2;
    
    [SerializeField]
	int bonusPerMirrorUnder = 100;

    private List<List<GameObject>> stages = new List<List<GameObject>>();
    private List<string> levelNames = new List<string>();
    /// <summary>
    /// Width in screens taken up so far, starting at 1 for the opener. A stage of Size n advances
    /// it by n.
    /// </summary>
    private int totalNumScreens = 1;
    
    void Start()
    {
		random = new System.Random();

		// The list index is the level minus one, and constructStagePool relies on this order.
		stages.Add(level1Prefabs);
		stages.Add(level2Prefabs);
		stages.Add(level3Prefabs);
		stages.Add(level4Prefabs);
		stages.Add(level5Prefabs);

		stageUnitsWidth = stageReferenceWall.renderer.bounds.size.x;
		halfStageUnitsWidth = stageUnitsWidth / 2f;

		//Setup the screen queues
		loadedStages = new Queue<GameObject>();
		unscoredStages = new Queue<GameObject>();
		dividers = new Queue<GameObject>();

		//Add the opener screen to the stageQueue
		GameObject openerScreen = GameObject.Find(OPENER_SCREEN_NAME);
		loadedStages.Enqueue(openerScreen);
		unscoredStages.Enqueue(openerScreen);
		currentStageWhenLastChecked = openerScreen;

		//Set up the game parameters.
		GameObject gameController = GameObject.Find("GameController");
		gameParams = gameController.GetComponent<GameParams>();
		cameraController = gameController.GetComponent<CameraController>();
		// The opener's par is set here because updateParAndStageDisplay only sets par after a
		// stage has been scored.
		gameParams.Par = openerScreen.GetComponentInChildren<StageParams>().Par; 
		tutorial = gameController.GetComponent<Tutorial>();

		
		//Get the Gui manager, so we can add points to the score.
		guiController = GameObject.Find("GUI Camera").GetComponent<GuiController>();
		
		//Get the Google Service Manager
		GameObject persistentServices = GameObject.Find("Persistent Services");
		googleServiceManager = persistentServices.GetComponent<GoogleServiceManager>();
		
		//Get the Preferences Manager
		preferences = persistentServices.GetComponent<PreferencesManager>();
		
		//First dividing line
		loadDivider(1);
		
		//Convert point to screen point to get the boundary for needing to delete.
		Vector3 screenBounds = Camera.main.WorldToScreenPoint(stageReferenceWall.renderer.bounds.size);
		mirrorCullScreenPoint = new Vector3(-screenBounds.x, 0);


		populateLevelNames();

		//Load the initial 2 stages
		loadRandomStage();
		loadRandomStage();
    }

    private void populateLevelNames() {
        levelNames.Add("1 - Solid State");
        levelNames.Add("2 - Gas");
        levelNames.Add("3 - Metal Vapour");
        levelNames.Add("4 - Semiconductor");
        levelNames.Add("5 - Chemical");
        levelNames.Add("6 - Dye");
        levelNames.Add("7 - Free Electron");
        levelNames.Add("8 - Quantum Cascade");
    }

    void Update()
    {
        //Determine if it is too soon to run another nearness to stage check.
        if ((Time.time - lastCheckTime) > CHECK_INTERVAL)
        {
            lastCheckTime = Time.time;

			updateCurrentStageKnowledge();
            cullStageIfNecessary();
            loadStageIfNecessary();
        }
    }

	private void updateCurrentStageKnowledge() {
		float cameraX = Camera.main.transform.position.x;
		GameObject stageUpdated = determineCurrentStage(cameraX);
		// Any change counts, including moving into or out of a gap where determineCurrentStage
		// returns null.
		if (stageUpdated != currentStageWhenLastChecked) {
			currentStageWhenLastChecked = stageUpdated;
			numStagesTravelled++;
		}
	}

    private void cullStageIfNecessary()
    {
        // Only the oldest stage is checked, so at most one stage is culled per check.
        GameObject currentStage = loadedStages.Peek();
        StageParams stageParams = currentStage.GetComponentInChildren<StageParams>();

        float rightHandEdge = currentStage.transform.position.x + (halfStageUnitsWidth * stageParams.Size);
        Vector3 screenPoint = Camera.main.ScreenToWorldPoint(mirrorCullScreenPoint);

        if (rightHandEdge < screenPoint.x)
        {
            //Delete stage
            loadedStages.Dequeue();
            Destroy(currentStage);

            //Delete boundary
            GameObject divider = dividers.Dequeue();
            Destroy(divider);
        }
    }

	private void loadStageIfNecessary() {
		// totalScreensLoaded counts the opener plus each loaded stage. With the opener and two
		// stages (3), the first check already passes because 0 >= 0, so a third stage loads right
		// away.
		if (numStagesTravelled >= (totalScreensLoaded - 3)) {
			loadRandomStage();
		}
	} 	

    /**
     * Returns the game object if the camera's x position is within the boundaries of a stage,
     * null otherwise.
     */
    private GameObject determineCurrentStage(float x)
    {
        foreach (GameObject go in loadedStages)
        {
            if (go != null) {
                StageParams stageParams = go.GetComponent<StageParams>();
                float widthForThisStage = halfStageUnitsWidth * stageParams.Size;
                float leftHandEdge = go.transform.position.x - widthForThisStage;
                // The left edge is exclusive and the right edge inclusive, so a camera exactly on
                // a divider belongs to the stage on its left.
                if (x > leftHandEdge && x <= (go.transform.position.x + widthForThisStage))
                {
                    return go;
                }
            }
        }
        return null;
    }



    private void loadRandomStage()
    {
        List<GameObject> stagePool = constructStagePool();

        //Get a random stage
        GameObject toLoad;
        String newStageName;
        // Redraws only when the previous stage was already a repeat, so one name never appears
        // three times running. A one-entry pool accepts any draw. The pool must not be empty.
        do {
            int randomStageNum = random.Next(stagePool.Count);
	        toLoad = stagePool[randomStageNum];  
	        newStageName = toLoad.name;
        } while (stageRepeated && newStageName.Equals(lastStageName) && stagePool.Count > 1);
        
        stageRepeated = newStageName.Equals(lastStageName);
        lastStageName = newStageName;
        
        //Construct the stage
        GameObject newStage = (GameObject)GameObject.Instantiate(toLoad);
        loadedStages.Enqueue(newStage);
        unscoredStages.Enqueue(newStage);
        changeColours(newStage);
        StageParams currentStageParams = newStage.GetComponent<StageParams>();
        
		//Move the stage off to the right for it to be scrolled in on demand
		int sizeOfStage = currentStageParams.Size;
		// Position is the stage centre. With a width of 10 and totalNumScreens 2, a Size 2 stage
		// is centred at 25, spans 15 to 35, and moves totalNumScreens to 4.
		float offset = halfStageUnitsWidth * (sizeOfStage - 1);
		Vector3 newStagePosition = new Vector3(stageUnitsWidth * totalNumScreens + offset, 0, 0);
		totalNumScreens += sizeOfStage;
		// After a multi-screen stage, the next draw may not reuse its name.
		if (sizeOfStage > 1) {
			stageRepeated = true;
		}
        newStage.transform.position = newStagePosition;

		//Add new divider
		loadDivider(totalNumScreens);

		//Increment counter
		totalScreensLoaded++;

		//Let the laser be recalculated on the next front.
		recalculateLaserPathNextFrame = true;
    }

	private List<GameObject> constructStagePool() {
		List<GameObject> stagePool = new List<GameObject>();
		// The pool joins the lists for currentLevelToLoad and the stageWindowSize - 1 levels below
		// it. For example, level 3 with a window of 2 uses lists 2 and 1, and negative indices are
		// skipped.
		for (int stageToAddFromLevel = 0; stageToAddFromLevel < stageWindowSize; stageToAddFromLevel++) {
			int level = currentLevelToLoad - (1 + stageToAddFromLevel);
			if (level >= 0) {
				stagePool.AddRange(stages[level]);
			}
		}
		return stagePool;
	}

    private void loadDivider(int num)
    {
        GameObject newBoundary = (GameObject)GameObject.Instantiate(boundary);
        dividers.Enqueue(newBoundary);
        newBoundary.transform.position = new Vector3(stageUnitsWidth * num - halfStageUnitsWidth, 0, DIVIDER_Z_POS);
    }

	/// <summary>
	/// Scores at most one stage per call: the oldest unscored stage, once the laser's end x is past
	/// its right edge.
	/// </summary>
	public void attemptToScoreStage(float laserEndPosition) {
		//Determine which stage we are on.
		updateCurrentStageKnowledge();

		//Determine if that stage is unscored
		GameObject toBeScored = unscoredStages.Peek();
		
		StageParams stageParams = toBeScored.GetComponentInChildren<StageParams>();
		float rightHandEdge = toBeScored.transform.position.x +
			(halfStageUnitsWidth * stageParams.Size);
		if (laserEndPosition > rightHandEdge) {
			numScreensScored++;
			
			//Animate level change, if necessary.
			bool levelUp = attemptToLevelUp();
			
			//Score the current stage.
			int score = calculateStageScore();
			guiController.addPoints(score, !levelUp && !preferences.getTutorial());
			
			//Remove stage from the unscored queue
			unscoredStages.Dequeue();
			//Coroutine to update establish and display the new par and the stage name.
			StartCoroutine(updateParAndStageDisplay());
		}
	}

	private bool attemptToLevelUp() {
		bool levelUp = false;


		/*  This is a level 1 hack.
		 *  The game starts off with the camera moving too fast and they screens appearing too fast.
		 *  This is a quick fix.
		 *  
		 *  NOTES - I don't like it because you're now dependent on the screens scored. If you
		 *  remove screens from the early game or add more, the game will miss the chance to perform one
		 *  of these or might perform one prematurely.
		 */
		if (numScreensScored < 3) {
			level1SpeedUps();
		}
		
		//Level-up if necessary.
		if ((numScreensScored % stagesPerLevel) == 0) {
			currentLevel++;
			//Award a level-up achievement for the new level.
			googleServiceManager.awardLevel(currentLevel);
			animateLevelChange();
			levelUp = true;
			// Cleared before toughLevelUp, so the speed-up text only shows when this level-up
			// raised the speed.
			spedUp = false;
			if (currentLevel > TOUGH_LEVEL_THRESHOLD) {
			    toughLevelUp();
            }
			showLevelUpText(spedUp);
		}
		
		// The level to load advances two stages before each level change (at 3, 8, 13 with 5 per
		// level), so the stages streamed in ahead already belong to the next level. It is capped
		// at the number of stage lists.
		if (currentLevelToLoad < stages.Count && ((numScreensScored + 2) % stagesPerLevel) == 0) {
			currentLevelToLoad++;
		}

		return levelUp;
	}

	private void toughLevelUp() {
        // With five stage lists, levels 6, 7, 8 and 9 give 1, 2, 3 and 0, and the cycle repeats.
        // Every fourth level multiplies the speed by 1.2 again, so the speed-ups compound.
        int difficulty = currentLevel - stages.Count;
        int levelsPerSpeedUp = 4;
        int mod = difficulty % levelsPerSpeedUp;
        if (mod == 1) {
            cameraController.Speed *= 1.2f;
            spedUp = true;
            cameraController.SceneCamera.GetComponent<Animator>().SetTrigger("RotateNone");
            Camera.main.GetComponent<Animator>().SetTrigger("RotateNone");
        } else if (mod == 2) {
            cameraController.SceneCamera.GetComponent<Animator>().SetTrigger("RotateUp");
            Camera.main.GetComponent<Animator>().SetTrigger("RotateUp");
        } else if (mod == 3) {
            cameraController.SceneCamera.GetComponent<Animator>().SetTrigger("RotateDown");
            Camera.main.GetComponent<Animator>().SetTrigger("RotateDown");
            // From here on the pool includes every level at or below currentLevelToLoad.
            stageWindowSize = stages.Count;
        } else if (mod == 0) {
            cameraController.SceneCamera.GetComponent<Animator>().SetTrigger("RotateBoth");
            Camera.main.GetComponent<Animator>().SetTrigger("RotateBoth");
        }
    }

    private void showLevelUpText(bool spedUp) {
        if (spedUp) {
            GameObject.Instantiate(speedUpText);
        } else {
            GameObject.Instantiate(levelUpText);
        }
    }

    private void level1SpeedUps() {
        switch (numScreensScored) {
            case 1:
                // Scoring the opener slows the camera to 75% and lets the tutorial end. The second
                // scored stage restores the default speed.
                cameraController.Speed = CameraController.DEFAULT_SPEED * .75f;
                openerCompleted = true;
                // All we need to do here is tell the tutorial its safe to drop out.
                    tutorial.openerCompleted();
                break;
            case 2:
               cameraController.Speed = CameraController.DEFAULT_SPEED;
            break;
        }
    }

	private void animateLevelChange() {
		//Change colours of opener stage if present.
		GameObject openerStage = GameObject.Find(OPENER_SCREEN_NAME);
		if (openerStage != null) {
			changeColours(openerStage);
		}
		
		//Change colours of game stages.
		foreach (GameObject go in loadedStages) {
			changeColours(go);
		}
		
		//Change the BG camera colour (setting the animation frame).
		backgroundCamera.GetComponent<Animator>().SetInteger("level", currentLevel);
	}
	
	/**
	 * For every child that is a game object, look for certain names and add the level
	 * change the colours for every recognised class, otherwise recurse on the children.
	 */
	private void changeColours(GameObject gameObject) {
		// Matching uses substrings, and a matched child's own children are not walked further.
		foreach (Transform childTransform in gameObject.transform) {
			GameObject child = childTransform.gameObject;
			String name = child.name;
			if (name.Contains("StaticMirror")) {
				setAnimatorLevel(child.GetComponentInChildren<Animator>());
			} else if (name.Contains("Wall") || name.Contains("Circle")) {
				setAnimatorLevel(child.GetComponent<Animator>());
			} else {
				changeColours(child);
			}
		}
	}
	
	private void setAnimatorLevel(Animator animator) {
		// The colour level is capped at 10 while currentLevel keeps rising.
		int level = (currentLevel <= MAX_LEVEL_FOR_COLOUR_CHANGE) ? currentLevel : MAX_LEVEL_FOR_COLOUR_CHANGE;
		if (animator != null) {
			animator.SetInteger("level", level);
		}
	}
	
	//
	// Accessors
	//

	public int Level {
		get {
			return currentLevel;
		}
		set {
			currentLevel = value;
		}
	}

	/// <summary>
	/// With 1000 points and par 3: 6 mirrors gives 500, 4 or 5 gives 1000, 3 gives 1100, and 2
	/// gives 1000 + 200 + 100 = 1300. The bonus grows as a triangular number.
	/// </summary>
	public int calculateStageScore() {
		int score = clearStageScore;
		int numOverPar = gameParams.NumMirrorsThisStage - gameParams.Par;
		
		if (numOverPar > maxOverPar) {
			score = score / 2;
		} else if (numOverPar <= 0) {
			int mirrorsUnder = 1 - numOverPar;
			int bonus = 0;
			while(mirrorsUnder > 0) {
				bonus += bonusPerMirrorUnder * mirrorsUnder;
				mirrorsUnder--;
			}
			score = score + bonus;
		}
		return score;
	}

	/// <summary>
	/// Reading clears the flag, so only the first reader after a load sees true.
	/// </summary>
	public bool RecalculateLaserPathNextFrame {
		get {
			bool temp = recalculateLaserPathNextFrame;
			if (temp) {
				recalculateLaserPathNextFrame = false;
			}
			return temp;
		}
	}
	
	private IEnumerator updateParAndStageDisplay() {
		// Runs after the scored stage was dequeued, so this is the next stage.
		GameObject newStage = unscoredStages.Peek();
		levelText.text = getLevelName();
		StageParams newStageParams = newStage.GetComponent<StageParams>();
		stageText.text = newStageParams.displayName();
		
		//Colour the display based on par result.
		guiController.setStageEndParPanelColour(gameParams.NumMirrorsThisStage > gameParams.Par);
		
		//Wait for a bit.
		gameParams.AllowNumMirrorsDisplayUpdate = false;
		gameParams.NumMirrorsThisStage = 0;
		yield return StartCoroutine(wait(2));
		
		//Update the par.
		gameParams.Par = newStage.GetComponentInChildren<StageParams>().Par;
		
		//Update the par display.
		gameParams.AllowNumMirrorsDisplayUpdate = true;
		gameParams.updateNumMirrorsDisplay(); 
		guiController.resetParPanelColour();
	}

	/// <summary>
	/// Counts scaled time. While timeScale is 0, deltaTime is zero and the wait does not finish.
	/// </summary>
	private IEnumerator wait(float duration) {
		float timer = 0;
		while (timer < duration) {
			yield return null;
			timer += Time.deltaTime;
		}
	}
	
	private string getLevelName() {
		if (currentLevel <= levelNames.Count) {
			return levelNames[currentLevel - 1];
		}
		// After the eight named levels, level 10 shows "Nuclear Pump 2".
		return "Nuclear Pump " + (currentLevel - levelNames.Count);
	}
	//
	// Accessors
	//
	
	public int getNumScreensScored() {
		return numScreensScored;
	}
	
	public String getCurrentStageName() {
		return stageText.text;
	}

	public bool isOpenerCompleted() {
		return openerCompleted;
	}
}
