/*
 * Draws a full-screen background and a textured button on every GUI pass; clicking the button
 * loads the cutscene1 scene.
 */
using UnityEngine;

[System.Serializable]
public class GUIHome : MonoBehaviour
{
	public Texture2D textureBG;
	public Texture2D textureButton;
	public GUISkin GuiSkin;
	
	// Use this for initialization
	public virtual void Start () {}
	
	// Update is called once per frame
	public virtual void Update () {}
	
	public virtual void OnGUI () {
		GUI.skin = this.GuiSkin;
		GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), textureBG);
		// The fixed 128x32 button starts a fifth of the screen in from the right and bottom, at
		// (1536, 864) on 1920x1080.
		if (GUI.Button(new Rect(Screen.width - Screen.width/5, Screen.height - Screen.height/5, 128, 32), textureButton)) Application.LoadLevel("cutscene1");
	}
}
