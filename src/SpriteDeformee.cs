/*
 * The tutorial's round mask: a sprite whose clear hole shows the button the player must press.
 * Tutorial sets target, a world position, when it points at a button, and the mask follows it
 * at the end of each frame, keeping its own depth.
 */
using UnityEngine;

public class SpriteDeformee : MonoBehaviour {
	public Vector3 target;

	void LateUpdate() {
		Vector3 p = target;
		p.z = transform.position.z;
		transform.position = p;
	}
}
