using System.Collections.Generic;

namespace Ixberex
{
	/// <summary>
	/// A guide: starts when all its triggers are ready, then runs its steps in order.
	/// </summary>
	public class Guide
	{
		public readonly int guideID;
		public readonly List<ITrigger> triggers = new List<ITrigger>();
		public readonly List<GuideStep> steps = new List<GuideStep>();
		private int m_StepIndex = -1;
		private bool m_Reported;

		public Guide(int id)
		{
			guideID = id;
		}

		public bool isReady => triggers.TrueForAll(t => t.isReady);

		public void StartTrack()
		{
			foreach (var t in triggers)
			{
				t.Start(OnTrigger);
			}
		}

		private void OnTrigger(bool ready, ITrigger trigger)
		{
			m_Reported |= ready;
		}

		/// <summary>
		/// True once after a trigger reported ready while all are ready.
		/// </summary>
		public bool TakeReady()
		{
			bool ready = m_Reported && isReady;
			m_Reported = false;
			return ready;
		}

		public void Start()
		{
			foreach (var t in triggers)
			{
				t.Stop();
			}
			NextStep();
		}

		/// <summary>
		/// Runs each frame while the guide is on; false once its last step is done.
		/// </summary>
		public bool Update()
		{
			GuideStep step = steps[m_StepIndex];
			if (step.isFinished)
			{
				step.Clean(false);
				return NextStep();
			}
			return true;
		}

		private bool NextStep()
		{
			if (++m_StepIndex >= steps.Count)
			{
				return false;
			}
			steps[m_StepIndex].Start();
			return true;
		}
	}

	/// <summary>
	/// A step of a guide: its commands start, then GuideDelayStart carries its step id.
	/// </summary>
	public class GuideStep
	{
		public readonly int stepID;
		public readonly List<AbstractGuideCommand> commands = new List<AbstractGuideCommand>();
		public bool isFinished { get; private set; }

		public GuideStep(int id)
		{
			stepID = id;
		}

		public void Start()
		{
			foreach (var c in commands)
			{
				c.Start(this);
			}
			TSingleton<EventSystem>.S.Send(SydaTia.Game.EventID.GuideDelayStart, stepID);
		}

		// Ends on the next GuideMgr update, outside the click or event that finished it.
		public void Finish()
		{
			isFinished = true;
		}

		public void Clean(bool forceClean)
		{
			foreach (var c in commands)
			{
				c.Finish(forceClean);
			}
		}
	}
}
