/*
 * Defines a three-joint arm record and a collider-requiring component holding damage.
 */
using UnityEngine;
using System;

[Serializable]
public class AimArm {
	public Transform shoulder;
	public Transform elbow;
	public Transform wrist;
	
	[NonSerialized]
	public Matrix4x4 handRelativeToGun;
}

[RequireComponent (typeof(Collider))]
 
public class Damage : MonoBehaviour {
	public int damage_dealt;   	
}
