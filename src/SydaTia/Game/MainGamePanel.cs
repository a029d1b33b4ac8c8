/*
 * Main farm screen that shows coins, level and experience, tool counts and the double-yield timer.
 * Its buttons open other panels while counting clicks and sending analytics events. OnUIInit hands
 * the ground items to GameplayMgr before GroundMgr is initialised, wires the buttons, subscribes
 * one shared handler to eight events and sends the guide trigger event. OnPanelOpen sets the
 * localized labels and refreshes every display. OnEventHandle sends each event key to a refresh or
 * a guide check, and OnClose removes the warehouse listener and all eight subscriptions.
 */
using System.Collections.Generic;
using System.Text;
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class MainGamePanel : AbstractAnimPanel
	{
		[SerializeField]
		Text m_CoinText;

		[SerializeField]
		Image m_CoinImg;

		[SerializeField]
		Text m_LevelText;

		[SerializeField]
		Slider m_ExperienceSlider;

		[SerializeField]
		Text m_ExperienceText;

		[SerializeField]
		Text m_RewardText;

		[SerializeField]
		Text m_RewardTextCount;

		[SerializeField]
		List<GroundItem> m_GroundItemList = new List<GroundItem>();

		[SerializeField]
		Text m_ShovelText;

		[SerializeField]
		Text m_KettleText;

		[SerializeField]
		Button m_KettleBtn;

		[SerializeField]
		Text m_PesticidesText;

		[SerializeField]
		Button m_PotionBtn;

		[SerializeField]
		Text m_FertilizerText;

		[SerializeField]
		Button m_FertilizerBtn;

		[SerializeField]
		Button m_SignInBtn;
		[SerializeField]
		Text m_SingInText;

		[SerializeField]
		Button m_WareHouseBtn;
		[SerializeField]
		Text m_WareHouseText;

		[SerializeField]
		Button m_SettingBtn;
		[SerializeField]
		Text m_SettingBtnText;

		[SerializeField]
		Button m_RotaryTableBtn;
		[SerializeField]
		Text m_RotaryTableText;

		[SerializeField]
		SeedGridPanel m_SeedGridPanel;

		[SerializeField]
		TaskPanel m_TaskPanel;

		[SerializeField]
		Button m_HarvestBtn;
		[SerializeField]
		Text m_HarvestBtnText;

		[SerializeField]
		Button m_HeadBtn;
		

		[SerializeField]
		GuidePanel[] m_GuidePanels;

		/// <summary>
		/// Reused by UpdateLevelAndExperienceUI to build the experience text; it is cleared before
		/// each use.
		/// </summary>
		StringBuilder build = new StringBuilder();


		public Image CoinImg
		{
			get
			{
				return m_CoinImg;
			}
		}
		public Transform WareHouseTra
		{
			get
			{
				return m_WareHouseBtn.transform;
			}
		}

		protected override void OnUIInit()
		{
			base.OnUIInit();
			// The ground list is set here before GroundMgr.Init runs on the next line; keep that
			// order when moving either call.
			TMonoSingleton<GameplayMgr>.S.SetAllGround(m_GroundItemList);
			TSingleton<GroundMgr>.S.Init();
			m_SeedGridPanel.Init();
			m_TaskPanel.Init();
			m_WareHouseBtn.onClick.AddListener(OnWareHouseBtnClick);
			m_SettingBtn.onClick.AddListener(OnSettingBtnClick);
			m_RotaryTableBtn.onClick.AddListener(OnRotaryTableBtnClick);
			m_SignInBtn.onClick.AddListener(OnSignInBtnClick);
			m_HarvestBtn.onClick.AddListener(OnHarvestBtnClick);
			m_HeadBtn.onClick.AddListener(OnHeadBtnClick);
			m_KettleBtn.onClick.AddListener(OnKettleBtnClick);
			m_FertilizerBtn.onClick.AddListener(OnFertilizerBtnClick);
			m_PotionBtn.onClick.AddListener(OnPotionBtnClick);
			TSingleton<EventSystem>.S.Register(EventID.OnLevelUp, OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnExperienceChange, OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnToolsCountUpdate, OnEventHandle);
			TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditPtUpdate, OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnTimeRefresh,OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnFruitChange, OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnDoubleGetEffectBegin, OnEventHandle);
			TSingleton<EventSystem>.S.Register(EventID.OnDoubleGetEffectEnd, OnEventHandle);
			// The event is sent with one argument, 1; MyEventTrigger only reacts to this event
			// when an argument is present.
			TSingleton<EventSystem>.S.Send(EventID.GuideEventTrigger,1);

		}

		void OnPotionBtnClick()
		{
			// 上药
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AddToolsPanel, null, 2, 0);
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "4");

		}

		void OnFertilizerBtnClick()
		{
			//  上肥
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AddToolsPanel, null, 1, 0);
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "4");
		}

		void OnKettleBtnClick()
		{
			// 浇水
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AddToolsPanel, null, 0, 0);
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "4");

		}
		void OnHeadBtnClick()
		{
			// On the TapTap build the head button does nothing: it neither opens the login panel
			// nor counts the click.
			if (GameplayMgr.isTapTapPackage)
			{
				return;
			}
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LoginPanel);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddClickHeadBtnCount();
		}

		void OnHarvestBtnClick()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.HarvestPanel);
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "3");
		}

		// 签到
		void OnSignInBtnClick()
		{
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.DailyAttendancePanel);
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "2");
		}

		// 大转盘
		void OnRotaryTableBtnClick()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WheelPanel);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddClickWheelBtnCount();

		}
		//  设置
		void OnSettingBtnClick()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.SettingPanel);
		}


		// 仓库
		void OnWareHouseBtnClick()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WareHousePanle);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddOpenWareHouseBtnCount();
		}


		/// <summary>
		/// OnFruitChange is registered but not handled here; OnTimeRefresh refreshes the
		/// double-yield time on the harvest button.
		/// </summary>
		void OnEventHandle(int key, params object[] param)
		{
			// Level-up and experience changes share one refresh. Tool updates check the first
			// guide before the tool buttons are redrawn.
			if (key == (int)EventID.OnLevelUp)
			{
				UpdateLevelAndExperienceUI();
			}
			else if (key == (int)EventID.OnExperienceChange)
			{
				UpdateLevelAndExperienceUI();
			}
			else if (key == (int)CreditEventID.OnCreditPtUpdate)
			{
				UpdateCoinUI();
			}
			else if (key == (int)EventID.OnToolsCountUpdate)
			{
				CheckShowGuide();
				UpdateToolsUI();
			}
			else if (key == (int)EventID.OnDoubleGetEffectEnd || key == (int)EventID.OnTimeRefresh)
			{
				UpdateDoubleGetFruit();

			}
			else if (key == (int)EventID.OnDoubleGetEffectBegin)
			{
				CheckShowGuide2();
			}
		}

		void CheckShowGuide2()
		{
			// Guide panel 3 starts only if the SecondGuide preference key was never written and
			// guide 3 is not finished, so m_GuidePanels needs at least four entries.
			if (!PlayerPrefs.HasKey("SecondGuide")&&!TMonoSingleton<GuideMgr>.S.IsGuideFinish(3))
			{
				m_GuidePanels[3].StartGuide("Guide_Double_Get_Fruit_Str",m_HarvestBtn,GuideType.SecondType);
			}
		}

		void CheckShowGuide()
		{
			// Nothing starts unless some tool count is empty and the FirstGuide preference key is
			// absent. Fertilizer is checked first, then the kettle, and the potion guide is the
			// fallback. With fertilizer 3, kettle 0 and potion 0, the kettle guide on panel 1
			// starts.
			if (TSingleton<GameDataMgr>.S.GetToolsData().IsHaveToolCountIsNull())
			{
				if (!PlayerPrefs.HasKey("FirstGuide"))
				{
					ToolsData _toolsData = TSingleton<GameDataMgr>.S.GetToolsData();
					if (_toolsData.GetToolCountByType(ToolsData.ToolsType.Fertilizer) <= 0)
					{
						m_GuidePanels[0].StartGuide("Guide_Click_Add_Tool_Str", m_FertilizerBtn, GuideType.FirstGuide);
					}
					else if (_toolsData.GetToolCountByType(ToolsData.ToolsType.Kettle) <= 0)
					{
						m_GuidePanels[1].StartGuide("Guide_Click_Add_Tool_Str", m_KettleBtn, GuideType.FirstGuide);
					}
					else
					{
						m_GuidePanels[2].StartGuide("Guide_Click_Add_Tool_Str", m_PotionBtn, GuideType.FirstGuide);
					}
				}

			}

		}

		void UpdateDoubleGetFruit()
		{
			if (TSingleton<TreeMgr>.S.IsDoubleGet)
			{
				// While doubling is active, the button shows the remaining time formatted by
				// StringHelper.ToMinutes instead of the label.
				m_HarvestBtnText.text = StringHelper.ToMinutes(TSingleton<AdEffectHandleMgr>.S.m_DoubleGetFruit.GetLeftTime());
			}
			else
			{
				m_HarvestBtnText.text = TDLanguageTable.Get("UI_Double_Get");
			}
		}


		// 更新等级和经验值。
		void UpdateLevelAndExperienceUI()
		{
			int _levelCur = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetLevel();
			TDPlayerLevel _tablePlayerLevel = TDPlayerLevelTable.GetData(_levelCur);
			m_LevelText.text = _levelCur.ToString();
			m_ExperienceSlider.minValue = 0;
			// The slider range runs from 0 to the upgradeExperience of the table row for the
			// current level.
			m_ExperienceSlider.maxValue = _tablePlayerLevel.upgradeExperience;
			m_ExperienceSlider.value = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetExperience();
			build.Clear();
			// The int casts drop any fraction, so a value of 35.7 with a maximum of 100 shows as
			// 35/100.
			build.Append((int)m_ExperienceSlider.value);
			build.Append("/");
			build.Append((int)m_ExperienceSlider.maxValue);
			m_ExperienceText.text = build.ToString();
			m_RewardText.text = TDLanguageTable.Get("UI_Level_Reward_Str");
			// Shows the level reward as X followed by the amount; for example, a rewardValue of 50
			// gives X50.
			m_RewardTextCount.text = string.Format("X{0}", _tablePlayerLevel.rewardValue);
		}


		void UpdateCoinUI()
		{
			Debug.Log("显示金币：" + string.Format("{0}",DataClassHandler<CreditLocalData>.data.strPt));
			m_CoinText.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
		}

		void UpdateToolsUI()
		{
			// All three buttons start disabled, and each is re-enabled only when its tool count is
			// 0 or below. A button can therefore be pressed only to refill an empty tool.
			m_KettleBtn.interactable = false;
			m_FertilizerBtn.interactable = false;
			m_PotionBtn.interactable = false;

			int _kettleCount = TSingleton<GameDataMgr>.S.GetToolsData().GetToolCountByType(ToolsData.ToolsType.Kettle);
			if (_kettleCount <= 0)
			{
				m_KettleText.text = TDLanguageTable.Get("UI_Supplement_Water");
				m_KettleBtn.interactable = true;

			}
			else
			{
				// With a positive count, the localized format fills {0} with it; a kettle count of
				// 3 puts 3 into the text.
				m_KettleText.text = string.Format(TDLanguageTable.Get("UI_Tools_Kettle_Str"), _kettleCount);
			}

			int _potionCount = TSingleton<GameDataMgr>.S.GetToolsData().GetToolCountByType(ToolsData.ToolsType.Potion);
			if (_potionCount <= 0)
			{
				m_PesticidesText.text = TDLanguageTable.Get("UI_Supplement_ShaChongJi");
				m_PotionBtn.interactable = true;


			}
			else
			{
				m_PesticidesText.text = string.Format(TDLanguageTable.Get("UI_Tools_Pesticides_Str"), _potionCount);
			}

			int _fertilizerCount = TSingleton<GameDataMgr>.S.GetToolsData().GetToolCountByType(ToolsData.ToolsType.Fertilizer);
			if (_fertilizerCount <= 0)
			{
				m_FertilizerText.text = TDLanguageTable.Get("UI_Supplement_Fertilizer");
				m_FertilizerBtn.interactable = true;

			}
			else
			{
				m_FertilizerText.text = string.Format(TDLanguageTable.Get("UI_Tools_Fertilizer_Str"), _fertilizerCount);
			}
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			m_WareHouseText.text = TDLanguageTable.Get("UI_WareHouse_Str");
			m_SettingBtnText.text = TDLanguageTable.Get("UI_Setting_Btn_Str");
			m_RotaryTableText.text = TDLanguageTable.Get("UI_RotaryTable_Btn_Str");
			m_ShovelText.text = TDLanguageTable.Get("UI_Shovel_Str");
			m_SingInText.text = TDLanguageTable.Get("UI_SignIn_Str");

			// Every open re-reads all displayed values instead of relying only on events received
			// earlier.
			UpdateLevelAndExperienceUI();
			UpdateCoinUI();
			UpdateToolsUI();
			UpdateDoubleGetFruit();

		}

		/// <summary>
		/// The warehouse button listener and the events registered once in OnUIInit are removed
		/// when the panel closes, so they still work after a hide and a reopen.
		/// </summary>
		protected override void OnClose()
		{
			base.OnClose();
			// Only the warehouse listener is removed here; the other button listeners added in
			// OnUIInit stay attached.
			m_WareHouseBtn.onClick.RemoveListener(OnWareHouseBtnClick);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnLevelUp, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnExperienceChange, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(CreditEventID.OnCreditPtUpdate, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnToolsCountUpdate, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnTimeRefresh, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnFruitChange, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnDoubleGetEffectBegin, OnEventHandle);
			TSingleton<EventSystem>.S.UnRegister(EventID.OnDoubleGetEffectEnd, OnEventHandle);

		}
	}
}
