/*
 * Swaps the player's bow for a lacrosse stick and throws burning coals with it. When the player
 * comes within lacrosse_dist (squared) of the pickup, it starts fight_music on the main camera,
 * hides the bow and quiver, shows the stick and destroys the pickup. While holding the stick,
 * entering the coal zone with no cooldown shows a coal in the stick. A Fire1 press, recorded in
 * Update, then plays the throw animation and starts a 75-step cooldown. throw_coal launches the
 * held coal toward aim_at and leaves a hidden copy in its place. AdultSkahionhati reads
 * lacrosse.active to block bow shots.
 */
using UnityEngine;

public class LacrosseSkahionhati : MonoBehaviour {
	public AnimationClip shoot_anim;
	public AnimationClip idle_arms;
	
	public Transform animation_bone;
	
	public GameObject coalzone;
	public GameObject lacrossepickup;
	public GameObject bow;
	public GameObject quiver;
	public GameObject lacrosse;
	
	public Transform aim_at;
	public GameObject in_hand;
	
	public GameObject coal;
	private GameObject thrown;
	
	private bool has_lacrosse;
	private bool has_coal;
	
	public float coal_dist = 1f;
	public float lacrosse_dist = 1f;
	
	private int cooldown = 0;
	private float time = 0f;
	public float reload = 0.1f;
	private bool fire_pressed;
	
	public AudioClip fight_music;
	
	
	
	void Start () {
		AnimationState shoot_state = animation[shoot_anim.name];
		
		shoot_state.weight = 1.0f;
		shoot_state.wrapMode = WrapMode.Once;
		shoot_state.layer = 10;
		shoot_state.blendMode = AnimationBlendMode.Blend;
		// Only one mixing bone, so the throw plays over that bone's hierarchy alone.
		shoot_state.AddMixingTransform(animation_bone);
		
		AnimationState idle_state = animation[idle_arms.name];
		idle_state.layer = 1;
		idle_state.AddMixingTransform(animation_bone);
		animation.CrossFade(idle_state.name);
	}
	
	// A press is kept until the next physics step, which may come in a later frame.
	void Update () {
		if (Input.GetButtonDown("Fire1")) fire_pressed = true;
	}
	
	void FixedUpdate () {
		
		if (cooldown > 0) {
			cooldown--;
		}
		
		if (!has_lacrosse) {
			
			Vector3 directional_vector = transform.position-lacrossepickup.transform.position;	
			
			// Compared with sqrMagnitude, so a lacrosse_dist of 4 means 2 units.
			if (directional_vector.sqrMagnitude < lacrosse_dist) {
				Camera.mainCamera.audio.clip = fight_music;
				Camera.mainCamera.audio.Play();
				quiver.SetActiveRecursively(false);
				bow.SetActiveRecursively(false);
				
				lacrosse.SetActiveRecursively(true);
				has_lacrosse = true;
				Destroy(lacrossepickup);
			}
		}
		
		if (has_lacrosse && !has_coal) {
			
			// Requiring cooldown 0 means a new coal cannot appear until 75 steps after the last
			// throw, even while standing in the zone.
			if ((transform.position - coalzone.transform.position).sqrMagnitude < coal_dist && cooldown == 0) {
				has_coal = true;
				coal.SetActiveRecursively(true);
			}
			
		}
		
		// Depends only on whether the held coal is shown, not on cooldown.
		if (fire_pressed && coal.active) {			
			cooldown = 75;
			animation.Rewind(shoot_anim.name);
			animation.Play(shoot_anim.name);	
		}
		fire_pressed = false;
	}
	
	public void throw_coal () {
		Vector3 direction = (aim_at.position - in_hand.transform.position).normalized;
	
		// The copy takes the held coal's parent and sits at its local origin, ready to become the
		// next held coal.
		GameObject new_coal = (GameObject) Instantiate(coal);
		new_coal.transform.parent = coal.transform.parent;
		new_coal.transform.localPosition = Vector3.zero; 
		
		
		// Unparenting lets the thrown coal move in world space instead of with the hand.
		coal.transform.parent = null;
	
		
		
		coal.transform.position += direction * 1.5f;
		
		flamingcoal coal_script = coal.GetComponent<flamingcoal>();	
		coal_script.enabled = true;
		coal_script.velocity = direction*25f;
		
		// From here on, coal refers to the hidden copy, so coal.active stays false until the coal
		// zone shows it again.
		coal = new_coal;		
		coal.SetActiveRecursively(false);	
		has_coal = false;
	}
}
