// Stand-in for the DOTween package (DG.Tweening): tweens advanced by the player loop's time, with ease, loops, OnUpdate/OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { OutQuad, InOutCubic }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	// Start values are taken on the first tick; apply gets the eased 0..1 progress.
	public class Tween
	{
		internal object m_Target;
		internal float m_Duration, m_Elapsed;
		internal int m_Loops = 1;
		internal LoopType m_LoopType;
		internal Ease m_Ease = Ease.OutQuad;
		internal bool m_Killed;
		internal TweenCallback m_OnUpdate, m_OnComplete;
		internal int m_Frame = Time.frameCount;
		readonly Func<Action<float>> m_Begin;
		Action<float> m_Apply;

		internal Tween(object target, float duration, Func<Action<float>> begin)
		{
			m_Target = target;
			m_Duration = duration;
			m_Begin = begin;
			DOTween.s_Tweens.Add(this);
		}

		internal void Tick(float dt)
		{
			if (m_Killed || m_Frame == Time.frameCount) return;
			if (m_Target is UnityEngine.Object o && !o) { m_Killed = true; return; }
			if (m_Apply == null) m_Apply = m_Begin();
			m_Elapsed += dt;
			bool done = m_Loops >= 0 && m_Elapsed >= m_Duration * m_Loops;
			int loop;
			float t;
			if (done) { loop = Math.Max(m_Loops - 1, 0); t = 1f; }
			else { loop = (int)(m_Elapsed / m_Duration); t = m_Elapsed / m_Duration - loop; }
			if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			m_Apply(m_Ease == Ease.InOutCubic ? (t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2 * t + 2, 3) / 2f) : 1f - (1f - t) * (1f - t));
			m_OnUpdate?.Invoke();
			if (done)
			{
				m_OnComplete?.Invoke();
				m_Killed = true;
			}
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
	}

	public static class DOTween
	{
		internal static List<Tween> s_Tweens = new List<Tween>();

		/// <summary>
		/// An empty body, so every option is ignored; DOTween's Init applies the recycling, safe
		/// mode and log settings.
		/// </summary>
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }
		public static void KillAll()
		{
			foreach (Tween t in s_Tweens.ToArray()) t.m_Killed = true;
			s_Tweens.Clear();
		}
		internal static void Tick(float dt)
		{
			foreach (Tween t in s_Tweens.ToArray()) t.Tick(dt);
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
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.m_OnUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored; in DOTween, true rounds the moved value to whole numbers.
		/// </summary>
		public static Tweener DOLocalMoveX(this Transform tr, float endValue, float duration, bool snapping = false)
			=> new Tweener(tr, duration, () =>
			{
				float s = tr.localPosition.x;
				return t => { Vector3 p = tr.localPosition; p.x = Mathf.LerpUnclamped(s, endValue, t); tr.localPosition = p; };
			});
		// Turns through the raw angle difference (FastBeyond360, the mode the game asks for).
		public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> new Tweener(tr, duration, () => { Vector3 s = tr.eulerAngles; return t => tr.eulerAngles = Vector3.LerpUnclamped(s, endValue, t); });
	}
}
