using UnityEngine;

/// <summary>
/// Plays its clip through SoundManager when enabled.
/// </summary>
public class PlaySound : MonoBehaviour
{
	public AudioClip clip;

	void OnEnable()
	{
		if (clip)
			SoundManager.Instance.PlaySound(clip);
	}
}
