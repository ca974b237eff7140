/*
 * Removes its own game object when destroyGameObject runs; Start and Update do nothing.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

	private void Start () {

	}
	
	private void Update () {
		
	}

    private void destroyGameObject()
    {
        Destroy(this.gameObject);
    }
}
