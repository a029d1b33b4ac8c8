/*
 * Level-up popup that shows the new level and its coin reward. It offers a rewarded ad that
 * submits the mission and task IDs passed in at open. OnPanelOpen stores those IDs, fills the
 * texts from the level table and shows a banner ad. The close button hides the panel and, if the
 * current level unlocks a fruit, opens the seed-unlock panel.
 */
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class LevelUpPanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_CloseBtn;

		[SerializeField]
		Text m_LocalGetCoinText;

		[SerializeField]
		Button m_DoubleGetBtn;
		[SerializeField]
		Text m_DoubleeGetBtnText;
		[SerializeField]
		Text m_NormalGetText;

		[SerializeField]
		AdMixViewView m_AdView;

		/// <summary>
		/// Filled from the open arguments and passed to MissionSubmitMultiple after a successful ad.
		/// </summary>
		string m_missionID = "";
		string m_taskID = "";


		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
			m_DoubleGetBtn.onClick.AddListener(OnDoubleGetCoinBtnClick);
			m_DoubleeGetBtnText.text= TDLanguageTable.Get("UI_Look_AD_Str");
			m_AdView.BindAdInterface("MainMixView");
		}

		void OnDoubleGetCoinBtnClick()
		{
			TSingleton<ADShowControl>.S.ShowIncentiveAD(OnShowSuccessADCallBack,"Reward", null, "Reward0");
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowAD", "1");
		}

		void OnShowSuccessADCallBack()
		{
			Debug.Log("观看广告成功回调");

			TSingleton<CreditServerMgr>.S.MissionSubmitMultiple(m_missionID, m_taskID);
			CloseSelfPanel();
			m_AdView.HideAd();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			if (args == null)
			{
				return;
			}
			// The open arguments must hold at least two items: the mission ID first, then the task
			// ID.
			m_missionID = args[0].ToString();
			m_taskID = args[1].ToString();

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			// 2.更新界面。
			int _currentLevel = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetLevel();
			m_LocalGetCoinText.text = string.Format(TDLanguageTable.Get("UI_Level_Up_Str"), _currentLevel);
			// The reward amount is read from the table entry at index level minus one, so at level
			// 5 the shown coin value comes from entry 4.
			int _coin = TDPlayerLevelTable.GetData(_currentLevel - 1).rewardValue;
			m_NormalGetText.text = _coin.ToString();

			int _height = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
			m_AdView.ShowAd(0, _height, AdPosition.Top);
			RegisterEvent(SDKEventID.OnMixViewViewClicked, OnClickMixView);

			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "1");

		}

		void XXLCallBack()
		{
			OpenRewardPanel();
			CloseSelfPanel();
		}

		void OpenRewardPanel()
		{
		}


		void OnClickMixView(int key, params object[] args)
		{
			m_AdView.HideAd();
			XXLCallBack();
		}
		void OnCloseBtnClick()
		{
			HideSelfWithAnim();
			// This runs right after the hide animation starts, so the seed panel is opened on top
			// while this panel animates away.
			OpenUnlockSeedPanel();
		}

		void OpenUnlockSeedPanel()
		{
			int _idByCurLevel = CheckIsUnLockSeed();
			if (_idByCurLevel != -1)
			{
				TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UnLockSeedPanel,null, _idByCurLevel);
			}
		}

		/// <summary>
		/// 返回当前解锁果树的ID值(或者返回-1)。
		/// </summary>
		int CheckIsUnLockSeed()
		{
			//  检查当前等级是否有解锁树的，返回ID。
			int _id = TDPlayerLevelTable.GetData(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetLevel()).unlockFruit;
			// A table value of 0 means the level unlocks no fruit, so it is mapped to -1, which
			// OpenUnlockSeedPanel skips. Unlike the reward lookup, this reads the row for the
			// current level itself.
			if (_id!=0)
			{
				return _id;
			}
			return -1;
		}


		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
			m_AdView.HideAd();
		}
	}
}
