// Stand-in for the DaikonForge Tween library: MoveFrom tweens driven by the engine's frames.
using UnityEngine;

namespace DaikonForge.Tween
{
	public delegate float TweenEasingCallback(float t);

	public static class TweenEasingFunctions
	{
		public static float EaseInCirc(float t) { return 1f - Mathf.Sqrt(1f - t * t); }
	}

	// Moves a transform from `from` to where it stood at Play, after the delay, over the duration.
	public class Tween
	{
		Transform target;
		Vector3 from, to;
		bool local;
		float duration, delay, elapsed;
		TweenEasingCallback easing = t => t;

		public static Tween MoveFrom(Transform transform, Vector3 from, bool useLocalPosition)
		{
			return new Tween { target = transform, from = from, local = useLocalPosition };
		}

		public Tween SetDuration(float seconds) { duration = seconds; return this; }
		public Tween SetDelay(float seconds) { delay = seconds; return this; }
		public Tween SetEasing(TweenEasingCallback function) { easing = function; return this; }

		public Tween Play()
		{
			to = local ? target.localPosition : target.position;
			elapsed = 0f;
			Set(from);
			Engine.Frame += Step;
			return this;
		}

		void Set(Vector3 p)
		{
			if (local) target.localPosition = p;
			else target.position = p;
		}

		void Step()
		{
			if (!target) { Engine.Frame -= Step; return; }
			elapsed += Time.deltaTime;
			if (elapsed < delay) return;
			float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
			Set(from + (to - from) * easing(t));
			if (t >= 1f) Engine.Frame -= Step;
		}
	}
}
