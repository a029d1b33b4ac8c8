/*
 * Persistent player record holding coins, level, experience and several per-day counters. Coins
 * and experience are doubles at run time but are stored through the string fields coinNumStr and
 * m_ExperienceStr. So Init must parse them back after loading, and every change rewrites the
 * string. Mutators mark the record dirty for saving, and most raise a game or analytics event. An
 * experience gain can cascade through several level-ups, each paying that level's coin reward and
 * possibly unlocking a seed type.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
	public class PlayerInfoData : DataDirtyHandler, IResetHandler
	{
		#region 实例数据

		public string coinNumStr;
		private double m_CoinNum;
		public int level;
		public string m_ExperienceStr = "0";
		private double m_Experience;
		public int m_TodayGetCoinFromTask;
		public int m_TodayCompleteTaskCount;
		public int m_TodayGetExperience;
		public int m_ClickDoubleGetBtnCount;
		public int m_OpenWareHouseBtnCount;
		public int m_ClickHeadBtnCount;
		public int m_ClickWheelBtnCount;
		#endregion
		
		/// <summary>
		/// Each of the four counter methods increments, reports the new running count to analytics
		/// and marks the record dirty. The counts go back to zero in ResetInfoInSecondDay.
		/// </summary>
		public void AddClickDoubleGetBtnCount()
		{
			m_ClickDoubleGetBtnCount++;
			//数据分析 10-1：【安卓数据分析】看完奖励视频双倍收益表
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("WatchDoubleAd",m_ClickDoubleGetBtnCount.ToString());
			SetDataDirty();
		}

		public void AddOpenWareHouseBtnCount()
		{
			m_OpenWareHouseBtnCount++; 
			//数据分析 10-2：【安卓数据分析】打开仓库按钮表
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("OpenWarehouse",m_OpenWareHouseBtnCount.ToString());
			SetDataDirty();
		}

		public void AddClickHeadBtnCount()
		{
			m_ClickHeadBtnCount++;
			//数据分析 10-3：【安卓数据分析】打开仓用户界面表
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("OpenUserInterface",m_ClickHeadBtnCount.ToString());
			SetDataDirty();
		}

		public void AddClickWheelBtnCount()
		{
			m_ClickWheelBtnCount++;
			//数据分析 10-4：【安卓数据分析】打开奖励转盘按钮表
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("OpenRewardWheel",m_ClickWheelBtnCount.ToString());
			SetDataDirty();
		}
		
		/// <summary>
		/// The button counters and m_TodayGetExperience are not set here; they start at zero on a
		/// new object.
		/// </summary>
		public void SetDefaultValue()
		{
			m_CoinNum = 0;
			coinNumStr = m_CoinNum.ToString();
			level = Define.DEFAULT_LEVEL_VALUE;
			m_Experience = 0;
			m_ExperienceStr = m_Experience.ToString();
			m_TodayGetCoinFromTask = 0;
			m_TodayCompleteTaskCount = 0;
			SetDataDirty();
		}

		/// <summary>
		/// Must run after loading and before coins or experience are read. Double.Parse uses the
		/// current culture and throws on null or non-numeric text.
		/// </summary>
		public void Init()
		{
			m_CoinNum = Double.Parse(coinNumStr);
			m_Experience = Double.Parse(m_ExperienceStr);
		}

		public double GetCoinNum()
		{
			return m_CoinNum;
		}

		public int GetCompleteTaskCoinNum()
		{
			return m_TodayGetCoinFromTask;
		}

		public int GetLevel()
		{
			return level;
		}

		public double GetExperience()
		{
			return m_Experience;
		}

		/// <summary>
		/// Returns the experience needed to leave the current level, as given by the level table.
		/// </summary>
		public double GetCurrentLevelExperience()
		{
			TDPlayerLevel playerLevelData = TDPlayerLevelTable.GetData(level);
			return playerLevelData.upgradeExperience;
		}

		public void AddExperience(double d)
		{
			// The daily cap is checked before adding, so one call can pass it: with a cap of 500
			// and 450 earned, a gain of 100 is applied in full.
			if (m_TodayGetExperience >= Define.Max_Experience_For_EveryDay)
			{
				return;
			}
			m_Experience += d;
			// Fractions are dropped when counting toward the daily total.
			m_TodayGetExperience += (int) d;
			double upgradeExperience = GetCurrentLevelExperience();
			

			// Loops so one large gain can pass several levels. Example: 250 experience with 100
			// needed per level gives two level-ups and leaves 50.
			while (m_Experience >= upgradeExperience)
			{
				// Fetched before level++, so the coin reward is the one for the level being
				// completed.
				TDPlayerLevel levelData = TDPlayerLevelTable.GetData(level);

				//加钱
				AddCoinNum(levelData.rewardValue);
				level++;
				m_Experience -= upgradeExperience;
				//数据分析 11-1：【安卓数据分析】升级时表
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Upgrade", level.ToString());
				TSingleton<CreditServerMgr>.S.MissionSubmit("newcar_"+level);
				
				TSingleton<EventSystem>.S.Send(EventID.OnLevelUp);
				
				//解锁植株
				TDPlayerLevel nextLevelData = TDPlayerLevelTable.GetData(level);
				if (nextLevelData.unlockFruit != 0)
				{
					TSingleton<GameDataMgr>.S.GetSeedData().AddSeedType((TreeType)nextLevelData.unlockFruit);
					TSingleton<EventSystem>.S.Send(EventID.OnUnLockSeed, nextLevelData.unlockFruit);
				}
				
				// Threshold of the new level, used by the next loop test.
				upgradeExperience = GetCurrentLevelExperience();
			}
			m_ExperienceStr = m_Experience.ToString();
			UnityEngine.Debug.Log("等级："+level + "   "+ m_Experience);
			
			TSingleton<EventSystem>.S.Send(EventID.OnExperienceChange);
			SetDataDirty();
		}

		/// <summary>
		/// With isTaskCoin, delta is truncated to int for the day's task total but added in full to
		/// the balance.
		/// </summary>
		public void AddCoinNum(double delta,bool isTaskCoin=false)
		{
			if (isTaskCoin)
			{
				m_TodayGetCoinFromTask += (int)delta;
				m_TodayCompleteTaskCount++;
				
				TSingleton<EventSystem>.S.Send(EventID.OnGetTaskCoinUpdate);
				//数据分析 8-4：【安卓数据分析】当天完成订单奖励表 
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("OrderReward",m_TodayGetCoinFromTask.ToString());
				//数据分析 8-5：【安卓数据分析】今日完成订单数量表
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("OrderTime",m_TodayCompleteTaskCount.ToString());
				
			}
			m_CoinNum+=delta;
			// Negative deltas spend coins. The balance is floored at zero, so overspending takes
			// only what is held.
			if (m_CoinNum < 0)
			{
				m_CoinNum = 0;
			}

			coinNumStr = m_CoinNum.ToString();
			TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
			SetDataDirty();
		}

		/// <summary>
		/// Clears every per-day counter while keeping level, coins and experience.
		/// </summary>
		public void ResetInfoInSecondDay()
		{
			m_TodayGetCoinFromTask = 0;
			m_TodayGetExperience = 0;
			m_TodayCompleteTaskCount = 0;
			m_ClickDoubleGetBtnCount = 0;
			m_OpenWareHouseBtnCount = 0;
			m_ClickHeadBtnCount = 0;
			m_ClickWheelBtnCount = 0;
			SetDataDirty();
		}
		
		/// <summary>
		/// Wipes coins, level and experience but leaves the daily counters. Only OnAddCoinNum is
		/// raised, not an experience event.
		/// </summary>
		public void OnReset()
		{
			m_CoinNum = 0;
			coinNumStr = m_CoinNum.ToString();
			level = Define.DEFAULT_LEVEL_VALUE;
			m_Experience = 0;
			m_ExperienceStr = m_Experience.ToString();
			TSingleton<EventSystem>.S.Send(EventID.OnAddCoinNum);
			SetDataDirty();
		}
	}
}
