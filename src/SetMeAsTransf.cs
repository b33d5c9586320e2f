/*
 * Shows one collection slot: when the transformation at Index is known, or Index is 0, the
 * villager takes that sex and form; otherwise the slot object hides itself.
 */
using UnityEngine;

public class SetMeAsTransf : MonoBehaviour {
	public int Index;
	// Use this for initialization
	void Start () {
		// Init randomises every goal and recipe, so it runs only when nothing has set up the
		// shared data yet.
		if(!Data.initiated){
			Data.Init();
		}
		if(Data.AllTransformations[Index].known || Index == 0){
			GetComponent<Villager>().setSex(Data.AllTransformations[Index].male);
			GetComponent<Villager>().transformInto(Data.AllTransformations[Index].transformation,true);
		} else {
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
