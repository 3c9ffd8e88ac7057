using UnityEngine;

// Plays its clip through SoundManager when enabled.
public class PlaySound : MonoBehaviour
{
	public AudioClip clip;

	void OnEnable()
	{
		if (clip)
			SoundManager.Instance.PlaySound(clip);
	}
}
