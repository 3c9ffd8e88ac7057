/*
 * Defers an action by starting a coroutine on the given MonoBehaviour, so the action never runs if
 * that object is destroyed or deactivated first.
 */
using UnityEngine;
using System;
using System.Collections;

public static class MonoEx
{
	public static void WaitForSecondsAndDo(this MonoBehaviour mono, float seconds, Action action)
	{
		mono.StartCoroutine(WaitAndDo(seconds, action));
	}

	/// <summary>
	/// The argument is captured now, so the action gets the value passed at call time.
	/// </summary>
	public static void WaitForSecondsAndDo<T>(this MonoBehaviour mono, float seconds, Action<T> action, T arg)
	{
		mono.StartCoroutine(WaitAndDo(seconds, () => action(arg)));
	}

	public static void WaitForEndOfFrame(this MonoBehaviour mono, Action action)
	{
		mono.StartCoroutine(EndOfFrameDo(action));
	}

	static IEnumerator WaitAndDo(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	static IEnumerator EndOfFrameDo(Action action)
	{
		yield return new WaitForEndOfFrame();
		action();
	}
}
