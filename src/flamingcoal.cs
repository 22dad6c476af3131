/*
 * Flies a burning coal by hand each physics step, raycasting over its next step's travel while
 * skipping the Ignore Raycast layer. On a hit it sends on_coal_collision with this component to
 * the struck object's root. It also sticks to the struck object and turns off its trail and
 * particles. On the following steps it fades its light and lens flare.
 */
using UnityEngine;

public class flamingcoal : MonoBehaviour {
	
	public Vector3 velocity;
	private Vector3 newPosition, gravity;
	
	private bool	stopped = false;
	private int	timeout = 60;

	// Use this for initialization
	void Start () {
		gravity = Physics.gravity;
	}
	
	// goes through and checks ray between current position and new position
	// then calls collision action
	void FixedUpdate () {
		if(stopped) {
			// timeout starts at 60 and brightness is timeout/20, so light and flare fall from 2.95
			// to 0 over 60 steps and are disabled from then on.
			timeout--;
			this.GetComponent<LensFlare>().brightness = timeout/20.0f;
			this.light.intensity = timeout/20.0f;
			if (timeout <= 0)
			{
				this.light.enabled = false;
				this.GetComponent<LensFlare>().enabled = false;
			}
			return;
	   }
		
		newPosition = gameObject.transform.position + velocity * Time.fixedDeltaTime;
		
		Debug.DrawLine(gameObject.transform.position, newPosition);
		Ray ray = new Ray(transform.position, (newPosition - transform.position).normalized);
		
		RaycastHit hit;
		int layerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
		layerMask = ~layerMask;
		
		if(Physics.Raycast(ray, out hit, (velocity * Time.fixedDeltaTime).magnitude, layerMask))
		{
			GameObject target = hit.collider.gameObject;
			
		    while (target.transform.parent != null)
			{
				target = target.transform.parent.gameObject;
			}
			
			target.SendMessage("on_coal_collision", this, SendMessageOptions.DontRequireReceiver);
			
			gameObject.transform.position = gameObject.transform.position + velocity.normalized * hit.distance + 0.5f * velocity * Time.deltaTime;
			
			gameObject.transform.parent = hit.collider.gameObject.transform;
			stopped = true;
			GetComponent<TrailRenderer>().enabled = false;
			particleSystem.Stop();
		}
		else
		{ // update coal status
			velocity.y += gravity.y*Time.fixedDeltaTime;
			gameObject.transform.position = newPosition;
		}
		
	}
}
