/*
 * Holds the current bonus value for a UI text and lets callers reset it and the text to zero
 * through hide, but only while it is marked hideable; the flag starts false, so hide does nothing
 * until makeHideable is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusScoreController : MonoBehaviour {

    private bool canBeHidden;
    private int currentBonus;
    private Text text;

	private void Start()
	{
        text = GetComponent<Text>();
	}
	
    public void makeNonHideable()
    {
        canBeHidden = false;
    }

    public void makeHideable()
    {
        canBeHidden = true;
    }

    public void hide()
    {
        if (canBeHidden)
        {
            currentBonus = 0;
            text.text = "0";
        }
    }

    public int CurrentBonus {
        get { return currentBonus; }
        set { currentBonus = value; }
    }
}
