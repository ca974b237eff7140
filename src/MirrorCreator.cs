using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using AssemblyCSharp;

/// <summary>
/// Builds mirrors from Fire1 press, drag and release. It keeps mirrors, mirrorVectorLines and
/// vectorObjectToMirror in step, culls mirrors that scroll off the left, and supports undo.
/// </summary>
public class MirrorCreator : MonoBehaviour 
{	
	[SerializeField]
	private		GameObject						mirrorTemplate;

	[SerializeField]
	private		Texture2D						endCapTexture;
	
	[SerializeField]
	private		GameObject						stageReferenceWall;
	
	private static readonly string 				MIRROR_END_CAP 	= "MirrorEndCap";
	
	private		List<GameObject>				mirrors;
	
	[SerializeField]
	private		float							MAX_MIRROR_LENGTH_SQUARED = 9;
	private static readonly float				MIN_MIRROR_LENGTH_SQUARED = 0.025f;
	public static readonly float				MAX_MIRROR_LENGTH = 3;
	
	private		bool							mirrorBeingDrawn;
	
	private		VectorLine						mirrorLineBeingDrawn;
	
	private		List<VectorLine>				mirrorVectorLines;
	
	private		GameParams						gameParams;
	private		Stats							stats;
	
	/// <summary>
	/// Static, so the end cap is registered with Vectrosity once per run, across scene reloads.
	/// </summary>
	private		static	bool					endCapSetUp;
	
	private 	Dictionary<GameObject, GameObject>	vectorObjectToMirror;	//GameObject is the thing that is created with the position of the texture and normals etc and the game object is the actual mirror
	
	private		float					timeSinceCull			=	0;
	private		Vector3					mirrorCullScreenPoint;
	private		Vector3					mirrorUndoScreenLimit;	//Used to limit how far back the undo button will travel
	
	[SerializeField]
	private		bool					debug = false;
	
	[SerializeField]
	private AudioClip					highThud;
	
	[SerializeField]
	private AudioClip					lowThud;
	
	[SerializeField]
	private		Camera					sceneCamera;
	
	
	// Use this for initialization
	void Start ()
	{
		mirrors							= new List<GameObject>();
		mirrorVectorLines				= new List<VectorLine>();
		vectorObjectToMirror			= new Dictionary<GameObject, GameObject>();
		
		GameObject gameController		= GameObject.Find("GameController");
		gameParams						= gameController.GetComponent<GameParams>();
		stats							= gameController.GetComponent<Stats>();
		
		
		if(!endCapSetUp)
		{
			VectorLine.SetEndCap(MIRROR_END_CAP, EndCap.Mirror, mirrorTemplate.GetComponent<MirrorParams>().Material, -0.5f, endCapTexture); 
			endCapSetUp = true;
		}
			
		// The wall's bounds size is converted as if it were a point. Its negated offset from the
		// screen centre becomes the screen x left of which mirrors are culled.
		Vector3 boundsSize				= Camera.main.WorldToScreenPoint(stageReferenceWall.renderer.bounds.size);
		float widthInScreenCo = -(boundsSize.x - Screen.width/2);
		mirrorCullScreenPoint		= new Vector3(widthInScreenCo, 0, 0);
		// Screen origin: undo only removes a mirror with an end right of the screen's left edge.
		mirrorUndoScreenLimit		= Vector3.zero;				//Limit at the wall
		
		audio.mute						= gameParams.mute;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Determine button state
		bool buttonDown	= Input.GetButtonDown("Fire1");
		bool button		= Input.GetButton("Fire1");
		bool buttonUp	= Input.GetButtonUp("Fire1");
		
		//Check for mirror deletion - destroy ones that go off the left hand side
		if(!buttonDown && !button && !buttonUp)
		{
			cullMirrors();
		}
		
		//Handle input
		if(!gameParams.GameOver)
		{
			handleInput(buttonDown, button, buttonUp);	//Handle move input so that the player can edit the last one before hitting play
		}
	}
	
	void OnGUI()
	{
		if(debug)
		{
			int vectorObjectsWithColliderCount = 0;
			foreach (GameObject go in vectorObjectToMirror.Keys)
			{
				if(go.GetComponent<Collider2D>() != null)
				{
					vectorObjectsWithColliderCount++;
				}
			}
			
			GUI.Label(new Rect(10, 200, 100, 100), "" + vectorObjectsWithColliderCount);
		}
	}
	
	private void handleInput(bool buttonDown, bool button, bool buttonUp)
	{
		if(buttonDown)
		{
			mirrorBeingDrawn	= true;
			
			Vector3 positionVector						= calculatePositionVector();
			
			GameObject	newMirror						= (GameObject) Instantiate(mirrorTemplate);
			MirrorParams mirrorParams					= newMirror.GetComponent<MirrorParams>();				
			// String concatenation: with 2 mirrors the name is "mirror21". LaserTrajectory
			// recognises drawn mirrors by "mirror" in the name. Both points start at the cursor,
			// so the length begins at 0.
			mirrorParams.Line							= new VectorLine("mirror" + mirrors.Count + 1, new Vector3[] {positionVector, positionVector}, mirrorParams.Material, mirrorParams.Width);
			mirrorLineBeingDrawn						= mirrorParams.Line;
			mirrorLineBeingDrawn.endCap 				= MIRROR_END_CAP;
			mirrorLineBeingDrawn.collider				= true;	//Set up collider
			
			mirrors.Add(newMirror);
			vectorObjectToMirror.Add(mirrorLineBeingDrawn.vectorObject, newMirror);			//The lines GameObject (that has a part mesh etc) is the key, and the mirror GameObject that the collider is the attached 
			mirrorVectorLines.Add(mirrorLineBeingDrawn);
			
			audio.PlayOneShot(highThud);
			
			stats.setMirrorStartTime(Time.timeSinceLevelLoad);
		}
		else if(button && mirrorBeingDrawn)
		{
			//Update the mirror
			updateMirrorBeingDrawn();
			
			//Calculate the length to determine to show the mirror or not
			float mirrorLengthSquared = calculateMirrorLengthSquared();
			
			// Mirrors at or below the minimum length stay inactive, and the beam passes through
			// them.
			if(mirrorLengthSquared > MIN_MIRROR_LENGTH_SQUARED)
			{
				mirrorLineBeingDrawn.active 		= true;
			}
			else
			{
				mirrorLineBeingDrawn.active			= false;
			}
			
			//Limit sizes so that mirrors dont extend to far in the x axis
			if(mirrorLengthSquared > MAX_MIRROR_LENGTH_SQUARED)
			{
				limitMirrorLength();
			}
		}
		else if(buttonUp && mirrorBeingDrawn)
		{
			updateMirrorBeingDrawn();

			float mirrorLengthSquared = calculateMirrorLengthSquared();
			
			// A too-short mirror is destroyed on release and never counted.
			if(mirrorLengthSquared <= MIN_MIRROR_LENGTH_SQUARED)
			{
				//Destroy the mirror
				GameObject mirrorToDestroy		= mirrors[mirrors.Count-1];
				destroyMirror(mirrorToDestroy, mirrorLineBeingDrawn);
			}
			else
			{
				//Store the mirror
				mirrors[mirrors.Count-1].GetComponent<MirrorParams>().Line = mirrorLineBeingDrawn;					
				
				gameParams.incrementMirrorCount();
				stats.incrementMirrorsDrawn();
			}
			
			//Limit sizes so that mirrors dont extend to far in the x axis
			if(mirrorLengthSquared > MAX_MIRROR_LENGTH_SQUARED)
			{
				limitMirrorLength();
			}
			
			mirrorBeingDrawn 	= false;
			
			audio.PlayOneShot(lowThud);
			
			stats.addMirrorTime(Time.timeSinceLevelLoad);
			
		}		
		
		//Only make calls if one of the buttons has been pressed
		if((buttonDown || button  || buttonUp) && mirrorLineBeingDrawn != null)
		{
			mirrorLineBeingDrawn.Draw3D();
		}
	}
	
	
	
	private void updateMirrorBeingDrawn()
	{
		Vector3 destPoint					= calculatePositionVector();
		mirrorLineBeingDrawn.points3[1]		= destPoint;
	}
	
	private Vector3	calculatePositionVector()
	{
		Vector3 worldMousePosition	= sceneCamera.ScreenToWorldPoint(Input.mousePosition);
		return	new Vector3(worldMousePosition.x, worldMousePosition.y, 0);
	}
	
	private float calculateMirrorLengthSquared()
	{
		//Calculate lengths for updateMirrorBeingDrawn & displayMirror
		Vector3[] pts			= mirrorLineBeingDrawn.points3;
		// Squared length in x and y only; z is ignored.
		float mirrorLengthSquared = Mathf.Pow(pts[1].x - pts[0].x, 2) + Mathf.Pow(pts[1].y - pts[0].y, 2);
		
		return mirrorLengthSquared;
	}
	
	/// <summary>
	/// Keeps pts[0] and moves the end to MAX_MIRROR_LENGTH along the drag. For example, (0,0)-(6,8)
	/// becomes (0,0)-(1.8,2.4).
	/// </summary>
	private void limitMirrorLength()
	{
		Vector3[] pts			= mirrorLineBeingDrawn.points3;
		
		Vector3	diff			= pts[1] - pts[0];
		diff.Normalize();
		diff					*= MAX_MIRROR_LENGTH;
		
		pts[1]					= pts[0] + diff;
	}
	
	public List<GameObject>	Mirrors
	{
		get
		{
			return mirrors;
		}
	}
	
	/// <summary>
	/// Returns null for objects not in the map.
	/// </summary>
	public GameObject VectorObjectToMirror(GameObject vectorObject)
	{
		GameObject  mirror	= null;
		vectorObjectToMirror.TryGetValue(vectorObject, out mirror);
	
		return mirror;
	}
	
	/// <summary>
	/// Both lists and the map drop the entries before VectorLine.Destroy destroys the line and the
	/// mirror object. A line still being drawn is let go, so it isn't drawn again.
	/// </summary>
	private void	destroyMirror(GameObject mirror, VectorLine mirrorVectorLine)
	{
		mirrors.Remove(mirror);
		mirrorVectorLines.Remove(mirrorVectorLine);
		vectorObjectToMirror.Remove(mirrorVectorLine.vectorObject);
		if(mirrorVectorLine == mirrorLineBeingDrawn)
		{
			mirrorLineBeingDrawn = null;
		}
		VectorLine.Destroy(ref mirrorVectorLine, mirror);
	}
	
	/// <summary>
	/// Runs at most every 2 s. A mirror the beam is reflecting off is kept, even off screen.
	/// </summary>
	private void cullMirrors()
	{
		if(Time.time - timeSinceCull > 2.0f)
		{
			timeSinceCull = Time.time;
			
			Vector3 worldWidthOfMirror = Camera.main.ScreenToWorldPoint(mirrorCullScreenPoint);
			
			for(int i=0; i<mirrors.Count; i++)
			{
				GameObject mirror		= mirrors[i];
				MirrorParams mirrorParams
										= mirror.GetComponent<MirrorParams>();
				VectorLine	mirrorLine	= mirrorParams.Line;
				Vector3[]	linePoints	= mirrorLine.points3;
			
				if(!mirrorParams.Reflecting && linePoints[0].x < worldWidthOfMirror.x && linePoints[1].x < worldWidthOfMirror.x)
				{
					//Colliding with the left edge - remove
					destroyMirror(mirrors[i], mirrorLine);
					i--;
				}
			}
		}
	}
	
	/// <summary>
	/// Cleared before each retrace; calculateLaserPath sets it again on the drawn mirrors it hits.
	/// </summary>
	public void setNoMirrorsReflecting()
	{
		foreach(GameObject mirror in mirrors)
		{
			mirror.GetComponent<MirrorParams>().Reflecting = false;				
		}
	}
	
	/// <summary>
	/// Removes the newest mirror only if an end lies right of the screen's left edge.
	/// </summary>
	public void undo()
	{
		bool	mirrorDestroyed = false;
		
		int indexOfLastMirror		= mirrors.Count-1;
		
		if(indexOfLastMirror >= 0)
		{
			GameObject	mirror			= mirrors[indexOfLastMirror];
			
			if(mirror != null)
			{
				VectorLine	mirrorLine	= mirror.GetComponent<MirrorParams>().Line;

				Vector3[]	linePoints	= mirrorLine.points3;
				Vector3 worldPosOfCam	= Camera.main.ScreenToWorldPoint(mirrorUndoScreenLimit);
				
				if(linePoints[0].x > worldPosOfCam.x || linePoints[1].x > worldPosOfCam.x)
				{	
					destroyMirror(mirror, mirrorLine);
					mirrorDestroyed		= true;
				}
			}
		}
		
		
		
		//Also delete a half mirror
		if(mirrorBeingDrawn)
		{
			mirrorBeingDrawn = false;
			
			// The recursive call runs with mirrorBeingDrawn cleared, so it may remove one more
			// mirror. Only that one is decremented, because the half mirror was never counted.
			undo();
			
		}
		else if(mirrorDestroyed)
		{
			gameParams.decrementMirrorCount();
		}
	}
	
	public bool MirrorBeingDrawn
	{
		get
		{
			return mirrorBeingDrawn;
		}
	}
}
