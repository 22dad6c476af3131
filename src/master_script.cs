/*
 * Handles global keys each frame. Left Control with F1 to F3 or F5 to F9 loads scenes 0 to 7 by
 * build index. P saves a screenshot named from the current date and time, and Escape quits. Start
 * hides the cursor and creates a screenshots folder.
 */
using UnityEngine;
using System;
using System.IO;

public class master_script : MonoBehaviour
{
	void Start()
	{
		Screen.showCursor = false;
		System.IO.Directory.CreateDirectory("screenshots");
	}
	
	void Update()
	{
		if(Input.GetKey(KeyCode.LeftControl))
		{
			if (Input.GetKeyDown(KeyCode.F1))
			{
				Application.LoadLevel(0);
			}
			if (Input.GetKeyDown(KeyCode.F2))
			{
				Application.LoadLevel(1);
			}
			if (Input.GetKeyDown(KeyCode.F3))
			{
				Application.LoadLevel(2);
			}
			if (Input.GetKeyDown(KeyCode.F5))
			{
				Application.LoadLevel(3);
			}
			if (Input.GetKeyDown(KeyCode.F6))
			{
				Application.LoadLevel(4);
			}
			if (Input.GetKeyDown(KeyCode.F7))
			{
				Application.LoadLevel(5);
			}
			if (Input.GetKeyDown(KeyCode.F8))
			{
				Application.LoadLevel(6);
			}
			if (Input.GetKeyDown(KeyCode.F9))
			{
				Application.LoadLevel(7);
			}
		}
		
		//take screenshot
		if(Input.GetKeyDown(KeyCode.P))
		{
			Debug.Log ("taking screenshot " + System.DateTime.Now.ToString());
			// Slashes and colons in the date and time are replaced so the name stays a single file
			// name rather than a path.
			Application.CaptureScreenshot("../screenshots/"+DateTime.Now.ToShortDateString().Replace('/','-')+"_"+DateTime.Now.ToShortTimeString().Replace(':','-')+".png");
		}
		//quit game
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		
	}
}
