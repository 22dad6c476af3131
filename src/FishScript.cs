/*
 * Loops the Default Take clip at three times speed, starting it after a random 1 to 5 seconds.
 */
using UnityEngine;

public class FishScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		animation["Default Take"].wrapMode = WrapMode.Loop;
		animation["Default Take"].speed = 3;
		Invoke("animate",Random.Range(1,6));
	}
	
	void animate () {
		animation.Play();
	}
}
