/*
 * Loads the scene named in nextScene whenever LoadScene is invoked, such as from a UI Button
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GenericButton : MonoBehaviour {

	public string nextScene;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadScene(){
		SceneManager.LoadScene(nextScene);
	}

}
