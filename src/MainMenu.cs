/*
 * Drives the main menu. At start it finds the shared service components on the "Persistent
 * Services" object. Each frame it shows or hides the sign-in, leaderboard and achievement buttons
 * to match the sign-in state. Button presses are passed on to those services, and the option
 * toggles are written back to stored preferences. Escape closes the options panel if it is open
 * and otherwise quits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{
	private	GoogleServiceManager	googleServiceManager;
	private	GoogleAdMobManager		googleAdMobManager;
	
	private	PreferencesManager		preferencesManager;
	
	private	GameObject				signInObject;
	private	GameObject				leaderBoardsObject;
	private	GameObject				achievementsObject;
	
	private	Button					signInButton;
	
	/// <summary>
	/// Starts true; it is cleared when the options panel opens and set again by
	/// allowQuitUsingEscape.
	/// </summary>
	private bool					canQuitUsingEscape = true;
	
	[SerializeField]
	private	GameObject				mainPanel;
	
	[SerializeField]
	private	GameObject				titleTextSprite;
	
	//Options panel
	[SerializeField]
	private	GameObject				optionsPanel;
	
	[SerializeField]
	private	Toggle					muteToggle;
	
	[SerializeField]
	private	Toggle					leftHandedToggle;
	
	[SerializeField]
	private	Toggle					tutorialToggle;
	
	[SerializeField]
	private	Toggle					signInAutoToggle;
	
	// Use this for initialization
	void Start ()
	{
		// All three lookups use the same object, so it must already carry these components when
		// this Start runs, or these lines throw.
		googleServiceManager		= GameObject.Find("Persistent Services").GetComponent<GoogleServiceManager>();
		googleAdMobManager			= GameObject.Find("Persistent Services").GetComponent<GoogleAdMobManager>();
		preferencesManager			= GameObject.Find("Persistent Services").GetComponent<PreferencesManager>();
		
		signInObject				= GameObject.Find("SignInButton");
		leaderBoardsObject			= GameObject.Find("LeaderBoardsButton");
		achievementsObject			= GameObject.Find("AchievementsButton");
			
		signInButton				= signInObject.GetComponent<Button>();
		
		showMainMenuBanner();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// GetKeyDown is true only in the frame the key goes down, so one press, however long it is
		// held, can't close the panel and then quit. canQuitUsingEscape stays false until 0.1 s
		// after the options panel closes.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(optionsPanel.activeSelf)
			{
				hideOptionsPanel();
			}
			else if(canQuitUsingEscape)
			{
				quit();
			}
		}
		
		// Runs every frame, so the buttons follow sign-in changes without any callback.
		setButtonState();
	}
	
	public	void	play()
	{
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}
	
	public	void	hideOptionsPanel()
	{	
		googleServiceManager.checkLogInState();
				
		optionsPanel.SetActive(false);
		mainPanel.SetActive(true);
		titleTextSprite.SetActive(true);
		
		StartCoroutine(allowQuitUsingEscape());
	}
	
	public	void	quit()
	{
		googleAdMobManager.tidyUp();
		Application.Quit();
	}
	
	public	void	logIn()
	{
		googleServiceManager.logIn();
	}
	
	public	void	showLeaderBaord()
	{
		googleServiceManager.showHighScores();
	}
	
	public	void	showAchievements()
	{
		googleServiceManager.showAchievements();
	}
	
	public 	void 	hideMainMenuBanner()
	{
		googleAdMobManager.hideMainMenuBanner();
	}
	
	public	void	showMainMenuBanner()
	{
		googleAdMobManager.showMainMenuBanner();
	}
	
	public	void	setButtonState()
	{
		bool authenticated	= googleServiceManager.isAuthenticated();
		bool signingIn		= googleServiceManager.isSigningIn();
		
		// While a sign-in is in progress the button stays visible but can't be pressed; once
		// signed in, it is hidden and the leaderboard and achievement buttons appear.
		signInButton.interactable		= !signingIn;
		
		signInObject.SetActive(!authenticated);
		leaderBoardsObject.SetActive(authenticated);
		achievementsObject.SetActive(authenticated);
	}
	
	public	void	showOptionsPanel()
	{
		// The toggles are filled from stored preferences before the panel shows, so it opens with
		// the current values.
		muteToggle.isOn 			= preferencesManager.getMute();
		leftHandedToggle.isOn		= preferencesManager.getLeftHanded();
		tutorialToggle.isOn			= preferencesManager.getTutorial();
		signInAutoToggle.isOn		= preferencesManager.getAutoSignIn();
		
		canQuitUsingEscape			= false;	//Just in case someone hits escape before this has disabled the back button
		optionsPanel.SetActive(true);
	}
	
	public	void	toggleMute()
	{
		// Writes nothing when either reference is null, as before Start has run.
		if(muteToggle!= null && preferencesManager != null)
		{
			preferencesManager.setMute(muteToggle.isOn);
		}
	}
	
	public	void	toggleLeftHanded()
	{
		if(leftHandedToggle != null && preferencesManager != null)
		{
			preferencesManager.setLeftHanded(leftHandedToggle.isOn);
		}
	}
	
	public	void	toggleTutorial()
	{
		if(tutorialToggle != null && preferencesManager != null)
		{
			preferencesManager.setTutorial(tutorialToggle.isOn);
		}
	}
	
	public	void	toggleAutoSignIn()
	{
		if(signInAutoToggle!= null && preferencesManager != null)
		{
			preferencesManager.setAutoSignIn(signInAutoToggle.isOn);
		}
	}
	
	private IEnumerator allowQuitUsingEscape()
	{
		yield return StartCoroutine(wait(0.1f));
		
		canQuitUsingEscape = true;
	}
	
	/// <summary>
	/// Adds up scaled frame time, one frame per step; at 60 fps, with deltaTime about 0.0167 s,
	/// reaching 0.1 s takes six frames, and a timeScale of 0 keeps it waiting.
	/// </summary>
	private IEnumerator wait(float duration)
	{
		float timer = 0;
		
		while(timer < duration)
		{
			yield return null;
			timer += Time.deltaTime;
		}
	}
}
