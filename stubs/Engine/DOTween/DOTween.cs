// Stand-in for DOTween (DG.Tweening): the DOScale and DOJump shortcuts, SetEase and OnComplete.
// Tweens run over game time (Time.deltaTime) in the Update of a hidden driver object, start from
// the target's value when they are made, call OnComplete when they end, and are dropped without
// it when the target is destroyed.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuad,
	}

	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal Transform target;
		internal float duration;
		internal float elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal Tween(Transform target, float duration)
		{
			this.target = target;
			this.duration = duration;
			TweenDriver.Add(this);
		}

		// Applies the tween at eased progress t (0..1).
		internal abstract void Apply(float t);

		internal float Eased(float t)
		{
			return ease == Ease.Linear ? t : t * (2f - t);
		}

		// Advances by dt; true when the tween is over.
		internal bool Step(float dt)
		{
			if (target == null) return true;
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			Apply(Eased(t));
			if (t < 1f) return false;
			if (onComplete != null) onComplete();
			return true;
		}
	}

	public class Tweener : Tween
	{
		readonly Vector3 from, to;

		internal Tweener(Transform target, Vector3 to, float duration) : base(target, duration)
		{
			from = target.localScale;
			this.to = to;
		}

		internal override void Apply(float t) { target.localScale = from + (to - from) * t; }
	}

	public sealed class Sequence : Tween
	{
		readonly Vector3 from, to;
		readonly float jumpPower;
		readonly int numJumps;
		readonly bool snapping;

		internal Sequence(Transform target, Vector3 to, float jumpPower, int numJumps, float duration, bool snapping)
			: base(target, duration)
		{
			from = target.position;
			this.to = to;
			this.jumpPower = jumpPower;
			this.numJumps = numJumps < 1 ? 1 : numJumps;
			this.snapping = snapping;
		}

		// Straight from start to end, plus numJumps arcs of height jumpPower on y.
		internal override void Apply(float t)
		{
			Vector3 p = from + (to - from) * t;
			float hop = t * numJumps;
			hop -= Mathf.Floor(hop);
			if (t < 1f) p.y += jumpPower * 4f * hop * (1f - hop);
			if (snapping) p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
			target.position = p;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, Vector3.one * endValue, duration);
		}

		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			return new Sequence(target, endValue, jumpPower, numJumps, duration, snapping);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	// The hidden object whose Update runs the tweens.
	internal class TweenDriver : MonoBehaviour
	{
		static TweenDriver instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<TweenDriver>();
			}
			instance.tweens.Add(tween);
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween tween in tweens.ToArray())
				if (tween.Step(dt)) tweens.Remove(tween);
		}
	}
}
