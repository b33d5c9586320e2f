/*
 * Keeps its object alive across scene loads, quits on Escape, and lets other code switch the
 * attached audio source on or off.
 */
using UnityEngine;

public class PersistMusic : MonoBehaviour {

	AudioSource audio;

	public bool on = true;


	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this.gameObject);
        audio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

	if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}


	}
	
	public void SetEnabled(bool on)
	{
		// This may run before Start, so the source is fetched here too.
		if(audio==null)
		{
			audio = GetComponent<AudioSource>();
		}

		if(!on)
		{
			audio.enabled=false;
			return;
		}
		else
		{
			audio.enabled=true;
		}
	}
}
