/*
 * Keeps the player's credit state: a point total, daily task and achievement records, sign-in and
 * wheel chance counters, and a view of the withdraw table. The per-day parts compare a stored day
 * string with CreditUtils.Today() and reset when it changes. On load, OnDataLoadFinish gives the
 * parent's recorder to each DataDirtyHandler part, so their SetDataDirty calls reach the saved
 * data. Records point back to their owning part and mark it dirty when their points or reward
 * change.
 */
using System.Collections.Generic;
using SydaTia.Game;

namespace Ixberex
{
	/// <summary>
	/// The player's credit data: points, account, daily tasks, achievements, sign-in, wheel chances, withdraw items.
	/// </summary>
	public class CreditLocalData : IDataClass
	{
		public long pt;
		public string wechatId = "";
		public string nickname = "";
		public string headImgurl = "";
		public int adBonusCount;
		public CreditTaskData taskData = new CreditTaskData();
		public CreditAchievementData achievementData = new CreditAchievementData();
		public CreditSignData signData = new CreditSignData();
		public CreditWheelData wheelData = new CreditWheelData();
		public CreditWithdrawData withdrawData = new CreditWithdrawData();

		public string strPt => pt.ToString();

		public long GetPts()
		{
			return pt;
		}

		/// <summary>Points as the server counts them.</summary>
		public void AddPts(long delta)
		{
			// delta may be negative. The event sends the new total, not the delta.
			pt += delta;
			SetDataDirty();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditPtUpdate, pt);
		}

		public void DoAdBonus()
		{
			adBonusCount++;
			SetDataDirty();
		}

		public override void InitWithEmptyData()
		{
		}

		public override void OnDataLoadFinish()
		{
			// withdrawData is left out because it is not a DataDirtyHandler and only reads the
			// table.
			foreach (DataDirtyHandler sub in new DataDirtyHandler[] { taskData, achievementData, signData, wheelData })
			{
				sub.SetDirtyRecorder(m_Recorder);
			}
			// Refreshes wheel chances on the first load of a new day, before anything spends them.
			wheelData.CheckDay();
		}
	}

	/// <summary>One credit task or achievement: the points the server reports and whether its reward was taken.</summary>
	public class CreditTaskRecord
	{
		public string missionId;
		public string name;
		public int pt;
		public bool rewarded;
		/// <summary>
		/// Set by StartTasks or GetAchieveRecorder. Until then it may be null, and changes are made
		/// without marking any data dirty.
		/// </summary>
		internal DataDirtyHandler owner;

		public void UpdatePt(int value)
		{
			pt = value;
			owner?.SetDataDirty();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskChecked, missionId);
		}

		public void GetReward()
		{
			rewarded = true;
			owner?.SetDataDirty();
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditTaskRewardVerified, missionId);
		}
	}

	public class CreditTaskData : DataDirtyHandler
	{
		public string day;
		public Dictionary<int, CreditTaskRecord> daily = new Dictionary<int, CreditTaskRecord>();
		public bool isAttender;
		public int attenderNum;
		public string attendDay;

		/// <summary>One record per task row (on a new day the records start over), missions under their staged id.</summary>
		public void StartTasks()
		{
			// Any saved day string that differs from Today() (including null on first run) clears
			// all daily records, so rewards become claimable again.
			if (day != CreditUtils.Today())
			{
				day = CreditUtils.Today();
				daily.Clear();
			}
			foreach (TDCreditTask conf in TDCreditTaskTable.dataList)
			{
				if (!daily.ContainsKey(conf.id))
				{
					// A row whose serverId is x gets missionId "x_s1". Existing records keep their
					// points and rewarded flag.
					daily[conf.id] = new CreditTaskRecord { missionId = CreditUtils.GetStagedMissionId(conf.serverId), name = conf.name };
				}
				daily[conf.id].owner = this;
			}
			SetDataDirty();
		}

		public Dictionary<int, CreditTaskRecord> GetDailyMap()
		{
			return daily;
		}

		public bool AttendOverDay()
		{
			// A null attendDay counts as over the day.
			return attendDay != CreditUtils.Today();
		}

		public void ResetAttend()
		{
			isAttender = false;
			attenderNum = 0;
			attendDay = CreditUtils.Today();
			SetDataDirty();
		}
	}

	public class CreditAchievementData : DataDirtyHandler
	{
		public Dictionary<string, CreditTaskRecord> achievements = new Dictionary<string, CreditTaskRecord>();

		/// <summary>One record per achievement row.</summary>
		public Dictionary<string, CreditTaskRecord> GetAchieveMap()
		{
			foreach (TDCreditAchievement conf in TDCreditAchievementTable.dataList)
			{
				GetAchieveRecorder(conf.id);
			}
			return achievements;
		}

		public CreditTaskRecord GetAchieveRecorder(string id)
		{
			// Missing records are created on demand. If the id has no table row, the name stays
			// null.
			if (!achievements.TryGetValue(id, out var rec))
			{
				rec = achievements[id] = new CreditTaskRecord { missionId = id, name = TDCreditAchievementTable.GetAchievementConf(id)?.name };
				SetDataDirty();
			}
			rec.owner = this;
			return rec;
		}
	}

	public class CreditSignData : DataDirtyHandler
	{
		public int signCount;
		public string lastSignDay;

		/// <summary>
		/// False while lastSignDay is null. A second DoSign on the same day changes nothing.
		/// </summary>
		public bool isSignedToday => lastSignDay == CreditUtils.Today();

		public void DoSign()
		{
			if (!isSignedToday)
			{
				signCount++;
				lastSignDay = CreditUtils.Today();
				SetDataDirty();
			}
		}
	}

	public class CreditWheelData : DataDirtyHandler
	{
		public int chance;
		public int totalWheelCount;
		public string day;

		/// <summary>A new day gives the day's chances (const DAILY_WHEEL_CHANCE).</summary>
		public void CheckDay()
		{
			if (day != CreditUtils.Today())
			{
				day = CreditUtils.Today();
				chance = TDCreditConstTable.GetKeyInt("DAILY_WHEEL_CHANCE");
				SetDataDirty();
			}
		}

		/// <summary>Spends cost chances; false (nothing spent) when there are too few.</summary>
		public bool CalcWheelChance(int cost)
		{
			CheckDay();
			if (chance < cost)
			{
				return false;
			}
			chance -= cost;
			totalWheelCount++;
			SetDataDirty();
			return true;
		}
	}

	/// <summary>The withdraw choices (table creditWithdraw).</summary>
	public class CreditWithdrawData
	{
		/// <summary>
		/// Reads the table each time, so it reflects the latest Parse or Reload.
		/// </summary>
		public List<TDCreditWithdraw> lstItems => TDCreditWithdrawTable.dataList;
	}
}
