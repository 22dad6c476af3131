/*
 * Tracks player health and shows a red full-screen overlay that grows more opaque as health falls.
 * Damage triggers and TakeDamage lower health and reset the hit timer. Once time_to_regen seconds
 * pass without a hit, each physics step adds one point. At zero health the player is moved to the
 * latest checkpoint's respawn point and refilled.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public AudioSource footsteps;
	public AudioClip[] clips = new AudioClip[4];

	public float health;
	public Vector3 respawn_point;
 	private float max_health;
	private Texture2D fade_texture;

	private float time_since_hit;
	public float time_to_regen;
	private bool regenerate;

	void Start() {
		fade_texture = new Texture2D(1, 1);
		fade_texture.SetPixel(0, 0, Color.red);

		// An unset health of zero defaults to 100, and the starting value becomes the maximum.
		if(health == 0.0f)
			health = 100.0f;

		max_health = health;
		respawn_point = transform.position;
		time_since_hit = 0.0f;
		regenerate = true;
	}

	void FixedUpdate() {
		// Respawn waits for the same delay as regeneration, so a dead player stays put for
		// time_to_regen seconds after the last hit.
		if(health <= 0.0f && time_since_hit >= time_to_regen) {
			transform.position = respawn_point;
			health = max_health;
		}

		regenerate = time_since_hit > time_to_regen;

		if(health < max_health && regenerate) {
			health += 1.0f;
		}

		time_since_hit += Time.deltaTime;
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Checkpoint") {
			Checkpoint checkpoint = other.GetComponent<Checkpoint>();
			respawn_point = checkpoint.respawn_position;
		} else if(other.tag == "Damage" && health > 0) {
			health -= other.GetComponent<Damage>().damage_dealt;
			time_since_hit = 0.0f;
		}
	}

	void OnGUI() {
		//Render blood overlay
		GUI.color = new Color(1.0f, 0.0f, 0.0f, 1.0f - health / max_health);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fade_texture, ScaleMode.StretchToFill, false);
	}

	void TakeDamage(float damage) {
		if(health > 0) {
			health -= damage;
			time_since_hit = 0.0f;
		}
	}

	void OnFootStrike() {
		footsteps.clip = clips[Random.Range(0, 4)];
		footsteps.Play();
	}
}
