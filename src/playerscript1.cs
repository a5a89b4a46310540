/*
 * Declares a MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;

public class PlayerScript1 : MonoBehaviour {
	
	void Start () {
		
	}

	void Update () {
		
	}


}
