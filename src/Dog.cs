/*
 * Makes a dog lead the player along waypoints on the nav mesh and stop whenever the player falls
 * behind. It starts out waiting. Update ends the wait only when the player comes within
 * wait_proximity. After that, each time the agent is within 0.75 units of its goal, next_waypoint
 * either goes back to waiting (player too far) or heads for the next waypoint, and sits after the
 * last one. All distances are compared squared.
 */
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]

public class Dog : MonoBehaviour {
	public Transform[] waypoints;
	public Transform player;
	
	public float wait_proximity;
	private float wait_proximity_sq;
	
	private int current_waypoint;
	private bool is_waiting;
	
	private NavMeshAgent agent;
	
	public AnimationClip stand;
	public AnimationClip sit;
	public AnimationClip run;
	
	void Start () {		
		agent = GetComponent<NavMeshAgent>();
		
		current_waypoint = 0;
		is_waiting = true;
		
		// Adds a clip only when the Animation component has no state of that name, so clips
		// already set up are not added twice.
		if (animation[run.name] == null) {
			animation.AddClip(run, run.name);
		}
		
		if (animation[sit.name] == null) {
			animation.AddClip(sit, sit.name);
		}
		
		if (animation[stand.name] == null) {
			animation.AddClip(stand, stand.name);
		}
		
		animation[run.name].wrapMode = WrapMode.Loop;
		animation[sit.name].wrapMode = WrapMode.Loop;
		animation[stand.name].wrapMode = WrapMode.Loop;
		
		// For example, a wait_proximity of 5 gives 25, which is compared with sqrMagnitude values.
		wait_proximity_sq = wait_proximity * wait_proximity;
	}
	
	void Update () {
		
		if (is_waiting) {
			float sqdistance = sqdistance_from_player();
			if (sqdistance < wait_proximity_sq) {
				is_waiting = false;
			}
			return;
		}
		
		if (agent.remainingDistance < 0.75f) {
			next_waypoint();
		}
	}
	
	void destination_reached () {
		animation.CrossFade(sit.name);
		agent.Stop();
	}
	
	void next_waypoint () {
		float sqdistance = sqdistance_from_player();
		
		// The check is strictly greater than, so a player exactly at wait_proximity still counts
		// as close.
		if (sqdistance > wait_proximity_sq) {
			is_waiting = true;
			
			animation.CrossFade(stand.name);
			return;
		}
		
		// The index grows before it is used, so waypoints[0] is never a destination and the first
		// target is waypoints[1].
		current_waypoint++;
		
		if (current_waypoint < waypoints.Length) {
			agent.SetDestination(waypoints[current_waypoint].position);
			
			animation.CrossFade(run.name);
		} else {
			destination_reached();
		}
	}

	void wait_for_player () {
		animation.CrossFade(stand.name);
		agent.Stop();
	}
	
	float sqdistance_from_player () {
		Vector3 directional_vector = player.position - transform.position;
		return directional_vector.sqrMagnitude;
	}
}
