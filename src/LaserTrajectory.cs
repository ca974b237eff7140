using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using AssemblyCSharp;

/// <summary>
/// Traces the beam from the left edge, reflecting off mirrors for up to MAX_LASER_PARTS segments,
/// and ends the game once every traced point has scrolled off the left of the screen.
/// </summary>
public class LaserTrajectory : MonoBehaviour
{

	[SerializeField]
	private		bool			debug_redrawEveryFrame;
	
	
		
	/// <summary>
	/// mirrorLayerMask clears bits 29 and 30 (3 &lt;&lt; 29), so raycasts skip the laser and
	/// whatever sits on CURRENT_MIRROR_LAYER, which is where the mirror the ray starts from is put.
	/// </summary>
	private			static readonly int LASER_LAYER				= 29;
	private			static readonly int CURRENT_MIRROR_LAYER	= 30;
	public			static readonly int VECTOR_LINE_LAYER		= 31;
	/// <summary>
	/// laserPoints holds MAX_LASER_PARTS+1 entries, since N segments need N+1 endpoints.
	/// </summary>
	public			static readonly int	MAX_LASER_PARTS			= 80;
	private 		int numLaserParts;
	private			static int laserCullX = -20;
	
	private 		GameObject 		laser;
	private 		VectorLine 		laserLine;
	private 		Vector3 		[] laserPoints;
	private			LaserParams 	laserParams;
	
	private			MirrorCreator	mirrorCreator;
	
	private			StageHandler	stageLoader;
	
	private			GameParams		gameParams;
	
	private 		int 			defaultLayer;
	
	private			LayerMask		mirrorLayerMask;
	
	private			GameObject				halo;
	private			Transform				haloTransform;
	private			ParticleEmitter			sparkEmitter;
	
	private			GuiController			guiController;
	
	private			Stats					stats;
		
	// Use this for initialization
	void Start () 
	{
		GameObject gameController	= GameObject.Find("GameController");
		mirrorCreator				= gameController.GetComponent<MirrorCreator>();
		stageLoader					= gameController.GetComponent<StageHandler>();
		gameParams					= gameController.GetComponent<GameParams>();
		stats						= gameController.GetComponent<Stats>();
		
		Vector3 bottomRight			= Camera.main.WorldToScreenPoint(new Vector3(MirrorCreator.MAX_MIRROR_LENGTH,0,0));
		// Negated pixel offset of world x = MAX_MIRROR_LENGTH from the screen centre; cullLaser
		// drops the first point once the second lies further left than this.
		laserCullX					= (int) -(bottomRight.x - Screen.width / 2);
		// Slightly negative x so the beam starts just off the left edge.
		Vector3 						startScreen = new Vector3(-0.1f, Screen.height * 0.5f, 0);
		Vector3 startPosition		= Camera.main.ScreenToWorldPoint(startScreen);	//X position is dependent on the size of the screen
		startPosition				= new Vector3(startPosition.x, startPosition.y, 0);
		
		//Create the mask so that the laser doesn't collide with the laser
		mirrorLayerMask				= ~(3 << LASER_LAYER);
		
		//Create the game object
		laser 						= GameObject.Find("Laser");
		float 						startAngle = 0;
		
		//Set up the laser path arrays
		laserPoints					= new Vector3[MAX_LASER_PARTS+1];
		
		laserPoints[0]				= startPosition;
		
		//Set up components
		laserParams 				= laser.GetComponent<LaserParams>();
		laserLine 					= new VectorLine("laser", laserPoints, laserParams.Material, laserParams.Width, LineType.Continuous, Joins.Weld);
		laserLine.maxWeldDistance	= 10.0f;
		laserLine.SetColor(Color.red);
		laserParams.LaserLine		= laserLine;
		
		//Store the first angle and direction
		laserParams.Angles.Add(startAngle);
		laserParams.Directions.Add(new Vector3(1, 0));
		// numLaserParts is both the segment count and the index of the endpoint being traced.
		numLaserParts				= 1;					//Start at 1 since we already have the first point.
		
		//Prepare the halo prefab and sparks
		halo						= (GameObject) Instantiate(laserParams.Halo);
		haloTransform				= halo.transform;
		sparkEmitter				= halo.GetComponentInChildren<ParticleEmitter>();
		
		//Other useful references
		guiController				= GameObject.Find("GUI Camera").GetComponent<GuiController>();
		
		//Draw the line
		laserLine.drawEnd 			= lastLaserPart();
		// No mirror is reflecting at the start, so the first ray excludes nothing.
		calculateLaserPath(null);
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		if(gameParams.GameOver)
		{
			return;			//Don't calculate laser positions
		}
		
		if(checkForGameOver())
		{
			//Game over - stop the laser
			laserLine.active	= false;
			gameParams.GameOver = true;
			
			// Time is recorded before determineStats reads it.
			stats.recordTime();
			
			Dictionary<string, Stat> statsTable	= stats.determineStats(gameParams.Score, stageLoader.getNumScreensScored(), stageLoader.getCurrentStageName());
			guiController.displayStatsBoard(statsTable);
		}
		else
		{	
			//Recalculate laser path
			//Determining if we should recalculate or not
			bool buttonDown	= Input.GetButtonDown("Fire1");
			bool button		= Input.GetButton("Fire1");
			bool buttonUp	= Input.GetButtonUp("Fire1");		 
			
			bool culled		= false;
			bool recalculateLaserNextFrame = stageLoader.RecalculateLaserPathNextFrame;
			
			// Culling only happens without input, so points aren't shifted while a mirror is
			// drawn.
			if(!buttonDown && !button && !buttonUp)
			{
				culled = cullLaser();
			}
			
			if(buttonDown || button || buttonUp || culled || recalculateLaserNextFrame || debug_redrawEveryFrame)
			{
				// Retraces from scratch. HitMirrors[0] is the mirror the first point lies on,
				// which is non-null after a cull. The Reflecting flags are cleared here and set
				// again by the trace.
				numLaserParts = 1;
				laserLine.drawEnd = lastLaserPart();
				mirrorCreator.setNoMirrorsReflecting();
				calculateLaserPath(laserParams.HitMirrors[numLaserParts-1]);
			}
			
			attemptToScoreStage();
		}
	}
	
	/// <summary>
	/// Scoring uses the x of the beam end and is skipped while a mirror is being drawn.
	/// </summary>
	private	void attemptToScoreStage()
	{

		if(!mirrorCreator.MirrorBeingDrawn)
		{
			stageLoader.attemptToScoreStage(laserPoints[lastLaserPart()].x);
		}
	}
	
	/// <summary>
	/// Casts one segment from laserPoints[numLaserParts-1] along Directions[numLaserParts-1].
	/// reflectLaserPart recurses back after incrementing, so depth is bounded by MAX_LASER_PARTS.
	/// </summary>
	private	void calculateLaserPath(GameObject currentlyReflectingMirror)
	{
		VectorLine		reflectingMirrorLine	= null;
		bool			reflectingStaticMirror	= false;
		
		// The mirror the ray starts on is moved onto the masked layer, so the ray doesn't hit it
		// at its own start point. For drawn mirrors it is the VectorLine's layer that changes.
		if(currentlyReflectingMirror != null)
		{
			reflectingStaticMirror = currentlyReflectingMirror.name.Contains("StaticMirror");
			
			if(reflectingStaticMirror)
			{
				currentlyReflectingMirror.layer = CURRENT_MIRROR_LAYER;
			}
			else
			{
				reflectingMirrorLine		= currentlyReflectingMirror.GetComponent<MirrorParams>().Line;
				reflectingMirrorLine.layer	= CURRENT_MIRROR_LAYER;
			}
		}
		
		int 			index					= lastLaserPart();
		Vector3 		laserDirection			= laserParams.Directions[numLaserParts-1];
		 
		Vector3 		laserStartWorldPosition	= laserPoints[index-1];
			
		RaycastHit2D 	hit						= Physics2D.Raycast(laserStartWorldPosition, laserDirection, float.PositiveInfinity, mirrorLayerMask);
		Collider2D 		objectHit				= hit.collider;
		
		// Layers are restored right after the raycast: defaultLayer for static mirrors,
		// VECTOR_LINE_LAYER for drawn lines.
		if(currentlyReflectingMirror != null)
		{
			if(reflectingStaticMirror)
			{
				currentlyReflectingMirror.layer = defaultLayer;
			}
			else
			{
				reflectingMirrorLine.layer = VECTOR_LINE_LAYER;
			}
		}
		
		GameObject objectHitActual = null;
		
		if(objectHit != null)
		{
			GameObject objectHitGameObject = hit.collider.gameObject;
			
			const string STATIC_MIRROR	= "StaticMirror";
			const string MIRROR			= "mirror";
			const string BONUS_BUBBLE	= "BonusBubbleText";
			
			bool onObjectHitIsStaticMirror	= objectHitGameObject.name.Contains(STATIC_MIRROR);
			bool onObjectHitIsMirror		= !onObjectHitIsStaticMirror && objectHitGameObject.name.Contains(MIRROR);
			bool bubbleHit					= objectHitGameObject.name.Contains(BONUS_BUBBLE);
			
			if(onObjectHitIsStaticMirror)
			{
				objectHitActual	= objectHitGameObject;
			}
			else if(onObjectHitIsMirror)
			{
				objectHitActual = mirrorCreator.VectorObjectToMirror(objectHitGameObject);	//Need to lookup the mirror since the vector object has no collider	
			}
			else if(bubbleHit)
			{
				// A bubble, or any other non-mirror collider, leaves objectHitActual null, so the
				// beam ends there with sparks.
				objectHitGameObject.GetComponent<BonusBubbleText>().hit();
			}
			
			MirrorParams objectHitActualParams = null;
			
			
			if(objectHitActual != null && onObjectHitIsMirror)
			{
				objectHitActualParams = objectHitActual.GetComponent<MirrorParams>();
				objectHitActualParams.Reflecting = true;
			}
			
			if(objectHitActual == null || (onObjectHitIsMirror && objectHitActualParams.Line.active) || onObjectHitIsStaticMirror)
			{
				laserPoints[index] = hit.point;
				
				if(onObjectHitIsStaticMirror)
				{
					attemptToScoreStage();
				}
			}
			else
			{
				// An inactive, too-short drawn mirror counts as no hit, and the beam is projected
				// off screen.
				objectHit = null;	//Don't register a hit on a mirror that is invisible.
			}
		}
		
		
		
		// At the segment cap the beam stops at the hit point instead of reflecting.
		if(numLaserParts < MAX_LASER_PARTS && objectHit != null && objectHitActual != null)
		{
			laserParams.HitMirrors[numLaserParts] = objectHitActual;
			reflectLaserPart(objectHitActual, hit.normal, hit.point);	//Make the seg
		}
		else
		{
			laserParams.HitMirrors[numLaserParts] = null;
			
			if(objectHit != null)
			{
				laserLine.drawEnd = index;
				laserLine.Draw3D();
				updateSparks(hit);
			}
			else
			{
				projectOffScreen(laserStartWorldPosition, laserDirection);	//Just shove off the screen
			}
		}
		
		
	}
	
	private void updateSparks(RaycastHit2D hit)
	{
		//Move the halo to the hit point.
		Vector3 adjustedHaloPosition	= new Vector3(hit.point.x, hit.point.y, haloTransform.position.z);
		haloTransform.position			= adjustedHaloPosition;
		
		//Make the sparks in the right direction
		sparkEmitter.localVelocity		= hit.normal;
	}
	
	/// <summary>
	/// Directions grows only when a path is longer than any before. Otherwise existing slots are
	/// overwritten. z is dropped from the reflected direction.
	/// </summary>
	private	void reflectLaserPart(GameObject newReflectingMirror, Vector3 normal, Vector3 position)
	{
		Vector3 laserDirection		= laserParams.Directions[numLaserParts-1];
		Vector3 reflectDir			= Vector3.Reflect(laserDirection, normal);
		reflectDir.Normalize();
		Vector3 newReflectDirection = new Vector3(reflectDir.x, reflectDir.y);
		
		if(laserParams.Directions.Count <= numLaserParts)
		{
			laserParams.Directions.Add(newReflectDirection);
		}
		else
		{
			laserParams.Directions[numLaserParts] = newReflectDirection;
		}
		
		numLaserParts++;
		calculateLaserPath(newReflectingMirror);
	}
	
	private	void projectOffScreen(Vector3 startPoint, Vector3 laserDirection)
	{
		//Get a dummy point off the screen - otherwise we need to inspect faces of the wall that we cant see.
		Vector3 dummyLaserEnd = new Vector3(laserDirection.x, laserDirection.y);
		// orthographicSize * aspect is half the view width, so this is three view widths: size 5,
		// aspect 1.6 gives 48 units.
		dummyLaserEnd *= Camera.main.orthographicSize * Camera.main.aspect * 6;
		
		Vector3 dummyEndPoint		= startPoint + dummyLaserEnd;
		
		int index					= lastLaserPart();
		laserPoints[index]			= dummyEndPoint;
		
		laserLine.drawEnd			= index;
		laserLine.Draw3D();
	}
	
	//Cleans up unseen line segments
	
	private bool cullLaser()
	{
		bool culled = false;
		
		Vector3 secondPointScreenPosition = Camera.main.WorldToScreenPoint(laserPoints[1]);
		
		if(secondPointScreenPosition.x < laserCullX)
		{
			culled			= true;
			
			laserPoints[0] 	= laserPoints[1];
			laserParams.HitMirrors[0] = laserParams.HitMirrors[1];
			
			if(laserParams.Directions.Count > 1)
			{
				laserParams.Directions[0] = laserParams.Directions[1];
			}
		}
		
		return culled;
	}
	
	/// <summary>
	/// Game over only when the end point's screen x is below 0 and no earlier point has screen x
	/// above 0. The loop stops at the first on-screen point.
	/// </summary>
	private	bool checkForGameOver()
	{
		bool gameOver		= false;

		int lastLaserPartIndex			= lastLaserPart();
		Vector3 laserEndWorldPosition	= laserPoints[lastLaserPartIndex];
		Vector3 laserEndScreenPosition	= Camera.main.WorldToScreenPoint(laserEndWorldPosition);
		
		if(laserEndScreenPosition.x < 0)
		{
			//It is off screen
			for(int i=0; i<lastLaserPartIndex; i++)
			{
				if(Camera.main.WorldToScreenPoint(laserPoints[i]).x > 0)
				{
					//Stop checking and return false - we found a part of the laser that is on the screen
					break;
				}
				
				if(i == lastLaserPartIndex -1)
				{
					//We have checked all the parts of the laser, nothing is on screen except the bit that is off screen, so game over.
					gameOver = true;
				}
			}
		}
		
		return gameOver;
	}
	
	/// <summary>
	/// Index of the newest segment's endpoint. It is always at least 1.
	/// </summary>
	private	int lastLaserPart()
	{
		return numLaserParts;
	} 

}
