/*
 * A component whose OnEnable hook does nothing when enabled.
 */
using UnityEngine;

public class HideFullGame : MonoBehaviour {
	
	void OnEnable(){
	
	}
}
