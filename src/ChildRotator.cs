/*
 * Contract for objects that rotate the child transforms of a given Transform.
 */
using UnityEngine;

public interface ChildRotator {
	void rotateChildren(Transform transform);
}
