/*
 * At start, builds a list of the rotation strategies this box may use from its include flags and
 * the current level read from StageHandler. It then picks one entry at random and applies it to
 * the box's children, each strategy being constructed with nameFragment.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabBoxRotator : MonoBehaviour {
	
	public bool			includeNullRotate,
						includeRandomRotate,
						includeGradualRotate,
						includeFixed30Rotate,
						includeFixed45Rotate;
	
	public int			randomRotateLevel,
						gradualRotateLevel,
						fixed30RotateLevel,
						fixed45RotateLevel;
						
	
	public string		nameFragment;
		
	private System.Random								random;
	
	private List<ChildRotator>							allowedRotators = new List<ChildRotator>();
	
	// Use this for initialization
	void Start ()
	{
		GameObject gameController		= GameObject.Find("GameController");
		StageHandler	stageLoader 	= gameController.GetComponent<StageHandler>();
		
		int level 						= stageLoader.Level;
		
		//Add the nulls and allowed rotators
		
		if(includeNullRotate)
		{
			// A null entry means no rotation and takes its own share of the random draw; with it
			// and one rotator, each has a 1 in 2 chance.
			allowedRotators.Add(null);
		}
		
		// The level must reach the threshold; with randomRotateLevel 3, this rotator is allowed
		// from level 3 on.
		if(includeRandomRotate && level >= randomRotateLevel)
		{
			allowedRotators.Add(new ChildRotatorRandom(nameFragment));
		}
		
		if(includeGradualRotate && level >= gradualRotateLevel)
		{
			allowedRotators.Add(new ChildRotatorGradual(nameFragment));
		}
		
		if(includeFixed30Rotate && level >= fixed30RotateLevel)
		{
			allowedRotators.Add(new ChildRotatorFixed30Angles(nameFragment));
		}
		
		if(includeFixed45Rotate && level >= fixed45RotateLevel)
		{
			allowedRotators.Add(new ChildRotatorFixed45Angles(nameFragment));
		}
		
		//Pick a rotator and go with it; with none allowed, nothing turns
		ChildRotator rotator		= allowedRotators.Count > 0 ? allowedRotators[Random.Range(0, allowedRotators.Count)] : null;
		
		if(rotator != null)
		{
			rotator.rotateChildren(transform);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
}
