/*
 * Forwards hits and destroy requests from the bubble's text child to the BonusBubble on its
 * parent; a hit first turns off its own 2D collider and fires the pop animation trigger.
 */
using UnityEngine;

public class BonusBubbleText : MonoBehaviour {

    private BonusBubble ParentScript;

	private void Start () {
        ParentScript = transform.parent.GetComponent<BonusBubble>();
	}

	private void Update () {
	}

    public void hit()
    {
        collider2D.enabled = false;
        GetComponent<Animator>().SetTrigger("pop");
        ParentScript.hit();
    }

    public void destroy()
    {
        ParentScript.destroy();
    }
}
