/*
 * Swaps named children of chosen objects for fresh copies of prefabs with the same name. Go first
 * builds a name-to-prefab lookup, then runs replacePrefabs on each object to update. A direct
 * child whose name matches a prefab gets a clone that takes its x, y, rotation and local scale and
 * inherits its name. Clones are parented and originals destroyed only after all children have been
 * checked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PrefabReplacer : MonoBehaviour
{
	[SerializeField] public List<GameObject> prefabs = new List<GameObject> ();
	
	[SerializeField] public List<GameObject> objectsToUpdate;
	
	private Dictionary<String, GameObject> namedPrefabs;
	
	public void Go ()
	{
		namedPrefabs = new Dictionary<String, GameObject> ();
		foreach (GameObject prefab in prefabs) {
			// Dictionary.Add throws on a second prefab with the same name, so prefab names must be
			// unique.
			namedPrefabs.Add (prefab.name, prefab);
		}
		
		foreach (GameObject workOn in objectsToUpdate) {
			replacePrefabs (workOn);
		}
	}
	
	private void replacePrefabs (GameObject gameObject)
	{
		// Reparenting and destroying are deferred to these lists so the child collection is not
		// changed while it is being enumerated.
		List<GameObject> toBeDestroyed = new List<GameObject> ();
		List<GameObject> toBeMadeChildren = new List<GameObject> ();
		Transform parent = gameObject.transform;
		foreach (Transform child in gameObject.transform) {
			GameObject childGO = child.gameObject;
			String name = childGO.name;
			GameObject prefab = null;
			this.namedPrefabs.TryGetValue (name, out prefab);
			if (prefab != null) {
				GameObject replacer = (GameObject)GameObject.Instantiate (prefab);
				toBeMadeChildren.Add (replacer);
				Transform replacerTransform = replacer.transform;
				// Keeps the clone's own z depth from the prefab and takes only x and y from the
				// child it replaces.
				replacerTransform.position = new Vector3 (child.position.x,
					child.position.y,
					replacerTransform.position.z);
				replacerTransform.rotation = child.rotation;
				replacerTransform.localScale = child.localScale;
				toBeDestroyed.Add (childGO);
				replacer.name = name;
				
			}
		}
		
		foreach (GameObject go in toBeMadeChildren) {
			go.transform.parent = parent;
		}
		foreach (GameObject go in toBeDestroyed) {
			GameObject.DestroyImmediate (go);
		}
		

	}
}
