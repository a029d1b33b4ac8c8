/*
 * Guide trigger that reports to its listener on each tree-harvest event after Start. It passes
 * true only when GroundMgr has a first ground tree. Stop clears the harvest flag and the listener.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
	public class HarvestFirstTreeTrigger : ITrigger
	{
		Action<bool, ITrigger> m_Listener;
		bool m_CanStart;

		public bool isReady
		{
			get
			{
				if (TSingleton<GroundMgr>.S.GetFirstGroundTree() != null&& m_CanStart)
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
			TSingleton<EventSystem>.S.Register(EventID.OnTreeHarvest, OnEventHandle);
		}

		void OnEventHandle(int key, params object[] param)
		{
			// Set before the check, so isReady can only be true once at least one harvest event
			// has arrived since Start.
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
			TSingleton<EventSystem>.S.UnRegister(EventID.OnTreeHarvest, OnEventHandle);
		}
	}
}
