/*
 * SetupFX stores both values; StartFX then runs Count, which may play the clip once and writes a
 * truncated lerp each frame.
 */
using UnityEngine;
using System.Collections;

// Counts the label on this object up from a start value to a target over duration seconds.
public class ScoreIncreaser : MonoBehaviour
{
	public float duration = 1;
	public AudioClip clip;
	UILabel label;
	int target;
	int start;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void SetupFX(int p_target, int p_start)
	{
		target = p_target;
		start = p_start;
	}

	public void StartFX(bool playSound)
	{
		StartCoroutine(Count(playSound));
	}

	public void StartFX(int p_target, int p_start = 0, bool playSound = false)
	{
		SetupFX(p_target, p_start);
		StartFX(playSound);
	}

	IEnumerator Count(bool playSound)
	{
		if (playSound && clip)
			SoundManager.Instance.PlaySound(clip);
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			// Halfway through duration, start 0 and target 100 show 50.
			label.text = ((int)Mathf.Lerp(start, target, t / duration)).ToString();
			yield return null;
		}
		// Truncation can leave the last frame short of target, so target is written exactly here.
		label.text = target.ToString();
	}
}
