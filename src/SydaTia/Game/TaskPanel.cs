/*
 * Keeps the visible order list: Init subscribes and tries to add four cards, and each completion
 * event frees that order's ID and adds a replacement. When a coin update finds the day's task
 * coins at the limit, every card is destroyed and completion events are no longer handled. IDs on
 * screen are kept distinct through m_TaskList, drawn from a range sized by the number of unlocked
 * seeds.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	/// <summary>
	/// Keeps four orders at first, as far as there are different order IDs. Each completion adds
	/// one more until the day's task coins reach 600.
	/// </summary>
	public class TaskPanel : MonoBehaviour
	{
		[SerializeField] private Transform m_Content;

		GameObject m_TaskPrefab;
		ResLoader m_ResLoader;

		/// <summary>
		/// IDs of the orders currently shown, used to avoid drawing the same one twice.
		/// </summary>
		List<int> m_TaskList = new List<int>();

		/// <summary>
		/// Lets the guide override happen at most once, on the first card added while the guide
		/// step is unfinished.
		/// </summary>
		bool isInGuide = true;
		
		public void Init()
		{
			m_ResLoader = ResLoader.Allocate("TaskItem");
			m_TaskPrefab = m_ResLoader.LoadSync("TaskItem") as GameObject;

			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGetTaskCoinUpdate, OnGetTaskCoinUpdateMethod);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCompleteTask, OnCompleteTaskMethod);
			
			for (int i = 0; i < 4; i++)
			{
				AddTaskItem();	
			}
		}

		void OnGetTaskCoinUpdateMethod(int key, params object[] param)
		{
			if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCompleteTaskCoinNum() >= Define.TASK_MAX_LIMIT_COIN_COUNT)
			{
				// Destroys children from the last index down.
				for (int i = m_Content.childCount - 1; i >= 0; i--)
				{
					Destroy(m_Content.GetChild(i).gameObject);
				}
				
				TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCompleteTask, OnCompleteTaskMethod);
				Debug.Log("当日任务获取的金币已达最大值");
			}
		}

		void OnCompleteTaskMethod(int key, params object[] param)
		{
			// The event's first argument is the completed card's task ID.
			m_TaskList.Remove((int)param[0]);
			AddTaskItem();
		}
		void Update()
		{
			// Pressing R adds 100 coins.
			if (Input.GetKeyDown(KeyCode.R))
			{
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(100);
				Debug.Log("添加金币");
			}
		}

		public void AddTaskItem()
		{
			if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCompleteTaskCoinNum() >= Define.TASK_MAX_LIMIT_COIN_COUNT)
			{
				return;
			}
			
			TaskPaneItem item = Instantiate(m_TaskPrefab, m_Content).GetComponent<TaskPaneItem>();
			
			item.Init();
			int taskID = GetTaskID();
			if (isInGuide && 
			    !TMonoSingleton<GuideMgr>.S.IsGuideFinish((int) GuideParamKey.CompleteTask))
			{
				// The first card during the unfinished guide always uses order 2.
				taskID = 2;
				isInGuide = false;
			}
			
			Debug.Log("任务ID：" + taskID);
			if (taskID != -1)
			{
				TDOrderForm order = TDOrderFormTable.GetData(taskID);
				
				if (order != null)
				{
					item.SetInfo(taskID, order.orderFruitType);
					m_TaskList.Add(taskID);
				}
				else
				{
					Debug.LogError("获取数据为空");
				}
			}
			else
			{
				// No free order ID: the empty item would count as complete, so it goes.
				Destroy(item.gameObject);
			}
		}

		/// <summary>
		/// Picks an ID in 1..allCount and steps forward on a clash, wrapping to 1. Returns -1 after
		/// allCount tries. For allCount 3, Random.Range(1, 4) gives 1 to 3.
		/// </summary>
		int GetTaskID()
		{
			//获取总任务数
			int allCount = GetAllTaskCount();
			int taskID = Random.Range(1, allCount + 1);
			
			int repeatCount = 1;
			
			while (m_TaskList.Contains(taskID))
			{
				if (repeatCount >= allCount)
				{
					Debug.LogError("显示的任务个数大于任务总数");
					return -1;
				}
				
				taskID++;
				repeatCount++;
				if (taskID > allCount)
				{
					taskID = 1;
				}
			}
			
			return taskID;
		}

		int GetAllTaskCount()
		{
			// Sizes the ID range by unlocked seeds: one gives IDs 1 to 3, two give 1 to 6, three
			// or more the whole order table.
			List<SeedData.SeedDataItem> seedDataItems = TSingleton<GameDataMgr>.S.GetSeedData().GetUnLockSeed();
			if (seedDataItems.Count <= 1)
			{
				return 3;
			}
			if (seedDataItems.Count <= 2)
			{
				return 6;
			}
			if (seedDataItems.Count >= 3)
			{
				return TDOrderFormTable.count;
			}
			return 1;
		}

		private void OnDestroy()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnGetTaskCoinUpdate, OnGetTaskCoinUpdateMethod);
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCompleteTask, OnCompleteTaskMethod);
		}
	}
}
