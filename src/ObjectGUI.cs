/*
 * Shows a GUIText label over a target only while the player is within ActivateDistance of it. Each
 * frame it also moves the label to the target's viewport position plus a world-space offset.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class ObjectGUI : MonoBehaviour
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
	
	// Use this for initialization
	public virtual void Start ()
	{
		thisTransform = transform;
		if (useMainCamera) cam = Camera.main; else cam = cameraToUse;
		camTransform = cam.transform;
		// The label starts hidden until Update finds the player in range.
		this.guiText.enabled = false;
	}
	
	public float ActivateDistance = 5.0f;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (Vector3.Distance(MainPlayer.transform.position, target.transform.position) <= ActivateDistance)
			this.guiText.enabled = true;
		else this.guiText.enabled = false;
		// WorldToViewportPoint gives 0 to 1 screen coordinates, the space GUIText positions use.
		thisTransform.position = cam.WorldToViewportPoint(target.position + offset);
	}
}
