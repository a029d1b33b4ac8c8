/*
 * Guide trigger that listens for tool-count updates and, on each one, tells its listener whether
 * some tool count is empty. Stop clears the flag set by the handler, so after a restart readiness
 * waits for a new update.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
	public class ToosCountIsNullTrigger : ITrigger
	{
		Action<bool, ITrigger> m_Listener;
		bool m_CanStart = false;

		public bool isReady
		{
			get
			{
				if (TSingleton<GameDataMgr>.S.GetToolsData().IsHaveToolCountIsNull() && m_CanStart)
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
			TSingleton<EventSystem>.S.Register(EventID.OnToolsCountUpdate, OnEventHandle);
		}


		void OnEventHandle(int key, params object[] param)
		{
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
			TSingleton<EventSystem>.S.UnRegister(EventID.OnToolsCountUpdate, OnEventHandle);
		}
	}
}
