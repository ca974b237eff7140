/*
 * Turns each direct child whose name contains the given fragment about z by 0, 45, 90 or 135
 * degrees, picked per child with Unity's integer Range over indices 0 to 3. Rotate adds to the
 * child's current rotation rather than setting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChildRotatorFixed45Angles : ChildRotator
{
	System.Random random;
	string nameFragment;
	List<float> knownAngles = new List<float>();

	public
	ChildRotatorFixed45Angles (string nameFragment)
	{
		this.nameFragment = nameFragment;
		knownAngles.Add(0f);
		knownAngles.Add(45f);
		knownAngles.Add(90f);
		knownAngles.Add(135f);
	}

	public void
	rotateChildren (Transform transform)
	{
		foreach (Transform childTransform in transform) {
			if (childTransform.name.Contains (nameFragment)) {
				childTransform.Rotate (0, 0, knownAngles [UnityEngine.Random.Range (0, knownAngles.Count)]);
			}
		}
	}
}
