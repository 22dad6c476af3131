/*
 * Flies a boss head using physics forces. Before its third coal hit, it chases target when within
 * sq_range and otherwise returns toward home. It floats on buoyancy, gets pushed up by ground and
 * obstacles below or ahead, and damages the target's root object when a ray from screamfrom
 * reaches it. on_arrow_collision and on_coal_collision set avoid. While avoid counts down, the
 * head flies away from a target within range and does not scream. Coal hits also count toward the
 * three. After the third it spins upward, plays final_line on the main camera's audio and loads
 * the credits scene.
 */
using UnityEngine;

public class FlyingHead : MonoBehaviour {
	
	public Transform screamfrom;
	
	public GameObject target;
	
	/// <summary>
	/// Both are compared with sqrMagnitude, so they are squared distances; for example, 400 means
	/// 20 units.
	/// </summary>
	public float sq_range;
	public float sq_homerange;
	
	public AudioClip final_line;
	private bool final_spoken;	
	public float speed;
	public float buoyancy;
	public float scream_range = 10000f;
	
	public GameObject explosion;
	
	private Vector3 lowpass_acceleration;
	private Vector3 lowpass_velocity;
	
	public Transform home;
	
	private int hits;
	
	private int avoid;
	
	private float rotation;
	// Use this for initialization
	void Start () {
		lowpass_velocity = Vector3.zero;
		lowpass_acceleration = Vector3.zero;
	}
	
	void FixedUpdate () {
		if (hits < 3) {
			
			// Skips the turn at zero velocity, where LookRotation has no direction to use.
			if (rigidbody.velocity != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(rigidbody.velocity);
			}
			
			Vector3 direction = Vector3.zero;
			Vector3 directional_vector = target.transform.position - transform.position;
			
			if (directional_vector.sqrMagnitude < sq_range) {
				direction = directional_vector.normalized;
				
				if (avoid > 0) {
					avoid--;
					direction = -direction;
				}
			
			} else {
				directional_vector = home.position - transform.position;	
				
				if (directional_vector.sqrMagnitude > sq_homerange) {
					direction = directional_vector.normalized;
				} else {
					// Close to home it keeps its current forward heading and drifts.
					direction = transform.forward;
				}
			}
			
			// Turns at most 1 degree per physics step toward the wanted direction.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction),1f);
			
			// Thrust scales with the dot product: full when facing the wanted direction, none at
			// 90 degrees, and backward when facing away.
			rigidbody.AddForce(transform.forward*speed*Vector3.Dot(transform.forward, direction));
			rigidbody.AddForce(new Vector3(0,buoyancy,0));
			
			RaycastHit hit = new RaycastHit();
			
			int flying_mask = 1 << LayerMask.NameToLayer("Ignore Raycast");
			flying_mask |= 1 << LayerMask.NameToLayer("flyinghead");
			// The inverted mask lets the casts hit every layer except Ignore Raycast and
			// flyinghead.
			flying_mask = ~flying_mask;
			if (Physics.SphereCast(new Ray(transform.position, -Vector3.up), 2f, out hit, 10,flying_mask)) {
				// For ground 10 units below: 1/(100+200) times 1500 gives a force of 5. At
				// distance 0 the force is 7.5, so the lift changes only a little within the cast.
				float falloff = 1f / ( hit.distance*hit.distance + 200f);
				
				rigidbody.AddForce(Vector3.up * falloff * 1500f);
			}
			
			Debug.DrawLine (transform.position, transform.position + rigidbody.velocity.normalized*4);
			
			if (Physics.SphereCast(new Ray(transform.position, rigidbody.velocity.normalized), 2f, out hit, 4,flying_mask)) {
				// The target is excluded so it does not lift the head away from what it is
				// chasing.
				if (hit.collider.gameObject != target) {
					float falloff = 1f / ( hit.distance*hit.distance + 200f);
				
					rigidbody.AddForce(Vector3.up * falloff * 1500f);
				}
			}
			
			if (avoid == 0) {
			
				// Aims half a unit above the target's position.
				if (Physics.Raycast(new Ray(screamfrom.position, (Vector3.up*0.5f + target.transform.position - screamfrom.position).normalized), out hit, scream_range, flying_mask)) {
					
					GameObject target_root = target;
					// Climbs to the topmost parent. Damage lands only if the ray's first hit is
					// that root's collider.
					while (target_root.transform.parent != null) {
						target_root = target_root.transform.parent.gameObject;
					}
					
					Debug.DrawLine(screamfrom.position, hit.point);
					
					if (hit.collider == target_root.collider) {				
						// Sends 0.7 damage on every physics step that the line of sight holds.
						target_root.SendMessage("TakeDamage", 0.7f);
					}
				}
			}
		} else {
			// True only on the first dying step, before rotation has grown, so the camera music
			// stops once.
			if (rotation <= 0.001) {
				Camera.mainCamera.audio.Stop();
			}
			audio.Stop();
			
			rigidbody.drag = 0f;
			rigidbody.velocity += Vector3.up*0.3f;
			
			// The spin speeds up by 0.001 each step. final_line starts after about 240 steps, at
			// 0.24, and the credits load after about 900 steps, at 0.9.
			rotation += 0.001f;
			
			transform.RotateAround(Vector3.up,rotation);
			
			if (rotation >= 0.24 && !final_spoken) {
				Camera.mainCamera.audio.volume = 1f;
				Camera.mainCamera.audio.clip = final_line;
				Camera.mainCamera.audio.Play();
				Camera.mainCamera.audio.loop = false;
				final_spoken = true;
			}
			
			if (rotation >= 0.9) {
				Screen.showCursor = true;
				Application.LoadLevel ("credits");
			}
		}
	}
	
	void on_arrow_collision () {
		avoid = 100;
	}
	
	void on_coal_collision (flamingcoal sender) {
		// Adds a quarter of the coal's velocity as knockback.
		rigidbody.velocity += sender.velocity*0.25f;
		Instantiate(explosion,sender.transform.position,Quaternion.identity);
		avoid = 200;
		hits++;
	}
}
