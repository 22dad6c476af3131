/*
 * Drives a boss enemy on a navmesh agent alongside an Enemy component whose state it reads each
 * physics step. Each step first picks a local state, then sets the animation and agent destination
 * for it. Any tomahawk hit sends it to the waypoint farthest from the player, with Enemy disabled,
 * where it spits and then resumes. Magic hits shrink it, and the third one kills it, triggering a
 * scene transition some steps later.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]

public class Stonegiant : MonoBehaviour {
	
	enum State { Idle = 0, Wayfind, Chase, Attack, Spitting, Hit, Dying, GoingToSpit };
	
	private static int HITS_TO_KILL = 3;
	
	public Transform[] waypoints;
	int waypoint_destination;
	int dying_steps;
	private bool going_to_spit;
	public Object spit_prefab;
	public bool just_saw_player;
	public bool first_attack;
	
	public SceneTransition scene_transition;
	
	int hits;
	
	public AudioSource voice;
	
	public AudioClip spit_sound;
	public AudioClip step_sound;
	public AudioClip encounter_sound;
	public AudioClip angry_sound;
	public AudioClip lost_player_sound;
	
	NavMeshAgent agent;
	Enemy enemy_script;

	State state;
	
	void Start () {
		agent = (NavMeshAgent)GetComponent(typeof(NavMeshAgent));
		agent.stoppingDistance = 0;
		// Patrol starts at the first waypoint, so waypoints needs at least one entry.
		agent.destination = waypoints[0].position;
		waypoint_destination = 0;
		
		enemy_script = GetComponent<Enemy> ();
		enemy_script.allow_set_destination = false;
		
		state = State.Idle;
		
		dying_steps = 0;
		
		going_to_spit = false;
		
		just_saw_player = false;
		
		first_attack = false;
		
		animation["stonegiant_hit"].layer = 1;
		animation["stonegiant_hit"].wrapMode = WrapMode.Once;
		
		animation["stonegiant_spit"].speed = 0.69f;
	}
	
	void FixedUpdate () {
		
		// state transitions
		if (hits >= HITS_TO_KILL || state == State.Dying)
		{
			state = State.Dying;
			enemy_script.state = Enemy.State.Dead;
		}
		else if (animation.IsPlaying ("stonegiant_hit"))
		{
			state = State.Hit;
			agent.Stop ();
		}
		else if (animation.IsPlaying ("stonegiant_spit"))
		{
			state = State.Spitting;
			agent.Stop ();
		}
		else if (enemy_script.state == Enemy.State.Patrolling || going_to_spit)
		{
			state = State.Wayfind;
			agent.Resume();
		}
		else if (enemy_script.state == Enemy.State.Searching)
		{
			state = State.Chase;
			agent.Resume();
		}
		else if (enemy_script.state == Enemy.State.Attack && state != State.Dying)
		{
			// Neither first_attack nor just_saw_player is cleared after Start in this class, so
			// the angry and encounter lines each play at most once.
			if (!first_attack)
			{
				first_attack = true;
				say (angry_sound);
			}
			
			state = State.Attack;
			agent.Stop();
		}
		else if (enemy_script.state == Enemy.State.Chasing)
		{
			if (!just_saw_player)
			{
				just_saw_player = true;
				say (encounter_sound);
			}
			
			state = State.Chase;
			agent.Resume();
		}
		
		switch(state)
		{
			case State.Attack:
				if(!animation.IsPlaying("stonegiant_attack"))
				{
					animation.CrossFade("stonegiant_attack", 0.0f);
				}
				
				agent.Stop();
				break;
			
			case State.Chase:
				
				if(!animation.IsPlaying("stonegiant_walk"))
				{
					animation.CrossFade("stonegiant_walk", 1.0f);
				}
				
				agent.destination = enemy_script.get_last_known_position();
				break;
				
			case State.Wayfind:
			
				if(!animation.IsPlaying("stonegiant_walk"))
				{
					animation.CrossFade("stonegiant_walk", 1.0f);
				}
			
				if (going_to_spit)
				{
					agent.destination = waypoints[waypoint_destination].position;
				}
			
				// Arrival means a squared distance below 1, that is, within one unit. On a spit
				// trip it spits first. Then patrol moves to the next waypoint, wrapping so that
				// with 4 waypoints index 3 goes to 0.
				if((transform.position - waypoints[waypoint_destination].position).sqrMagnitude < 1.0f)
				{
					if (going_to_spit) {
						spit ();
					}
					
					waypoint_destination = (waypoint_destination+1) % waypoints.Length;
					agent.destination = waypoints[waypoint_destination].position;
				}
				
				break;
				
			case State.Idle:
				if(!animation.IsPlaying("stonegiant_idle"))
				{
					animation.CrossFade("stonegiant_idle", 1.0f);
				}
				
				break;
				
			case State.Dying:
				agent.Stop ();
				animation.Stop("stonegiant_walk");
				
				// Counts physics steps after death. At a 0.02 s fixed step, 240 steps is about 4.8
				// seconds, and the equality test makes on_death run once.
				dying_steps++;
				if (dying_steps == 240)
				{
					on_death ();
				}
				break;
		}
	}

	/// <summary>
	/// While the spit clip plays, FixedUpdate keeps the state as Spitting. Clearing going_to_spit
	/// ends the trip, and Enemy is re-enabled.
	/// </summary>
	void spit ()
	{
		animation.CrossFade ("stonegiant_spit");
		state = State.Spitting;
		
		voice.clip = spit_sound;
		voice.volume = 0.2f;
		voice.Play ();
		
		going_to_spit = false;
		enemy_script.enabled = true;
	}
	
	/// <summary>
	/// Spawns the spit prefab one unit above the giant, turned 90 degrees about X, and destroys it
	/// after 30 seconds.
	/// </summary>
	void make_spit()
	{
		Object spit = Instantiate (spit_prefab, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), Quaternion.AngleAxis(90.0f, Vector3.right));
		Destroy (spit, 30);
	}
	
	void take_step()
	{
		audio.clip = step_sound;
		audio.Play ();
	}
	
	void on_tomahawk_collision(bool is_magic)
	{
		// Only magic hits count, and none beyond HITS_TO_KILL. Each raises pitch by a factor of
		// 1.2 (about 1.73 after three), shrinks the scale by 0.2 per axis and plays the hit clip.
		if (is_magic)
		{
			if (hits < HITS_TO_KILL)
			{
				// Make voice clip slightly higher in pitch.
				audio.pitch *= 1.2f;
				
				hits ++;
				
				transform.localScale -= new Vector3 (0.2f, 0.2f, 0.2f);
				
				animation.CrossFade ("stonegiant_hit", 0.5f);
			}
		}
		else
		{
			print ("Doesn't hurt");
		}
		
		// Any tomahawk hit, magic or not, starts a spit trip unless one is already underway.
		if(!going_to_spit)
		{
			go_spit ();
		}
	}
	
	void on_death ()
	{
		scene_transition.Transition ();
	}
	
	void go_spit()
	{
		// Find the furthest waypoint from the player and go to that waypoint.
		
		// Note: while going_to_spit is active, pay no attention to the player
		
		going_to_spit = true;
		waypoint_destination = get_furthest_waypoint (enemy_script.player.transform.position);
		
		agent.destination = waypoints[waypoint_destination].position;
		
		state = State.Wayfind;
		enemy_script.enabled = false;
	}
	
	/// <summary>
	/// Returns index of waypoint that is furthest from the given location.
	/// </summary>
	/// <param name='from_position'>
	/// From_position.
	/// </param>
	int get_furthest_waypoint (Vector3 from_position)
	{
		int max_waypoint_index;
		float max_waypoint_distance;
		int i;
		
		// Squared distances keep the same order as real ones. Starting at float.MinValue lets
		// index 0 win the first comparison, and an empty array returns 0.
		max_waypoint_index = 0;
		max_waypoint_distance = float.MinValue;
		for (i = 0; i < waypoints.Length; i ++)
		{
			Vector3 waypoint_position;
			float waypoint_distance;
			
			waypoint_position = waypoints[i].position;
			waypoint_distance = (from_position - waypoint_position).sqrMagnitude;
			
			if (waypoint_distance > max_waypoint_distance)
			{
				max_waypoint_distance = waypoint_distance;
				max_waypoint_index = i;
			}
		}
		
		return max_waypoint_index;
	}
	
	void say (AudioClip clip)
	{
		voice.clip = clip;
		voice.volume = 1.0f;
		voice.Play ();
	}
}
