using UnityEngine;

public class ElderTrigger : MonoBehaviour {
	public string sceneToLoad;
	
	/// <summary>
	/// Any collider entering loads the scene, not only the player's.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Application.LoadLevel(sceneToLoad);
	}	
}
