using UnityEngine;

public class SceneTransition : MonoBehaviour {
	public string sceneToLoad;
	
	public void Transition()
	{
		Application.LoadLevel(sceneToLoad);
	}
}
