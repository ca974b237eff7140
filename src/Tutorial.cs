/*
 * Steps the player through a tutorial panel made of numbered child objects, showing one at a time.
 * Start picks the right-side panel for left-handed players and the left-side one otherwise, then
 * indexes its Tutorial<n> children by n. activate shows phase 1 and locks camera scrolling.
 * moveToNextPhase advances on each Next press; the last phase unlocks scrolling, relabels the
 * button Finish, and ends the tutorial on its own after five seconds. Phase 3 can keep Next
 * disabled until openerCompleted reports that the stage opener is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	private static readonly string TUTORIAL_PANEL_REGEX = "Tutorial\\d+";
	private static readonly int TUTORIAL_PANEL_SUBSTRING_INDEX = 8;	// Length of "Tutorial"
	private static readonly int INTERACTION_PHASE = 3;
	private static readonly string NEXT_BUTTON_NAME = "NextButton";
	private static readonly string FINISH = "Finish";
	private static readonly float HIDE_TUTORIAL_WAIT_TIME = 5f;
	
	private CameraController cameraController;
	private GuiController guiController;
	private PreferencesManager preferences;
	private StageHandler stageHandler;
	
	private GameObject tutorialPanel;
	
	[SerializeField] private GameObject tutorialPanelLHS;
	[SerializeField] private GameObject tutorialPanelRHS;
	
	private Dictionary<int, GameObject> phases = new Dictionary<int, GameObject>();
	private Button nextButton;
	private int phase = 1;
	
	void Start () {
		GameObject controller = GameObject.Find("GameController");
		cameraController = controller.GetComponent<CameraController>();
		stageHandler = controller.GetComponent<StageHandler>();
		guiController = GameObject.Find("GUI Camera").GetComponent<GuiController>();
		preferences = GameObject.Find("Persistent Services").GetComponent<PreferencesManager>();
		if (preferences.getLeftHanded()) {
			tutorialPanel = tutorialPanelRHS;
		} else {
			tutorialPanel = tutorialPanelLHS;
		}
		populatePhases(tutorialPanel);
	}
	
	void Update () {
		
	}
	
	public void activate() {
		cameraController.Scroll = false;
		phases[1].SetActive(true);
		tutorialPanel.SetActive(true);
	}
	
	private void populatePhases(GameObject panel) {
		Regex regex = new Regex(TUTORIAL_PANEL_REGEX);
		foreach (Transform child in panel.transform) {
			GameObject childObject = child.gameObject;
			if (regex.IsMatch(childObject.name)) {
				// E.g. a child named Tutorial12 yields "12" and key 12; phases are expected to be
				// numbered 1 to Count with no gaps, since moveToNextPhase looks them up by number.
				int phase = Int32.Parse(childObject.name.Substring(TUTORIAL_PANEL_SUBSTRING_INDEX));
				phases.Add(phase, childObject);
			} else if (childObject.name.Equals(NEXT_BUTTON_NAME)) {
				nextButton = childObject.GetComponent<Button>();
			}
		}
	}
	
	public void moveToNextPhase() {
		phase++;
		// Once phase passes the number of phases, the press ends the tutorial instead of showing a
		// panel.
		if (phase <= phases.Count) {
			GameObject oldPhase = phases[phase - 1];
			GameObject newPhase = phases[phase];
			oldPhase.SetActive(false);
			newPhase.SetActive(true);
			if (phase == phases.Count) {
				cameraController.Scroll = true;
				nextButton.gameObject.GetComponentInChildren<Text>().text = FINISH;
				StartCoroutine(autoHideTutorial());
			} else if(phase == INTERACTION_PHASE && !stageHandler.isOpenerCompleted()) {
				nextButton.interactable = false;
			}
		} else {
			endTutorial();
		}
	}
	
	public void endTutorial() {
		// Stops the auto-hide, so a Finish pressed before it ends the tutorial once.
		StopAllCoroutines();
		tutorialPanel.SetActive(false);
		cameraController.Scroll = true;
		guiController.showGoText(0);
		preferences.setTutorial(false);
	}
	
	public void openerCompleted() {
		// Does nothing unless the tutorial preference is on and the player is waiting at phase 3;
		// it then advances to phase 4 and re-enables Next.
		if (preferences.getTutorial() && phase == INTERACTION_PHASE) {
			moveToNextPhase();
			nextButton.interactable = true;
		}
	}
	
	private IEnumerator autoHideTutorial() {
		yield return StartCoroutine(wait(HIDE_TUTORIAL_WAIT_TIME));
		endTutorial();
	}
	
	private IEnumerator wait(float duration) {
		float timer = 0;
		// Yields before adding deltaTime, so it always waits at least one frame and follows scaled
		// game time.
		while(timer < duration) {
			yield return null;
			timer += Time.deltaTime;
		}
	}
}
