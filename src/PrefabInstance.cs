/*
 * Stores a prefab reference on an object; the component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabInstance : MonoBehaviour {

	public	GameObject			prefab;
	
	
}
