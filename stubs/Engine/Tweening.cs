// Stand-in for the DOTween package (DG.Tweening): tweens advanced by the player loop's time, with ease, loops, OnUpdate/OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public abstract class Tween
	{
		internal object m_Target;
		internal float m_Duration, m_Delay, m_Elapsed;
		internal int m_Loops = 1;
		internal LoopType m_LoopType;
		internal Ease m_Ease = Ease.OutQuad;
		internal bool m_Unscaled, m_Started, m_Killed;
		internal TweenCallback m_OnUpdate, m_OnComplete, m_OnKill;
		internal int m_Frame = Time.frameCount;

		internal abstract void Begin();
		internal abstract void Apply(float t);

		public void Kill(bool complete = false)
		{
			if (m_Killed) return;
			if (complete)
			{
				if (!m_Started) { m_Started = true; Begin(); }
				Apply(m_LoopType == LoopType.Yoyo && m_Loops % 2 == 0 ? 0f : 1f);
				m_OnComplete?.Invoke();
			}
			m_Killed = true;
			m_OnKill?.Invoke();
		}

		internal void Tick(float dt, float unscaledDt)
		{
			if (m_Killed || m_Frame == Time.frameCount) return;
			if (m_Target is UnityEngine.Object o && !o) { Kill(); return; }
			float d = m_Unscaled ? unscaledDt : dt;
			if (m_Delay > 0) { m_Delay -= d; if (m_Delay > 0) return; d = -m_Delay; m_Delay = 0; }
			if (!m_Started) { m_Started = true; Begin(); }
			m_Elapsed += d;
			bool done = m_Loops >= 0 && m_Elapsed >= m_Duration * m_Loops;
			int loop;
			float t;
			if (done) { loop = Math.Max(m_Loops - 1, 0); t = 1f; }
			else { loop = (int)(m_Elapsed / m_Duration); t = m_Elapsed / m_Duration - loop; }
			if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			Apply(Evaluate(m_Ease, t));
			m_OnUpdate?.Invoke();
			if (done)
			{
				m_OnComplete?.Invoke();
				Kill();
			}
		}

		static float Evaluate(Ease e, float t)
		{
			const float c1 = 1.70158f, c3 = c1 + 1f;
			double pi = Math.PI;
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * pi / 2);
				case Ease.OutSine: return (float)Math.Sin(t * pi / 2);
				case Ease.InOutSine: return -((float)Math.Cos(pi * t) - 1f) / 2f;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2 * t + 2, 2) / 2f;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (float)Math.Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2 * t + 2, 3) / 2f;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: return 1f + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	// A tween whose start values are taken when it starts (after its delay); apply gets the eased 0..1 progress.
	public class Tweener : Tween
	{
		readonly Func<Action<float>> m_Begin;
		Action<float> m_Apply;
		internal Tweener(object target, float duration, Func<Action<float>> begin)
		{
			m_Target = target;
			m_Duration = duration;
			m_Begin = begin;
			DOTween.s_Tweens.Add(this);
		}
		internal override void Begin() => m_Apply = m_Begin();
		internal override void Apply(float t) => m_Apply(t);
	}

	public static class DOTween
	{
		internal static List<Tween> s_Tweens = new List<Tween>();

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }
		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
			=> new Tweener(null, duration, () => { float s = getter(); return t => setter(Mathf.LerpUnclamped(s, endValue, t)); });
		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in s_Tweens.ToArray())
				if (!t.m_Killed && Equals(t.m_Target, target)) { t.Kill(complete); n++; }
			return n;
		}
		public static void KillAll()
		{
			foreach (Tween t in s_Tweens.ToArray()) t.m_Killed = true;
			s_Tweens.Clear();
		}
		internal static void Tick(float dt, float unscaledDt)
		{
			foreach (Tween t in s_Tweens.ToArray()) t.Tick(dt, unscaledDt);
			s_Tweens.RemoveAll(t => t.m_Killed);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.m_Loops = loops;
			t.m_LoopType = loopType;
			return t;
		}
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_Target = target; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.m_OnUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.m_OnKill = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform tr, float endValue, float duration, bool snapping = false)
			=> new Tweener(tr, duration, () =>
			{
				float s = tr.localPosition.x;
				return t => { Vector3 p = tr.localPosition; p.x = Mathf.LerpUnclamped(s, endValue, t); tr.localPosition = p; };
			});
		public static Tweener DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
			=> new Tweener(tr, duration, () => { Vector3 s = tr.localPosition; return t => tr.localPosition = Vector3.LerpUnclamped(s, endValue, t); });
		public static Tweener DOScale(this Transform tr, float endValue, float duration) => tr.DOScale(Vector3.one * endValue, duration);
		public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
			=> new Tweener(tr, duration, () => { Vector3 s = tr.localScale; return t => tr.localScale = Vector3.LerpUnclamped(s, endValue, t); });
		// FastBeyond360 turns through the raw angle difference; Fast takes the shortest way.
		public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> new Tweener(tr, duration, () =>
			{
				Vector3 s = tr.eulerAngles, e = endValue;
				if (mode == RotateMode.Fast) e = s + new Vector3(Short(e.x - s.x), Short(e.y - s.y), Short(e.z - s.z));
				return t => tr.eulerAngles = Vector3.LerpUnclamped(s, e, t);
			});
		static float Short(float d) => Mathf.Repeat(d + 180f, 360f) - 180f;
		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
	}
}
