/*
 * Draws a background GUITexture behind another object's GUIText label, shown only while the player
 * is within range of the target. It is sized from that label's screen rectangle plus 10 pixels and
 * follows the target's viewport position the same way the label does.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class ObjectGUIBG : MonoBehaviour
{
	public Transform target = null;
	public Vector3 offset = Vector3.up;
	public Vector2 offset2 = new Vector2(0, 1.5f);
	public bool useMainCamera = true;
	public Camera cameraToUse;
	private Camera cam;
	private Transform thisTransform;
	private Transform camTransform;
	
	public GameObject MainPlayer;
	
	public float ActivateDistance = 5.0f;
	public GameObject textObject;
	public Rect r;
	public int[] Offsets;
	private int[] BGLocation;
	
	// Use this for initialization
	public virtual void Start ()
	{
		// The label's rectangle is read only once, so later changes to its text do not resize the
		// background.
		r = textObject.guiText.GetScreenRect();
		thisTransform = transform;
		if (useMainCamera) cam = Camera.main; else cam = cameraToUse;
		camTransform = cam.transform;
		this.guiTexture.enabled = false;
	}
	
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (Vector3.Distance(MainPlayer.transform.position, target.transform.position) <= ActivateDistance)
		{
			// pixelInset is a struct property, so it is copied, changed and written back. A 40x20
			// label gives a 50x30 inset.
			Rect inset = this.guiTexture.pixelInset;
			inset.width = r.width + 10;
			this.guiTexture.pixelInset = inset;
			inset = this.guiTexture.pixelInset;
			inset.height = r.height + 10;
			this.guiTexture.pixelInset = inset;
			this.guiTexture.enabled = true;
		}
		else this.guiTexture.enabled = false;
		thisTransform.position = cam.WorldToViewportPoint(target.position + offset);
	}
}
