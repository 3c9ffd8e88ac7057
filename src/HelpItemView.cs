/*
 * Fills four skill labels under the child "Grid Help Skills" from inspector values, each showing a
 * localized prefix plus its value or hidden when zero, then repositions the table a frame-end
 * later so hidden rows close up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpItemView : MonoBehaviour {

	[Range(0,20)]
	public float speed;
	[Range(0,5)]
	public float fireRate;
	[Range(0,30)]
	public float damage;
	[Range(-1,7)]
	public int energy;

	List<UILabel> valuesLB;
	UITable table;

	IEnumerator Start () 
	{
		table = transform.Find("Grid Help Skills").GetComponent<UITable>();
		// Labels are used in child order and at least four are needed: speed, fire rate, damage,
		// energy.
		valuesLB = new List<UILabel>(table.GetComponentsInChildren<UILabel>());

		if(speed != 0)
		{
			valuesLB[0].text = Localization.Get("skill_speed")+speed;
		}
		else
		{
			valuesLB[0].gameObject.SetActive(false);
		}

		if(fireRate != 0)
		{
			valuesLB[1].text = Localization.Get("skill_fireRate")+fireRate;
		}
		else
		{
			valuesLB[1].gameObject.SetActive(false);
		}

		if(damage != 0)
		{
			valuesLB[2].text = Localization.Get("skill_damage")+damage;
		}
		else
		{
			valuesLB[2].gameObject.SetActive(false);
		}

		// Energy -1 shows the invincible text instead of a number; 0 hides the row.
		if(energy > 0)
		{
			valuesLB[3].text = Localization.Get("skill_energy")+energy;
		}
		else if(energy == -1)
		{
			valuesLB[3].text = Localization.Get("skill_energy_invencible");
		}
		else
		{
			valuesLB[3].gameObject.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		table.Reposition();
	}
}
