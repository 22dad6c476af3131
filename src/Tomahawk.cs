/*
 * Flies a thrown tomahawk by hand each physics step, raycasting over its next step's travel while
 * skipping the walker layer. On a hit it plays the hit sound and snaps to the hit point. It then
 * turns to face along its velocity, with its up direction taken from the surface normal, and
 * sticks to the struck object. Finally it sends on_tomahawk_collision with is_magic to that
 * object's root. Otherwise it falls under gravity and spins.
 */
using UnityEngine;

public class Tomahawk : MonoBehaviour {
	
	public Vector3 velocity;
	private Vector3 newPosition, gravity;
	
	private bool	stopped = false;
	
	public bool is_magic = false;
	public GameObject magic_particles;
	
	public AudioSource source;
	public AudioClip hit_sound;
	

	// Use this for initialization
	void Start () {
		gravity = Physics.gravity;
	}
	
	// goes through and checks ray between current position and new position
	// then calls collision action
	void FixedUpdate () {
		
		if(stopped) {return;}
	   
		// Keeps the optional particle object's active state matching is_magic, switching it only
		// when the two differ.
		if (magic_particles) {
			if (is_magic && !magic_particles.active) { // turn the thing on
				magic_particles.SetActiveRecursively(true);
			} else if (!is_magic && magic_particles.active) {
				magic_particles.SetActiveRecursively(false);	
			}
		}
		
		
		newPosition = gameObject.transform.position + velocity * Time.fixedDeltaTime;
		
		Debug.DrawLine(gameObject.transform.position, newPosition);
		Ray ray = new Ray(transform.position, (newPosition - transform.position).normalized);
		
		RaycastHit hit;
		//raycast hits everything except walkers
		int layerMask = 1 << LayerMask.NameToLayer("walker");
		layerMask = ~layerMask;
		
		if(Physics.Raycast(ray, out hit, (velocity * Time.fixedDeltaTime).magnitude, layerMask))
		{
			source.Stop ();
			source.PlayOneShot(hit_sound, 0.5f);
			
			gameObject.transform.position = hit.point;
			
			Quaternion tomahawk_orientation = Quaternion.LookRotation (velocity, Vector3.Cross (gameObject.transform.right, hit.normal).normalized);
			gameObject.transform.localRotation = tomahawk_orientation;
			// Adds a random extra tilt about local X so stuck tomahawks do not all sit at the same
			// angle.
			transform.RotateAroundLocal (Vector3.right, Random.Range (0.25f, 2f));
			
			gameObject.transform.parent = hit.collider.gameObject.transform;
			
			GameObject target = hit.collider.gameObject;
			
		    while (target.transform.parent != null)
			{
				target = target.transform.parent.gameObject;
			}
			
			target.SendMessage("on_tomahawk_collision", is_magic, SendMessageOptions.DontRequireReceiver);
			stopped = true;
		}
		else
		{
			velocity.y += gravity.y*Time.fixedDeltaTime;
			gameObject.transform.position = newPosition;
			// Spins about local X by an amount scaled with the step time while in flight.
			transform.RotateAroundLocal (Vector3.right, 30.0f * Time.fixedDeltaTime);
		}
		
	}
}
