/*
 * One order card. Init loads the child prefab, subscribes to fruit changes and wires the button;
 * SetInfo then gives each '|'-separated amount its own unlocked fruit type, builds one
 * TaskItemChild per requirement and shows a random head. Every fruit change rechecks completion
 * against live fruit counts, switches between the requirement and finished views and refreshes the
 * children. Clicking a complete card takes the fruit, pays the order's coins and experience,
 * reports the mission, sends the completion event with the task ID and destroys the card. Init
 * must run before SetInfo, which instantiates the prefab Init loads.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class TaskPaneItem : MonoBehaviour,IPointerClickHandler
	{
		[SerializeField] private Button selfBtn;
		[SerializeField] private Transform m_taskBg;
		[SerializeField] private Text m_RewardText;
		[SerializeField] private GameObject m_FinishedObj;
		[SerializeField] private Image m_HeadImg;

		bool isComplete = false;

		/// <summary>
		/// Stays -1 until SetInfo is called with non-empty details.
		/// </summary>
		public int m_TaskID = -1;
		ResLoader m_loader;
		ResLoader m_taskItemChildLoader;
		GameObject m_TaskItemChildPrefab;

		/// <summary>
		/// Fruit type to required amount; each type appears at most once per order.
		/// </summary>
		Dictionary<TreeType, int> m_TaskInfoDic = new Dictionary<TreeType, int>();
		List<TaskItemChild> m_ChildItemList = new List<TaskItemChild>();
		
		
		public void Init()
		{
			m_loader = ResLoader.Allocate("TaskPanelItem");
			m_TaskItemChildPrefab = m_loader.LoadSync("TaskItemChild") as GameObject;
			m_taskItemChildLoader = ResLoader.Allocate("TaskItemChild");

			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnFruitChange, OnFruitChangeMethod);
			// Clearing listeners first keeps a repeated Init from stacking click handlers on the
			// button.
			selfBtn.onClick.RemoveAllListeners();
			selfBtn.onClick.AddListener(OnSelfBtnClick);
		}

		void OnSelfBtnClick()
		{
			if (IsCompleteTask())
			{
				Debug.Log("完成任务");
				// Fruit is only taken after the completion check passed, so each type holds at
				// least the amount removed.
				foreach (var item in m_TaskInfoDic)
				{
					TSingleton<GameDataMgr>.S.GetFruitData().ReduceFruitByType(item.Key, item.Value);
				}

				TDOrderForm order = TDOrderFormTable.GetData(m_TaskID);
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(order.orderReward, true);
				TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddExperience(order.orderExperience);
				
				TSingleton<CreditServerMgr>.S.MissionSubmit("daily_Task", 0, 0, 1);

				// TaskPanel listens for this event, frees the ID and adds a replacement card.
				TSingleton<EventSystem>.S.Send<EventID>(EventID.OnCompleteTask, m_TaskID);
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "0");
				Destroy(gameObject);
			}
		}

		void OnFruitChangeMethod(int key, params object[] param)
		{
			// Checks live fruit data, not a passed-in dictionary.
			isComplete = IsCompleteTask();
			
			if (isComplete)
			{
				m_taskBg.gameObject.SetActive(false);
				m_FinishedObj.SetActive(true);
				// Sent on every fruit change that finds the order complete, so listeners can get
				// it repeatedly.
				TSingleton<EventSystem>.S.Send<EventID>(EventID.OnTaskComleShow);
			}
			else
			{
				m_taskBg.gameObject.SetActive(true);
				m_FinishedObj.SetActive(false);
			}

			for (int i = 0; i < m_ChildItemList.Count; i++)
			{
				m_ChildItemList[i].UpdateUI();
			}
			
		}


		/// <summary>
		/// 设置任务信息
		/// </summary>
		/// <param name="taskID">任务ID</param>
		/// <param name="str">任务详情</param>
		public void SetInfo(int taskID ,string str)
		{
			// With empty details the card keeps no ID and no requirements.
			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			m_TaskID = taskID;
			m_RewardText.text = TDOrderFormTable.GetData(m_TaskID).orderReward.ToString();
			
			// Each piece is only an amount; its fruit type is drawn from the unlocked seeds, so
			// "5|3" makes two requirements of 5 and 3 of different types.
			string[] tasks = str.Split('|');
			//获取已解锁的种子
			List<SeedData.SeedDataItem> list = TSingleton<GameDataMgr>.S.GetSeedData().GetUnLockSeed();

			for (int i = 0; i < tasks.Length; i++)
			{
				
				int index = Random.Range(0, list.Count);

				int extraLoopCount = 0;
				
				TreeType type = list[index].m_SeedType;
				extraLoopCount++;
				
				//若任务中已存在则重新赋值
				while (m_TaskInfoDic.ContainsKey(type))
				{
					// Gives up after list.Count tries, leaving type on one that is already used.
					if (extraLoopCount >= list.Count)
					{
							Debug.LogError("错误");
							break;
					}
					
					index++;
					extraLoopCount++;

					if (index >= list.Count)
					{
						index = 0;
					}
					
					type = list[index].m_SeedType;
				}
				
				// int.Parse throws if a piece is not a whole number.
				int value = int.Parse(tasks[i]);
				
				// With every unlocked type already used, the extra count is dropped.
				m_TaskInfoDic.TryAdd(type, value);
			}
			
			//初始化子任务
			foreach (var item in m_TaskInfoDic)
			{
				TaskItemChild child = Instantiate(m_TaskItemChildPrefab, m_taskBg).GetComponent<TaskItemChild>();
				m_ChildItemList.Add(child);
				//获取任务子类图片
				string spritename = "SmallIcon_" + ((int) item.Key).ToString();
				Sprite iconSprite = TSingleton<UIMgrExtend>.S.FindSprite(m_taskItemChildLoader, "TaskPanelSpritesData",spritename );
				child.SetInfo(iconSprite, item.Key, item.Value);
			}
//获取随机头像
			int number = Random.Range(2, 10);
			string name = "TaskHead" + number;
			Sprite sprite = TSingleton<UIMgrExtend>.S.FindSprite(m_taskItemChildLoader, "TaskPanelSpritesData",name);
			m_HeadImg.sprite = sprite;
			
			// Runs the fruit-change handler once so the card starts in the right view with current
			// counts.
			OnFruitChangeMethod(0);
		}
		
		public void OnPointerClick(PointerEventData eventData)
		{
		}
		
		/// <summary>
		/// 完成任务和修改状态
		/// </summary>
		/// <param name="dic">背包里所有类型水果的情况</param>
		public bool IsCompleteTask(Dictionary<TreeType, int> dic)
		{
			foreach (var item in m_TaskInfoDic)
			{
				int number = 0;
				if (dic.ContainsKey(item.Key))
				{
					number = dic[item.Key];
				}
						
				if ( number < item.Value)
				{	
					m_taskBg.gameObject.SetActive(true);
					m_FinishedObj.SetActive(false);
					return false;
				}
			}

			m_taskBg.gameObject.SetActive(false);
			m_FinishedObj.SetActive(true);
			return true;
		}


		/// <summary>
		/// Same check as the overload but against live fruit data and with no change to the views.
		/// </summary>
		public bool IsCompleteTask()
		{
			foreach (var item in m_TaskInfoDic)
			{
				if (TSingleton<GameDataMgr>.S.GetFruitData().GetFruitCountByType(item.Key) < item.Value )
				{	
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 提前减少背包相应的数量
		/// </summary>
		/// <param name="dic">背包里所有类型水果的情况</param>
		public void ReduceFruitCountByInAdvance(Dictionary<TreeType, int> dic)
		{
			foreach (var item in m_TaskInfoDic)
			{
				dic[item.Key] -= item.Value;
			}
		}
		
		private void OnDestroy()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnFruitChange, OnFruitChangeMethod);
		}
	}
}
