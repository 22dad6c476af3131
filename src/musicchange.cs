/*
 * When anything enters this trigger, switches the music source to newmusic and restarts it, unless
 * that clip is already set.
 */
using UnityEngine;

public class musicchange : MonoBehaviour
{
	public GameObject musicsource;
	public AudioClip newmusic;
	
    // Use this for initialization
    void Start()
    {
    }


    void OnTriggerEnter(Collider other)
    {
        if (musicsource.audio.clip != newmusic)
        {
            musicsource.audio.clip = newmusic;
            musicsource.audio.Play();
        }
    }
}
