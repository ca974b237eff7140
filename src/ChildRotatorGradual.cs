/*
 * Turns each direct child whose name contains the given fragment about z by an angle that grows
 * with the child's world x position.
 */
using System;
using System.Linq;
using UnityEngine;

public class ChildRotatorGradual : ChildRotator
{
	private string nameFragment;

	public
	ChildRotatorGradual (string nameFragment)
	{
		this.nameFragment = nameFragment;
 	}

	public void
	rotateChildren (Transform transform)
	{
		foreach (Transform childTransform in transform) {
			if (childTransform.name.Contains (nameFragment)) {
				float DEGREES_PER_UNIT = 7.03125f;
				float ZERO_ANGLE_OFFSET = 6.4f;
				// At 7.03125 degrees per unit, a child at x = -6.4 gets 0 degrees, one at x = 0
				// gets 45, and 12.8 units span 90.
				float angle = DEGREES_PER_UNIT * (ZERO_ANGLE_OFFSET + childTransform.position.x);
				childTransform.Rotate (0, 0, angle);
			}
		}
	}
}
