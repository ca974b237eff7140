using UnityEngine;

public class PersistentObject : MonoBehaviour
{
	/// <summary>
	/// Static, so the first instance survives scene loads. Any later copy, such as when its scene
	/// reloads, destroys itself.
	/// </summary>
	private static bool created 	=	false;
	
	void Awake()
	{
		if(!created)
		{
			//Makes sure this object isn't destroyed until I say so
			created = true;
			DontDestroyOnLoad(transform.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
