using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// An ad reward that lasts: each ad adds m_PerAddTime seconds; the effect starts when time is
	/// added to an idle handler and ends when the time runs out (ticked once a second).
	/// </summary>
	public class PersistentlyAdEffectHandler
	{
		protected AdType m_AdType;
		protected int m_PerAddTime;
		private int m_LeftTime;
		private int m_TimerId = -1;

		public PersistentlyAdEffectHandler(AdType adType)
		{
			m_AdType = adType;
		}

		public int GetLeftTime()
		{
			return m_LeftTime;
		}

		public void Handle(object param)
		{
			m_LeftTime += m_PerAddTime;
			if (m_TimerId < 0)
			{
				m_TimerId = TMonoSingleton<Timer>.S.Post2Really(OnTick, 1, -1);
				StartAdEffect();
				TSingleton<EventSystem>.S.Send(EventID.OnDoubleGetEffectBegin, m_AdType);
			}
		}

		private void OnTick(int count)
		{
			m_LeftTime--;
			if (m_LeftTime <= 0)
			{
				m_LeftTime = 0;
				TMonoSingleton<Timer>.S.Cancel(m_TimerId);
				m_TimerId = -1;
				EndAdEffect();
				TSingleton<EventSystem>.S.Send(EventID.OnDoubleGetEffectEnd, m_AdType);
			}
		}

		protected virtual void StartAdEffect()
		{
		}

		protected virtual void EndAdEffect()
		{
		}
	}

	/// <summary>
	/// Hands each ad reward to the handler of its type.
	/// </summary>
	public class AdEffectHandleMgr : TSingleton<AdEffectHandleMgr>
	{
		public DoubleGetFruit m_DoubleGetFruit;

		public void Init()
		{
			m_DoubleGetFruit = new DoubleGetFruit(AdType.DoubleGetFruit);
		}

		public void Handle(AdType adType, object param)
		{
			if (adType == AdType.DoubleGetFruit)
			{
				m_DoubleGetFruit.Handle(param);
			}
			else
			{
				Log.w("No ad effect handler for " + adType);
			}
		}
	}
}
