/*
 * Setup shows the amount at once and hides the "Ctr" child. After delay seconds it shows the child
 * and counts up a positive score, or writes zero or negative scores directly.
 */
using UnityEngine;

public class ScoreWidget : MonoBehaviour {

	public UILabel amountLB;
	public UILabel scoreLB;
	GameObject ctr;
	public float delay;
	ScoreIncreaser scoreIncreaser;

	public void Setup (int amount, int score) {
		amountLB.text = amount.ToString();

		ctr = transform.Find("Ctr").gameObject;
		ctr.SetActive(false);

		scoreIncreaser = scoreLB.GetComponent<ScoreIncreaser>();

		MonoEx.WaitForSecondsAndDo (this, delay, () => {
			ctr.SetActive(true);
			if(score > 0) {
				scoreIncreaser.StartFX(score, 0, true);
			} else {
				scoreLB.text = score.ToString();
			}
		});
	}

}
