using UnityEngine;
using System.Collections;

public class HUDScreen : BaseCanvas
{
	public GameObject background;
	// Inactive template label, copied for each dialog.
	public UILabel dialogLB;

	// Escape pauses the match: the HUD gives way to the pause screen, shown once this frame's keys are read.
	void Update()
	{
		if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
		{
			Hide();
			this.WaitForEndOfFrame(GUIManager.Instance.canvasDict["PauseScreen"].Show);
		}
	}

	// After delay seconds a label with text follows target (plus offset) for time seconds.
	public void SetDialog(string text, Transform target, Vector3 offset, float time, float delay)
	{
		StartCoroutine(ShowDialog(text, target, offset, time, delay));
	}

	IEnumerator ShowDialog(string text, Transform target, Vector3 offset, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		GameObject go = (GameObject)Instantiate(dialogLB.gameObject);
		go.transform.parent = dialogLB.transform.parent;
		go.GetComponent<UILabel>().text = text;
		go.SetActive(true);
		for (float t = 0; t < time && target; t += Time.deltaTime)
		{
			go.transform.position = target.position + offset;
			yield return null;
		}
		Destroy(go);
	}
}
