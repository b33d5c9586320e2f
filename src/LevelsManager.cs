/*
 * Rerolls all stage goals through Data.Init each time this scene starts. It also swaps two lights
 * every targetTimer seconds, showing one at full alpha and hiding the other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsManager : MonoBehaviour {

	private bool left = false;
	public float timer;
	public float targetTimer;
	public Image leftlight;
	public Image rightlight;
	// Use this for initialization
	void Start () {
		Data.Init();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= targetTimer){			
			left = !left;
			timer = 0;

		}

		// Timer is exactly 0 only on the frame the toggle reset it, so the alphas change only
		// then; before the first toggle both lights keep their scene colours.
		if(timer == 0){
			if(left){
				Color c = leftlight.color;
				c.a = 1;
				leftlight.color = c;
				c.a = 0;
				rightlight.color = c;
			} else {
				Color c = leftlight.color;
				c.a = 0;
				leftlight.color = c;
				c.a = 1;
				rightlight.color = c;
			}
		}
		
	}
}
