/*
 * Experiment with Vectrosity lines and 2D physics. One static line gets a collider whose bounds
 * are shown on screen. Each frame, a second line is drawn from a fixed point along a rightward
 * raycast to where the ray hits.
 */
using UnityEngine;
using Vectrosity;

public class TestScript : MonoBehaviour {
	
	VectorLine line;
	VectorLine secondLine;
	Bounds colliderBounds;
	
	// Use this for initialization
	void Start () {
		
		Vector3 start = new Vector3(0f, 1f);
		Vector3 end = new Vector3(0f, 3f);
		line = new VectorLine("Bob", new Vector3[]{start, end}, null, 10f);
		line.collider = true;
		// The bounds are captured once, before the first Draw, and are never refreshed.
		colliderBounds = line.vectorObject.collider2D.bounds;
		line.Draw();
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 origin = new Vector3(-1f, 2f);
		RaycastHit2D hitObject = Physics2D.Raycast(origin, Vector3.right);
		if (secondLine == null) {
			secondLine = new VectorLine("Fred", new Vector3[]{origin, hitObject.point}, null, 10f);
		} else {
			secondLine.points3[0] = origin;
			secondLine.points3[1] = hitObject.point;
		}
		secondLine.Draw();
	}
	
	void OnGUI() {
		GUI.Label(new Rect(10f, 200f, 200f, 200f), colliderBounds.center.x + ", " + colliderBounds.center.y +":   w=" + colliderBounds.size.x + ", h=" + colliderBounds.size.y);
	}
}
