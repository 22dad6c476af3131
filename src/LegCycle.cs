/*
 * Lists the phases of a leg's step cycle and two ways a leg can move.
 */
using UnityEngine;


	public enum LegCyclePhase
	{
		Stance, Lift, Flight, Land
	}

	[System.Serializable]
	public enum MotionType
	{
		WalkCycle, Grounded
	}
