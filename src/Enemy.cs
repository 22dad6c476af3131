using UnityEngine;

public class Enemy : MonoBehaviour {
	
	RaycastHit hit;
	
	public GameObject player_lookat;
	public GameObject player;
	
	public float view_range;
	public Vector3 eye_offset;
	
	protected float sqr_view_range;
	
	protected Vector3 last_known_position;
	
	public float attack_distance;
	
	public enum State {
		Patrolling,
		Searching,
		Chasing,
		Attack,
		Dead
	};
	
	public bool allow_set_destination;
	
	private NavMeshAgent agent;
	
	public State state;
	
	// Use this for initialization
	void Start () {
		sqr_view_range = view_range * view_range;
		agent = (NavMeshAgent) GetComponent(typeof(NavMeshAgent));
		last_known_position = gameObject.transform.position;
		allow_set_destination = true;
	}
	
	// Update is called once per frame
	void Update () {
		float current_sqr_distance = Vector3.SqrMagnitude(gameObject.transform.position - player.transform.position);
		bool can_see = false;
		if (current_sqr_distance < sqr_view_range) {
			can_see = check_line_of_sight();
		}
		
		switch (state) {
			case State.Chasing:
				if (!can_see) {
					state = State.Searching;
				}
			
				// Runs after the sight check, so inside attack range Attack wins even on the frame
				// sight was lost.
				if (current_sqr_distance < attack_distance*attack_distance) {
					state = State.Attack;				
				}
				break;
			case State.Attack:
				// Attack ignores sight: it returns to Chasing only when the player is farther than
				// attack_distance, and an exact tie stays in Attack.
				if (current_sqr_distance > attack_distance*attack_distance) {
					state = State.Chasing;				
				}			
				
				break;
			case State.Searching:
				if (can_see) {
					state = State.Chasing;
				} else if (agent.remainingDistance <= 0.01f) {
					state = State.Patrolling;
				}
				break;
			case State.Patrolling:
				if (can_see) {
					state = State.Chasing;
				}
				break;
			case State.Dead:
				agent.speed = 0f;
				agent.angularSpeed = 0f;
				break;
	    }
	}
	
	bool check_line_of_sight () {
		Vector3 start = transform.position + eye_offset;
		Vector3 end = player_lookat.transform.position;
		
		Vector3 direction = (end-start).normalized;
		
		Ray line_of_sight = new Ray(start,direction);
		RaycastHit hit;
		
		// The inverted bit makes the ray hit every layer except Enemy, so enemy colliders never
		// block the view.
		int ignore_mask = 1 << LayerMask.NameToLayer("Enemy");
		ignore_mask = ~ignore_mask;
		Physics.Raycast(line_of_sight, out hit, sqr_view_range,ignore_mask);
		
		// The player counts as seen only when the player's collider is the first thing hit; any
		// nearer collider blocks the view.
		if (hit.collider == player.collider) {
			Debug.DrawLine(line_of_sight.origin,end,Color.red);
			last_known_position = player_lookat.transform.position;
			if (allow_set_destination) {
				agent.destination = last_known_position;
			}
		} else {
			Debug.DrawLine(line_of_sight.origin,end,Color.yellow);
			Debug.DrawLine(line_of_sight.origin,last_known_position,Color.red);
		}		
		
		return (hit.collider == player.collider);
	}
		
	public Vector3 get_last_known_position () {
		return last_known_position;
	}
}
