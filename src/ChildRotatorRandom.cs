/*
 * Adds a random z rotation between 0 and 90 degrees to each direct child whose name contains the
 * given fragment, drawing a new value for every child.
 */
using System;
using System.Linq;
using UnityEngine;

public class ChildRotatorRandom : ChildRotator
{
	string nameFragment;

	public
	ChildRotatorRandom (string nameFragment)
	{
		this.nameFragment = nameFragment;
	}

	public void
	rotateChildren (Transform transform)
	{
		foreach (Transform childTransform in transform) {
			if (childTransform.name.Contains (nameFragment)) {
				childTransform.Rotate (0, 0, UnityEngine.Random.value * 90f);
			}
		}
	}
}
