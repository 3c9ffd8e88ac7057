// Stand-in for DOTween: tweens advanced each frame by one hidden runner object, with loops, unscaled update and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tweener
	{
		internal float duration, elapsed;
		internal int loops = 1, loopsDone;
		internal bool unscaled, killed, complete;
		internal UnityEngine.Object target;
		internal Action begin;
		internal Action<float> apply;
		internal TweenCallback onComplete;

		public void Kill()
		{
			killed = true;
		}

		// One frame: the start value is taken on the first one.
		internal void Tick()
		{
			if ((object)target != null && target == null)
			{
				killed = true;
				return;
			}
			if (begin != null)
			{
				begin();
				begin = null;
			}
			elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			while (elapsed >= duration)
			{
				if (++loopsDone >= loops)
				{
					apply(1f);
					complete = true;
					if (onComplete != null)
						onComplete();
					return;
				}
				elapsed -= duration;
			}
			apply(elapsed / duration);
		}
	}

	public static class DOTween
	{
		static List<Tweener> tweens = new List<Tweener>();
		static DOTweenComponent runner;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0;
			Tweener t = new Tweener();
			t.begin = () => from = getter();
			t.apply = f => setter(from + (endValue - from) * f);
			return Add(t, duration, null);
		}

		// The runner is made again when the engine has destroyed it (a reset drops the old tweens too).
		internal static Tweener Add(Tweener t, float duration, UnityEngine.Object target)
		{
			if (runner == null)
			{
				tweens.Clear();
				runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			t.duration = duration;
			t.target = target;
			tweens.Add(t);
			return t;
		}

		internal static void Update()
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (!t.killed && !t.complete)
					t.Tick();
				if (t.killed || t.complete)
					tweens.Remove(t);
			}
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update();
		}
	}
}

// In the global namespace: HQStructure calls DOMove, SetAutoKill and OnComplete without importing DG.Tweening.
public static class TweenSettingsExtensions
{
	public static T SetLoops<T>(this T t, int loops) where T : Tweener
	{
		t.loops = loops;
		return t;
	}

	// A completed tween is never run again, so it is always dropped.
	public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tweener
	{
		return t;
	}

	public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tweener
	{
		t.unscaled = isIndependentUpdate;
		return t;
	}

	public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener
	{
		t.onComplete = action;
		return t;
	}
}

public static class ShortcutExtensions
{
	public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
	{
		Vector3 from = Vector3.zero;
		Tweener t = new Tweener();
		t.begin = () => from = target.position;
		t.apply = f => target.position = from + (endValue - from) * f;
		return DOTween.Add(t, duration, target);
	}

	public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
	{
		Color from = Color.white;
		Tweener t = new Tweener();
		t.begin = () => from = target.color;
		t.apply = f => target.color = new Color(from.r + (endValue.r - from.r) * f, from.g + (endValue.g - from.g) * f,
			from.b + (endValue.b - from.b) * f, from.a + (endValue.a - from.a) * f);
		return DOTween.Add(t, duration, target);
	}
}
