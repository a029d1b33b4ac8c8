/*
 * Guide trigger that, on each tree-sick event after Start, reports to its listener whether TreeMgr
 * holds at least one sick tree. Stop clears the event flag and the listener and unregisters the
 * handler.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
	public class TreeSickTrigger : ITrigger
	{
		Action<bool, ITrigger> m_Listener;
		bool m_CanStart = false;
		public bool isReady
		{
			get
			{
				if (TSingleton<TreeMgr>.S.GetSickTreeList().Count > 0 && m_CanStart)
				{
					return true;
				}
				return false;
			}
		}

		public void SetParam(params object[] l) { }

		public void Start(Action<bool, ITrigger> l)
		{
			m_Listener = l;
			TSingleton<EventSystem>.S.Register(EventID.OnTreeSick, OnEventListener);
		}

		void OnEventListener(int key, params object[] param)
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
			TSingleton<EventSystem>.S.UnRegister(EventID.OnTreeSick, OnEventListener);
		}
	}
}
