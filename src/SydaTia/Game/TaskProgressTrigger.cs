/*
 * Guide trigger that, on each fruit-change event after Start, tells its listener whether guide 4
 * is finished. Readiness needs both that and at least one event since Start, and Stop resets it.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
	public class TaskProgressTrigger : ITrigger
	{
		Action<bool, ITrigger> m_Listener;
		bool m_CanStart = false;
		public bool isReady
		{
			get
			{
				if (TMonoSingleton<GuideMgr>.S.IsGuideFinish(4)&&m_CanStart)
				{
					return true;
				}
				return false;
			}
		}

		public void SetParam(params object[] param) { }

		public void Start(Action<bool, ITrigger> l)
		{
			m_Listener = l;
			TSingleton<EventSystem>.S.Register(EventID.OnFruitChange, OnEventListener);
		}

		void OnEventListener(int key, params object[] param)
		{
			// Set before the check, so the very first event can already report ready.
			m_CanStart = true;

			if (isReady)
			{
				m_Listener(true, this);
			}
			else
			{
				m_Listener(false, this);
			}
		}

		public void Stop()
		{
			m_CanStart = false;
			m_Listener = null;
			TSingleton<EventSystem>.S.UnRegister(EventID.OnFruitChange, OnEventListener);
		}
	}
}
