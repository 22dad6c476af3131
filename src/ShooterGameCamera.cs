using UnityEngine;

public class ShooterGameCamera : MonoBehaviour {
	
	public bool show_reticle = false;
	public Texture reticle;
	
	void OnGUI () {
		// The reticle sits at the centre of the screen while TomahawkControls says a tomahawk is carried.
		if (show_reticle) {
			GUI.DrawTexture(new Rect((Screen.width - reticle.width) / 2, (Screen.height - reticle.height) / 2, reticle.width, reticle.height), reticle);
		}
	}
}
