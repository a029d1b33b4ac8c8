using System;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// Starts a guide: reports to the listener on each of its events whether it is ready.
	/// </summary>
	public interface ITrigger
	{
		bool isReady { get; }
		void SetParam(object[] param);
		void Start(Action<bool, ITrigger> l);
		void Stop();
	}

	/// <summary>
	/// Finds the UI node a guide step points at.
	/// </summary>
	public interface IUINodeFinder
	{
		Transform FindNode(bool search);
	}

	/// <summary>
	/// One command of a guide step; the step ends when a command calls FinishStep.
	/// </summary>
	public abstract class AbstractGuideCommand
	{
		public GuideStep guideStep { get; private set; }

		public virtual void SetParam(object[] param)
		{
		}

		internal void Start(GuideStep step)
		{
			guideStep = step;
			OnStart();
		}

		internal void Finish(bool forceClean)
		{
			OnFinish(forceClean);
		}

		protected abstract void OnStart();

		protected abstract void OnFinish(bool forceClean);

		protected void FinishStep()
		{
			guideStep.Finish();
		}
	}
}
