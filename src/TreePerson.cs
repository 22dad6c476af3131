/*
 * Animates a tree enemy and drives its nav agent from the Enemy component's state. Each physics
 * step it first picks its own state: dying after three arrow hits, hit while TP_Hit plays, or
 * otherwise a state mapped from Enemy's, with the agent stopped or resumed to match. It then
 * cross-fades the clip for that state. In Dying it also sets Enemy to Dead and destroys its damage
 * zone.
 */
using UnityEngine;

public class TreePerson : MonoBehaviour {
	private static int HITS_TO_KILL = 3;
	
	enum State {
		Idle,
		Chase,
		Attack,
		Spitting,
		Hit,
		Dying
	};
	
	public float attack_distance;
	
	private int hits;
	
	public GameObject damagezone;
	
	public AudioClip treesound;
	public AudioClip treedamage;
	
	private NavMeshAgent agent;
	private Enemy enemy_script;
	
	private State state;
	// Use this for initialization
	void Start () {
		agent = (NavMeshAgent) GetComponent(typeof(NavMeshAgent));
		agent.stoppingDistance = 0f;
		
		enemy_script = GetComponent<Enemy>();
		state = State.Idle;
	}
	
	void FixedUpdate () {
		
		// With int arguments Random.Range returns 0 to 9999, so this is true only for 0: a
		// 1-in-10000 chance per step, and only when no sound is playing.
		if (Random.Range(0,10000) < 0.0001 && !audio.isPlaying) {
			audio.clip = treesound;
			audio.Play();
		}
		
		// Order sets priority: death beats a playing hit clip, which beats Enemy's state.
		// Enemy.State.Dead matches no branch, so a dying tree stays in Dying.
		if (hits >= HITS_TO_KILL) {
			state = State.Dying;
		}else if (animation.IsPlaying("TP_Hit")) {
			state = State.Hit;
			agent.Stop();
		} else if (enemy_script.state == Enemy.State.Patrolling) {
			state = State.Idle;
			agent.Stop();
		} else if (enemy_script.state == Enemy.State.Searching) {
			state = State.Chase;
			agent.Resume();
		} else if (enemy_script.state == Enemy.State.Attack) {
			state = State.Attack;
			agent.Stop();
		} else if (enemy_script.state == Enemy.State.Chasing) {
			state = State.Chase;
			agent.Resume();
		}
		
		switch (state) {
		case State.Attack:
			if ( !animation.IsPlaying("TP_Attack") ) { 
				animation.CrossFade("TP_Attack",0.1f);
			}
			agent.Stop();		
			break;
		case State.Chase:		
			if ( !animation.IsPlaying("TP_Walk") ) { 
				animation.CrossFade("TP_Walk",1f);
			}
			break;
		case State.Idle:
			if ( !animation.IsPlaying("TP_Idle") ) { 
				animation.CrossFade("TP_Idle",1f);
			}
			break;
		case State.Dying:
			// Stops the walk clip outright before fading to death.
			animation.Stop("TP_Walk");
			if ( !animation.IsPlaying("TP_Death") ) { 
				animation.CrossFade("TP_Death",1f);				
			}
			
			enemy_script.state = Enemy.State.Dead;
			agent.Stop();
			
			if (damagezone != null) {
				Destroy(damagezone);
			}
			
			break;
		default:
			break;
		}
		
	}
	
	void on_arrow_collision () {
		// The damage sound plays only for the first three hits, while hits keeps counting.
		if (hits < HITS_TO_KILL) {
			audio.clip = treedamage;
			audio.Play();
		}
		hits++;
	}
}
