/*
 * Drives the in-game HUD attached to one tank. It caches its child containers and energy segments
 * in Awake. Init and UptateEnergy call Awake again if the segments are missing, which covers calls
 * made before Awake has run. Toggle resets the HUD to its playing state and picks the flag or base
 * row from the game mode. The flag and base methods always work on three slots, so each row needs
 * at least three sprite renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// the playing object.
public class PlayerStatus : MonoBehaviour {
	// components
	public TextMesh playerName;
	public TextMesh rank, life;
	public SpriteRenderer powerup;

	public UIPlayerEnergy[] energyBar;
	public GameObject playingCtr, diedCtr, flagCtr, baseCtr, npcCtr;

	public List<SpriteRenderer> flags, bases;

	private void Awake(){
		energyBar = GetComponentsInChildren<UIPlayerEnergy>();
		playingCtr = transform.Find("1 Playing Ctr").gameObject;
		diedCtr = transform.Find("4 Died Ctr").gameObject;
		flagCtr = transform.Find("3 Game Mode Ctr/Flags").gameObject;
		baseCtr = transform.Find("3 Game Mode Ctr/Bases").gameObject;
		npcCtr = transform.Find("5 NPC Ctr").gameObject;

		// The child lists are in hierarchy order; only flags is re-sorted by name, in Start.
		flags = new List<SpriteRenderer>(flagCtr.GetComponentsInChildren<SpriteRenderer>());
		bases = new List<SpriteRenderer>(baseCtr.GetComponentsInChildren<SpriteRenderer>());
	}

	IEnumerator Start () {
		// The sort waits one frame; the bases list is never sorted.
		yield return new WaitForEndOfFrame();
		flags.Sort(delegate(SpriteRenderer sp, SpriteRenderer sp1){
			return sp.name.CompareTo(sp1.name);
		});
	}

	public void Init(){
		if(energyBar == null || energyBar.Length == 0)
			Awake();

		Toggle(false);
	}

	public void Toggle(bool b){
		powerup.gameObject.SetActive(b);
		playerName.gameObject.SetActive(b);
		// The rank is toggled through its parent, so any siblings of the rank text are shown or
		// hidden with it.
		rank.transform.parent.gameObject.SetActive(b);
		life.gameObject.SetActive(b);

		for(int i = 0; i < energyBar.Length; i++){
			energyBar[i].gameObject.SetActive(b);
		}

		// Whatever b is, the HUD returns to the playing state with the died and NPC views hidden
		// and both counters cleared.
		playingCtr.SetActive(true);
		diedCtr.SetActive(false);
		npcCtr.SetActive(false);
		baseCtr.SetActive(GameController.Instance.gameMode == GameMode.ProtectYourBase);
		flagCtr.SetActive(GameController.Instance.gameMode == GameMode.CaptureFlag);

		UpdateFlags(0);
		UpdateBases(0);
	}

	public void ToggleNPCMode(){
		npcCtr.SetActive(true);
	}

	public void UptateName (string name){
		// Names longer than 9 characters are cut to their first 9.
		if(name.Length > 9){
			playerName.text = name.Substring(0, 9);
		}else{
			playerName.text = name;
		}
	}

	public void UptateRank(int p_rank){
		rank.text = p_rank.ToString();
	}

	public void UptateLife(int p_life){
		life.text =  p_life.ToString();
	}

	public void UptateEnergy(int p_energy){
		if(energyBar == null || energyBar.Length == 0)
			Awake();

		for(int i = 0; i < energyBar.Length; i++){
			// Turns on the segments whose index is below the value; with 5 segments and 3 energy,
			// segments 0 to 2 are on.
			energyBar[i].ToggleEnergy(i < p_energy);
		}
	}

	public void UptateShield(float p_energy){

		for(int i = 0; i < energyBar.Length; i++){
			// The comparison is a float one, so 2.5 lights segments 0, 1 and 2.
			energyBar[i].ToggleShield(i < p_energy);
		}
	}

	public void UptatePowerup(PWType p_type){

		// Other power-up types leave the sprite and its visibility as they are.
		switch(p_type){

			case PWType.Mine:
				powerup.sprite = AssetsManager.GetSprite("mine");
				powerup.enabled = true;
				break;

			case PWType.Turret:
				powerup.sprite = AssetsManager.GetSprite("item Turret");
				powerup.enabled = true;
				break;

			case PWType.None:
				powerup.enabled = false;
				break;
		}

	}

	public void UptateTooltip(bool hasBoost){
	}

	public void OnDied(){
		playingCtr.SetActive(false);
		diedCtr.SetActive(true);
	}

	public void UpdateFlags(int amount){
		// Fixed at three slots; 0 hides all three and any value of 3 or more shows all three.
		for(int i = 0; i < 3; i++){
			flags[i].enabled = i < amount;
		}
	}

	public void UpdateBases(int amount){
		for(int i = 0; i < 3; i++){
			bases[i].enabled = i < amount;
		}
	}

	public void AddBase(HQStructure structure){
		// Fills the first empty slot with the structure's color; when all three are taken, the
		// call does nothing.
		for(int i = 0; i < 3; i++){
			if(bases[i].enabled)
				continue;

			bases[i].color = structure.color;
			bases[i].enabled = true;
			break;
		}
	}

	/// <summary>
	/// Counts the enabled base slots, from 0 to 3.
	/// </summary>
	public int GetBase(){
		int b = 0;
		for(int i = 0; i < 3; i++){
			if(bases[i].enabled){
				b++;
			}
		}
		return b;
	}
}
