/*
 * When this object enters a trigger tagged PlayVideo, starts that object's Play coroutine on its
 * own PlayVideo component.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class PlayVideoNow : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.tag == "PlayVideo")
		{
			PlayVideo playVideoScriptInOtherObject = (PlayVideo)other.gameObject.GetComponent(typeof(PlayVideo));
			playVideoScriptInOtherObject.StartCoroutine(playVideoScriptInOtherObject.Play());
		}
	}
}
