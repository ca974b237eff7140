/*
 * Turns each direct child whose name contains the given fragment about z by 0, 30 or 60 degrees,
 * picked per child with Unity's integer Range, whose excluded upper bound keeps every index in the
 * list reachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChildRotatorFixed30Angles : ChildRotator
{
	System.Random random;
	string nameFragment;
	List<float> knownAngles = new List<float>();

	public
	ChildRotatorFixed30Angles (string nameFragment)
	{
		this.nameFragment = nameFragment;
		knownAngles.Add(0f);
		knownAngles.Add(30f);
		knownAngles.Add(60f);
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
