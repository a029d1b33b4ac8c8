using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// The jackpot draw's saved state: pieces won, draw counts, jackpot tasks and how often each item was drawn.
	/// </summary>
	public class CreditJackpotData : IDataClass
	{
		public double phoneChips;
		public double superPhoneChips;
		public double coinBagPieces;
		public int currentDrawCount;
		public int drawnCount;
		public CreditJPTaskData m_ADTask = new CreditJPTaskData { id = "act_chancevideo" };
		public Dictionary<string, CreditJPTaskData> jpTasks = new Dictionary<string, CreditJPTaskData>();
		public Dictionary<int, SingleDrawItemData> drawItems = new Dictionary<int, SingleDrawItemData>();

		public override void InitWithEmptyData()
		{
		}

		/// <summary>Every jackpot task and draw item row has its entry.</summary>
		public override void OnDataLoadFinish()
		{
			foreach (TDCreditJPTask conf in TDCreditJPTaskTable.dataList)
			{
				if (!jpTasks.ContainsKey(conf.id))
				{
					jpTasks[conf.id] = new CreditJPTaskData { id = conf.id };
				}
			}
			// The ad task is the map's entry of its id.
			if (jpTasks.ContainsKey(m_ADTask.id))
			{
				jpTasks[m_ADTask.id] = m_ADTask;
			}
			foreach (TDDrawItem conf in TDDrawItemTable.dataList)
			{
				if (!drawItems.ContainsKey(conf.id))
				{
					drawItems[conf.id] = new SingleDrawItemData();
				}
			}
			foreach (var item in drawItems.Values)
			{
				item.SetDirtyRecorder(m_Recorder);
			}
		}

		public Dictionary<string, CreditJPTaskData> GetCreditJPTaskDatas()
		{
			return jpTasks;
		}

		public SingleDrawItemData GetSingleDrawItemData(int id)
		{
			drawItems.TryGetValue(id, out var data);
			return data;
		}

		public void AddPhoneChips(double count)
		{
			phoneChips += count;
			SetDataDirty();
		}

		public void AddSuperPhoneChips(double count)
		{
			superPhoneChips += count;
			SetDataDirty();
		}

		public void AddCoinBagPiece(double count)
		{
			coinBagPieces += count;
			SetDataDirty();
		}

		public void AddDrawnCount(int count)
		{
			drawnCount += count;
			SetDataDirty();
		}

		public void SubCurrentDrawCount()
		{
			if (currentDrawCount > 0)
			{
				currentDrawCount--;
				SetDataDirty();
			}
		}

		/// <summary>A new day of the jackpot (act_chancedaily): the day's counts start over, pieces stay.</summary>
		public void ResetData()
		{
			currentDrawCount = 0;
			drawnCount = 0;
			m_ADTask.current = 0;
			SetDataDirty();
		}
	}

	/// <summary>A jackpot task: its text from the server and, for the ad task, the chances used.</summary>
	public class CreditJPTaskData
	{
		public string id;
		public string des;
		public int current;

		public void UpdateDes(string name)
		{
			des = name;
		}
	}

	public class SingleDrawItemData : DataDirtyHandler
	{
		public int times;

		public void AddOneTime()
		{
			times++;
			SetDataDirty();
		}
	}
}
