/*
 * Decides at start whether a bonus bubble appears and, if it does, gives it a random score shown
 * on its child text mesh. hit plays the child particle burst and adds the score through the GUI
 * controller, and destroy removes the whole object about two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusBubble : MonoBehaviour {

    private ParticleSystem starBurst;
    private GuiController guiController;
    private int score;
    [SerializeField]
    private int minScore = 500;
    [SerializeField]
    private int maxScore = 1000;
    [SerializeField]
    private float displayProbability = 0.5f;

	private void Start () {
        // Random.value lies in 0..1, so the bubble stays active with a chance of about
        // displayProbability; a hidden bubble never looks up its controller or particles.
        if (UnityEngine.Random.value > this.displayProbability)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            guiController = GameObject.Find("GUI Camera").GetComponent<GuiController>();
            starBurst = this.GetComponentInChildren<ParticleSystem>();
            // The integer Range excludes its upper bound, so the defaults give 500 to 999.
            score = UnityEngine.Random.Range(minScore, maxScore);
            this.GetComponentInChildren<TextMesh>().text = score.ToString();
        }
	}
	
	private void Update () {
	}

    public void hit()
    {
        starBurst.Play();
        guiController.addPoints(this.score, true);
    }

    public void destroy()
    {
        StartCoroutine(destroySelf());
    }

    private IEnumerator destroySelf()
    {
        yield return StartCoroutine(wait(2.0f));
        UnityEngine.Object.Destroy(this.gameObject);
    }

    private IEnumerator wait(float duration)
    {
        float timer = 0f;
        while (timer < duration)
        {
            yield return null;

            timer = timer + Time.deltaTime;
        }
    }
}
