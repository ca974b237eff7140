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
				float CONSTANT_1 = 7.03125f;
				float CONSTANT_2 = 6.4f;
				// Angle grows linearly with world x: 7.03125 * 6.4 = 45 degrees at x = 0, zero at
				// x = -6.4.
				float angle = CONSTANT_1 * (CONSTANT_2 + childTransform.position.x);
				childTransform.transform.Rotate (0, 0, angle);
			}
		}
	}
}
