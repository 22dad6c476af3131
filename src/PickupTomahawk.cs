/*
 * When the player enters the trigger, tells the player's components to equip the tomahawk. It
 * plays a sound, removes the pickup model and text, and destroys itself ten seconds later.
 */
using UnityEngine;

[System.Serializable]
public class PickupTomahawk : MonoBehaviour
{
	public GameObject player;
	public GameObject tomahawk;
	public GameObject text;
	public bool audio_stop = false;
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player && !audio_stop)
        {
            player.BroadcastMessage("equip_tomahawk");
            audio.Play();
            Destroy(tomahawk);
            Destroy(text);
            Destroy(gameObject, 10);
            // Blocks repeat pickups during the ten-second delay.
            audio_stop = true;
        }
    }
}
