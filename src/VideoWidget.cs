using UnityEngine;

// The campaign's intro video: its container shows from Show until the video ends or is skipped.
public class VideoWidget : MonoBehaviour
{
	public GameObject ctr;
	public float duration = 3;

	public void Show(float delay)
	{
		ctr.SetActive(true);
		this.WaitForSecondsAndDo(delay + duration, FinishVideo);
	}

	public void HideCtr()
	{
		ctr.SetActive(false);
	}

	public void FinishVideo()
	{
		HideCtr();
	}

	public void OnSkipVideo()
	{
		FinishVideo();
	}
}
