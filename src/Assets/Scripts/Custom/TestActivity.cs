/*
 * Behaviour that only logs a fixed message when it starts.
 */
using UnityEngine;

public class TestActivity : MonoBehaviour {

	void Start () {
	
		Debug.Log("COUCOU TEST ACTIVITY");
	}
	
	void Update () {
	
	}
}
