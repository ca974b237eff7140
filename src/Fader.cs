/*
 * Drives a full-screen GUI texture that fades from black to clear when a scene opens and back to
 * black before another level loads. Update runs one phase per frame in priority order: opening
 * fade, main menu ending, then game ending. The two make…End methods reset the shared accumulated
 * time and set their flag; once the screen is nearly black, the main menu ending loads level 1 and
 * the game ending loads level 0.
 */
using UnityEngine;

public class Fader : MonoBehaviour {

    private bool sceneStarting = true;
    [SerializeField]
    private bool mainMenuSceneEnding = false;
    [SerializeField]
    private bool gameSceneEnding = false;
    [SerializeField]
    private float fadeTime = 1.5f;
    private float accumulatedTime;

    private void Awake()
    {
        guiTexture.enabled = true;
        // Sizing the texture to the screen in Awake covers everything before the first Update.
        guiTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    private void Update () {
        if (sceneStarting)
        {
            StartScene();
        }
        else if (mainMenuSceneEnding)
        {
            EndMainMenuScene();
        }
        else if (gameSceneEnding)
        {
            endGameScene();
        }
 	}

    private void FadeToClear()
    {
        accumulatedTime = accumulatedTime + Time.deltaTime;
        // Lerp clamps its factor, so with fadeTime 1.5 the color is half faded after 0.75 s and
        // fully reached after 1.5 s.
        guiTexture.color = Color.Lerp(Color.black, Color.clear, accumulatedTime / fadeTime);
    }

    private void FadeToBlack()
    {
        accumulatedTime = accumulatedTime + Time.deltaTime;
        guiTexture.color = Color.Lerp(Color.clear, Color.black, accumulatedTime / fadeTime);
    }

    private void StartScene()
    {
        FadeToClear();

        // If the screen is almost clear...
        if (guiTexture.color.a <= 0.05f)
        {
            guiTexture.color = Color.clear;
            guiTexture.enabled = false;
            sceneStarting = false;
        }
    }

    private void EndMainMenuScene()
    {
        guiTexture.enabled = true;
        FadeToBlack();

        if (guiTexture.color.a >= 0.95f)
        {
            Application.LoadLevel(1);
        }
    }

    private void endGameScene()
    {
        guiTexture.enabled = true;
        FadeToBlack();

        if (guiTexture.color.a >= 0.95f)
        {
            Application.LoadLevel(0);
        }
    }

    public void makeMainMenuSceneEnd()
    {
        this.accumulatedTime = 0f;
        this.mainMenuSceneEnding = true;
    }

    public void makeGameSceneEnd()
    {
        this.accumulatedTime = 0f;
        this.gameSceneEnding = true;
    }

    public bool isGameSceneEnding()
    {
        return gameSceneEnding;
    }
}
