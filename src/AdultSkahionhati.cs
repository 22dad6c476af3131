/*
 * Drives the bow arms. An idle clip on layer 1 and a one-shot shooting clip on layer 10 are both
 * limited to two bones, so a shot plays over the arms only. Update records a Fire1 press.
 * FixedUpdate uses that press to start the shot animation and sound and a 75-step cooldown, but
 * only while the lacrosse object of the LacrosseSkahionhati component is inactive. shoot_arrow
 * spawns an arrow at the hand, aimed at aim_at, and gives it its velocity.
 */
using UnityEngine;

public class AdultSkahionhati : MonoBehaviour {
	
	public AnimationClip shoot_anim;
	public AnimationClip idle_arms;
	public Transform animation_bone, animation_bone2;
	public Transform aim_at;
	
	public GameObject in_hand;
	public GameObject arrow_prefab;
	
	private GameObject thrown;
	
	private int cooldown = 0;
	private float time = 0f;
	public float reload = 0.1f;
	private bool fire_pressed;
	
	void Start () {
		// Layer 10 outranks the idle clip's layer 1 while the shot plays. WrapMode.Once lets the
		// shot end, so FixedUpdate can fall back to idle.
		AnimationState shoot_state = animation[shoot_anim.name];
		
		shoot_state.weight = 1.0f;
		shoot_state.wrapMode = WrapMode.Once;
		shoot_state.layer = 10;
		shoot_state.blendMode = AnimationBlendMode.Blend;
		// AddMixingTransform limits the clip to these bones and their children.
		shoot_state.AddMixingTransform(animation_bone);
		shoot_state.AddMixingTransform(animation_bone2);
		
		AnimationState idle_state = animation[idle_arms.name];
		idle_state.layer = 1;
		idle_state.AddMixingTransform(animation_bone);
		idle_state.AddMixingTransform(animation_bone2);
		animation.CrossFade(idle_state.name);
	}
	
	// A press is kept until the next physics step, which may come in a later frame.
	void Update () {
		if (Input.GetButtonDown("Fire1")) fire_pressed = true;
	}
	
	void FixedUpdate () {
		
		// Brings idle back whenever the shot clip is not playing.
		if (!animation.IsPlaying(shoot_anim.name)){
			animation.Play(idle_arms.name);
		}
		
		if (cooldown > 0) {
			cooldown--;	
	
		}
		
		if (thrown != null) {
			time += Time.deltaTime;
			if (time >= reload) {
				time = 0f;
				thrown = null;
				in_hand.SetActiveRecursively(true);
			}
		}
		
		// Cooldown starts at 75 and loses one per step, so this runs 74 steps after firing and
		// cuts the sound just before another shot is allowed.
		if (cooldown == 1) {
			audio.Stop();
		}
	
		if (fire_pressed && cooldown == 0 && !GetComponent<LacrosseSkahionhati>().lacrosse.active) {
			audio.Play();
			animation.Rewind(shoot_anim.name);
			animation.Play(shoot_anim.name);
			cooldown = 75;
		}
		// Cleared every step, so a press lasts at most one physics step, even when cooldown
		// ignores it.
		fire_pressed = false;
	}
	
	public void shoot_arrow () {
		Vector3 direction = (aim_at.position - in_hand.transform.position).normalized;
		
		GameObject new_arrow = (GameObject) Instantiate(arrow_prefab, in_hand.transform.position, Quaternion.LookRotation(direction));
		// Moves the spawn point 1.5 units along the aim so the arrow starts ahead of the hand.
		new_arrow.transform.position += direction * 1.5f;
		
		Arrow arrow_script = new_arrow.GetComponent<Arrow>();	
		
		arrow_script.velocity = direction*25f;
	}
	
	public void pickup_arrow() {
		
	}
}
