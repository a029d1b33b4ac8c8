using System;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// Offline reward: tool draws for the time away.
	/// </summary>
	public class OfflineRewardMgr : TSingleton<OfflineRewardMgr>
	{
		public Strategy OfflineRewardStrategy { get; } = new Strategy();

		public class Strategy
		{
			/// <summary>
			/// Each full OFFLINE_MIN_TIME seconds away, up to OFFLINE_MAX_TIME minutes, gives
			/// OFFLINE_RATE_MIN..OFFLINE_RATE_MAX draws.
			/// </summary>
			public double GetReward(double seconds)
			{
				double time = Math.Min(seconds, Define.OFFLINE_MAX_TIME * 60);
				int periods = (int)(time / Define.OFFLINE_MIN_TIME);
				int reward = 0;
				for (int i = 0; i < periods; i++)
				{
					reward += RandomHelper.Range(Define.OFFLINE_RATE_MIN, Define.OFFLINE_RATE_MAX + 1);
				}
				return reward;
			}
		}
	}
}
