using System;
using SydaTia.Game;

namespace Ixberex
{
	/// <summary>
	/// Start of the credit module: loads the credit data, starts its managers and asks the server and the remote
	/// config for the missions.
	/// </summary>
	public class CreditMgr : TMonoSingleton<CreditMgr>
	{
		public void InitInfo()
		{
			// Loads the saved credit data (or starts it empty).
			Log.i("Credit points {0}, jackpot draws {1}", DataClassHandler<CreditLocalData>.data.strPt, DataClassHandler<CreditJackpotData>.data.drawnCount);
		}

		public void Init(Action callback)
		{
			TSingleton<CreditTaskMgr>.S.Init();
			TSingleton<CreditTaskMgr>.S.RegisterValidator(new GameCreditParamValidator());
			TSingleton<CreditWheelMgr>.S.Init();
			TSingleton<GetPropertyMgr>.S.Init();
			TSingleton<CreditServerMgr>.S.GetMissionInfo();
			TSingleton<CreditRemoteConfMgr>.S.FetchConf();
			callback?.Invoke();
		}
	}

	/// <summary>The game's side of the credit tasks; the game registers its own (CreditTaskMgr.RegisterValidator).</summary>
	public abstract class CreditGameParamValidator
	{
		public abstract bool IsLevelReportEvt(int level);

		/// <summary>True when the game took the verified mission as its own.</summary>
		public abstract bool HandleGameItemMission(CreditHttpPortData.Mission_Submit.SubData data);
	}

	/// <summary>A reward waiting for its ad; GetPropertyMgr shows it once the ad succeeded.</summary>
	public interface IGetPropertyHolder
	{
		BigInteger reward { get; set; }
		void ShowPropertyPanel();
	}

	public interface IGetPropertyHolderOfDouble
	{
		double reward { get; set; }
		void ShowPropertyPanel();
	}

	/// <summary>Weighted pick of the jackpot draw (table drawItem); items drawn MaxDrawTime times are left out.</summary>
	public class CreditJackpotMgr : TSingleton<CreditJackpotMgr>
	{
		public int GetRandomDrawId()
		{
			var data = DataClassHandler<CreditJackpotData>.data;
			var items = TDDrawItemTable.dataList.FindAll(x => x.weight > 0 && (x.maxDrawTime <= 0 || (data.GetSingleDrawItemData(x.id)?.times ?? 0) < x.maxDrawTime));
			int total = 0;
			items.ForEach(x => total += x.weight);
			int rand = RandomHelper.Range(0, total);
			foreach (var item in items)
			{
				rand -= item.weight;
				if (rand < 0)
				{
					return item.id;
				}
			}
			return 0;
		}
	}
}
