/*
 * On any trigger contact, sends on_touched_spit with this object to the root of the touching
 * object's hierarchy.
 */
using UnityEngine;

public class Spit : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;
		
	    while (go.transform.parent != null)
			go = go.transform.parent.gameObject;
		
		go.SendMessage ("on_touched_spit", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
