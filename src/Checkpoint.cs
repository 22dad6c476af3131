/*
 * Marks an object with a public respawn position set in the Inspector.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	public Vector3 respawn_position;
}
