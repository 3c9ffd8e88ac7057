// Stand-in for NGUI: tweens (UITweener, TweenPosition, TweenRotation), played while enabled, in unscaled time.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	int direction = 1;
	float tweenFactor;
	float wait;

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		wait = delay;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		tweenFactor = direction < 0 ? 1 : 0;
		OnUpdate(tweenFactor);
	}

	void Update()
	{
		if (wait > 0)
		{
			wait -= Time.unscaledDeltaTime;
			return;
		}
		// Unlike NGUI, the factor moves linearly, with no animation curve, loop or ping-pong style
		// and no onFinished callback, so each play runs once and stops.
		tweenFactor = Math.Clamp(tweenFactor + direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		OnUpdate(tweenFactor);
		if (tweenFactor == (direction > 0 ? 1 : 0))
			enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = from + (to - from) * factor;
	}
}
