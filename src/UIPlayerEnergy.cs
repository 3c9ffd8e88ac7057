/*
 * One energy bar segment, with separate renderers for the energy and shield layers.
 */
using UnityEngine;

public class UIPlayerEnergy : MonoBehaviour {
	public SpriteRenderer redBar, shieldBar;

	public void ToggleEnergy(bool enable){
		redBar.enabled = enable;
	}

	public void ToggleShield(bool enable){
		shieldBar.enabled = enable;
	}
}
