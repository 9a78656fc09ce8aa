// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's simulated clock.
// Eases are taken as linear; SetDelay, SetLoops (Yoyo/Restart, -1 = endless), From and
// OnComplete are honoured simply.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public enum Ease { Linear, InOutQuad, InOutQuart, OutQuad, InQuad, OutBack }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals }

	public class Tween
	{
		internal float delay, duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Action<float> apply;
		internal Action begin;
		internal TweenCallback onComplete;
		internal bool started;
		internal Action from;

		internal Tween() { DOTween.Add(this); }

		/// <summary>Moves the tween on by dt seconds; true when it has ended.</summary>
		internal bool Advance(float dt)
		{
			if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; delay = 0; }
			if (!started) { started = true; begin?.Invoke(); }
			elapsed += dt;
			float total = loops < 0 ? float.MaxValue : duration * loops;
			if (duration <= 0 || elapsed >= total) {
				apply(loops > 0 && loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
				onComplete?.Invoke();
				return true;
			}
			int loop = (int)(elapsed / duration);
			float t = elapsed / duration - loop;
			// Incremental loops play like Restart here, unlike DOTween, where each loop goes on
			// from the previous loop's end value.
			apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
			return false;
		}

		internal bool Finite { get { return loops >= 0; } }
	}

	public class Tweener : Tween { }

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }

	public delegate void TweenCallback();

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		/// <summary>Jumps to the given value now and tweens back to where the target was.</summary>
		public static T From<T>(this T t) where T : Tweener { t.begin?.Invoke(); t.begin = null; t.from?.Invoke(); return t; }
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static void Add(Tween t)
		{
			if (!hooked) {
				hooked = true;
				Engine.updaters.Add(Update);
			}
			tweens.Add(t);
		}

		static bool Update()
		{
			foreach (Tween t in tweens.ToList())
				if (t.Advance(Engine.FrameTime)) tweens.Remove(t);
			return tweens.Any(t => t.Finite);
		}

		internal static TweenerCore<T, T, object> Make<T>(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			TweenerCore<T, T, object> tween = new TweenerCore<T, T, object>();
			T start = default(T);
			tween.duration = duration;
			tween.begin = () => start = getter();
			tween.apply = p => setter(lerp(start, end, p));
			tween.from = () => { T current = start; start = end; end = current; setter(start); };
			return tween;
		}

		public static TweenerCore<int, int, object> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Make(() => getter(), v => setter(v), endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p));
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(Vector3.one * endValue, duration);
		}
		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return DOTween.Make(() => target.localScale.x, v => target.localScale = new Vector3(v, target.localScale.y, target.localScale.z), endValue, duration, (a, b, p) => a + (b - a) * p);
		}
		/// <summary>
		/// snapping is ignored here; DOTween with snapping rounds the position to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Make(() => target.position, v => target.position = v, endValue, duration, Lerp);
		}
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			// snapping is ignored here too, unlike DOTween.
			return DOTween.Make(() => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, (a, b, p) => a + (b - a) * p);
		}

		/// <summary>Types the new text letter by letter over the duration.</summary>
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
		{
			// Rich text and scramble arguments are ignored here, while DOTween honours both; the
			// text is always typed from empty.
			return DOTween.Make(() => string.Empty, v => target.text = v, endValue ?? string.Empty, duration,
				(a, b, p) => b.Substring(0, (int)Math.Round(b.Length * p)));
		}
	}
}
