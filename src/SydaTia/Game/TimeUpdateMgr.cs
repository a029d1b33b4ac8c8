/*
 * Sends OnTimeRefresh each second from a repeating timer. m_TimerId is -1 before Start, 0 while
 * paused and the timer id while running, and each method acts only in its matching state.
 */
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// Sends EventID.OnTimeRefresh every second while running.
	/// </summary>
	public class TimeUpdateMgr : TSingleton<TimeUpdateMgr>
	{
		private int m_TimerId = -1;

		public void Start()
		{
			if (m_TimerId < 0)
			{
				m_TimerId = TMonoSingleton<Timer>.S.Post2Really(OnTick, 1, -1);
			}
		}

		public void Pause()
		{
			if (m_TimerId > 0)
			{
				TMonoSingleton<Timer>.S.Cancel(m_TimerId);
				m_TimerId = 0;
			}
		}

		public void Resume()
		{
			if (m_TimerId == 0)
			{
				m_TimerId = -1;
				Start();
			}
		}

		private void OnTick(int count)
		{
			TSingleton<EventSystem>.S.Send(EventID.OnTimeRefresh);
		}
	}
}
