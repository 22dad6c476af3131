/*
 * Plays a movie and its soundtrack on a GUITexture stretched to full screen width, then loads a
 * named scene when the movie stops or Escape is held. Play runs on Start or from another script.
 * Update only watches for the end once Play has set didStart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class PlayVideo : MonoBehaviour
{
	public MovieTexture movieTexture = new MovieTexture();
	public bool playOnStart = false;
	public string loadOnFinish;
	private bool didStart = false;
	
	// Use this for initialization
	public virtual void Start ()
	{
		didStart = false;
		
		if(playOnStart)
			StartCoroutine(Play());
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// This also hides the texture before Play has begun.
		if(!movieTexture.isPlaying)
			this.guiTexture.enabled = false;
		
		if(didStart == true)
			if(movieTexture.isPlaying == false || Input.GetKey(KeyCode.Escape))
			{
				Application.LoadLevel(loadOnFinish);
			}
	}
	
	public virtual IEnumerator Play ()
	{
		didStart = true;
		this.guiTexture.enabled = true;
		movieTexture.Play();
		
		while(movieTexture.isReadyToPlay == false)
		{
			yield return null;
		}
		
		this.guiTexture.texture = movieTexture;
		// With zero scale and a centred position, pixelInset alone sets the drawn size around the
		// screen centre.
		transform.localScale = Vector3.zero;
		transform.position = new Vector3(0.5f, 0.5f, 0);
		
		Rect inset = guiTexture.pixelInset;
		inset.xMin = -Screen.width / 2;
		guiTexture.pixelInset = inset;
		inset = guiTexture.pixelInset;
		inset.xMax = Screen.width / 2;
		guiTexture.pixelInset = inset;
		
		inset = guiTexture.pixelInset;
		// Height keeps the movie's aspect ratio at full width, and the 1.0f keeps the division in
		// floats. A 640x360 movie on a 1920-wide screen spans 1080, from -540 to 540.
		inset.yMin = -((movieTexture.height * 1.0f)/ movieTexture.width * Screen.width) / 2;
		guiTexture.pixelInset = inset;
		inset = guiTexture.pixelInset;
		inset.yMax = ((movieTexture.height * 1.0f) / movieTexture.width * Screen.width) / 2;
		guiTexture.pixelInset = inset;
		
		audio.clip = movieTexture.audioClip;
		movieTexture.Play();
		audio.Play();
	}
}
