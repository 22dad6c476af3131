/*
 * Flies an arrow by hand each physics step. It casts a ray over the distance it is about to
 * travel. On a hit it sticks to the struck object, stops for good, messages that object's root and
 * plays its audio. Otherwise it adds gravity and turns to face its velocity.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	
	public Vector3 velocity;
	private Vector3 newPosition, gravity;
	
	private bool	stopped = false;

	// Use this for initialization
	void Start () {
		gravity = Physics.gravity;
	}
	
	// goes through and checks ray between current position and new position
	// then calls collision action
	void FixedUpdate () {
		if(stopped) {return;}
		
		newPosition = gameObject.transform.position + velocity * Time.fixedDeltaTime;
		
		Debug.DrawLine(gameObject.transform.position, newPosition);
		Ray ray = new Ray(transform.position, (newPosition - transform.position).normalized);
		
		RaycastHit hit;
		// The ray length is this step's travel, so only surfaces reached within the next step
		// count as hits.
		if(Physics.Raycast(ray, out hit, (velocity * Time.fixedDeltaTime).magnitude))
		{
			gameObject.transform.position = gameObject.transform.position + velocity.normalized*hit.distance + 0.5f* velocity*Time.deltaTime;
			gameObject.transform.parent = hit.collider.gameObject.transform;
			stopped = true;
			
			GameObject target = hit.collider.gameObject;
			
		    // Climbs to the top of the hierarchy so the root object, not a child collider, gets
		    // the message.
		    while (target.transform.parent != null)
			{
				target = target.transform.parent.gameObject;
			}
			target.SendMessage("on_arrow_collision", SendMessageOptions.DontRequireReceiver);
			audio.timeSamples = 60000;
			audio.Play();			
		}
		else
		{ // update arrow status
			velocity.y += gravity.y*Time.fixedDeltaTime;
			gameObject.transform.position = newPosition;
			gameObject.transform.rotation = Quaternion.LookRotation(velocity);
			
		}
		
	}
}
