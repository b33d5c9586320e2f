/*
 * An empty MonoBehaviour; attaching it adds no runtime behaviour.
 */
using UnityEngine;

public class TimeToDie : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
