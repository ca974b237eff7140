/*
 * Keeps the state of one game scene, namely the game over flag, score, par and stage mirror count,
 * and shows par and the mirror count in two UI texts. Start finds the texts, fader, camera,
 * tutorial, GUI and persistent services by object name, so those objects must be in the scene. It
 * then reads the preferences once, applies left-handed mirroring and either starts the tutorial or
 * shows the go text. Escape hides the score board banner and starts the fade back to level 0.
 */
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class GameParams : MonoBehaviour {

    private bool gameOver = false;
    private int score = 0;
    private int par = 0;
    private int numMirrorsThisStage = 0;
    private bool allowNumMirrorsDisplayUpdate = true;
    private Text parText;
    private Text mirrorsText;
    private Fader fader;
    private GoogleAdMobManager googleAdMobManager;
    private PreferencesManager preferencesManager;
    private CameraController cameraController;
    private Tutorial tutorialController;
    private GuiController guiController;
    private bool prefsMute;
    private bool prefsLeftHanded;
    private bool prefsTutorial;

    private void Start()
    {
        parText = GameObject.Find("ParValue").GetComponent<Text>();
        // Writing the initial values makes both texts match their fields from the first frame.
        parText.text = par.ToString();
        mirrorsText = GameObject.Find("MirrorsValue").GetComponent<Text>();
        mirrorsText.text = numMirrorsThisStage.ToString();
        this.fader = GameObject.Find("Fader").GetComponent<Fader>();
        GameObject gameController = GameObject.Find("GameController");
        this.cameraController = gameController.GetComponent<CameraController>();
        this.tutorialController = gameController.GetComponent<Tutorial>();
        this.guiController = GameObject.Find("GUI Camera").GetComponent<GuiController>();
        this.googleAdMobManager = GameObject.Find("Persistent Services").GetComponent<GoogleAdMobManager>();
        this.preferencesManager = GameObject.Find("Persistent Services").GetComponent<PreferencesManager>();
        
        // The preferences are read only here; the mute, leftHanded and tutorial properties return
        // these cached copies.
        prefsMute = this.preferencesManager.getMute();
        prefsLeftHanded = this.preferencesManager.getLeftHanded();
        prefsTutorial = this.preferencesManager.getTutorial();

        if (prefsLeftHanded)
        {
            this.cameraController.leftHandedMode();
        }

        if (prefsTutorial)
        {
            this.tutorialController.activate();
        }
        else
        {
            this.guiController.showGoText(GuiController.GO_TEXT_DELAY);
        }
    }

	private void Update()
    {
        // GetKey is true on every frame the key is held, so the isGameSceneEnding check keeps the
        // banner hide and the fade reset from repeating.
        if (Input.GetKey(KeyCode.Escape) && !fader.isGameSceneEnding())
        {
            this.googleAdMobManager.hideScoreBoardBanner();
            fader.makeGameSceneEnd();
        }
    }

    public bool GameOver
    {
        get { return gameOver; }
        set { gameOver = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    public int Par
    {
        get { return par; }
        set
        {
            par = value;
            parText.text = par.ToString();
        }
    }

    public int NumMirrorsThisStage
    {
        get { return numMirrorsThisStage; }
        // Setting the count here leaves the text unchanged; updateNumMirrorsDisplay shows it.
        set { numMirrorsThisStage = value; }
    }

    public bool AllowNumMirrorsDisplayUpdate
    {
        set { allowNumMirrorsDisplayUpdate = value; }
    }

    public void incrementMirrorCount()
    {
        this.numMirrorsThisStage++;
        updateNumMirrorsDisplay();
    }

    public void updateNumMirrorsDisplay()
    {
        // While updates are blocked, incrementMirrorCount still changes the count but the text
        // keeps its old value.
        if (allowNumMirrorsDisplayUpdate)
        {
            this.mirrorsText.text = numMirrorsThisStage.ToString();
        }
    }

    public void decrementMirrorCount()
    {
        // The count stops at zero, and unlike incrementMirrorCount this writes the text even while
        // display updates are blocked.
        if (numMirrorsThisStage > 0)
        {
            this.numMirrorsThisStage--;
            this.mirrorsText.text = numMirrorsThisStage.ToString();
        }
    }

    public void playAgain()
    {
        Application.LoadLevel(1);
    }

    public void quit()
    {
        this.googleAdMobManager.tidyUp();
        Application.Quit();
    }

    public bool mute
    {
        get { return prefsMute; }
    }

    public bool leftHanded
    {
        get { return prefsLeftHanded; }
    }

    public bool tutorial
    {
        get { return prefsTutorial; }
    }
}
