/*
 * Announces a newly unlocked seed, showing its fruit icon and a prompt built from the player's
 * level and fruit name, with a mix-view ad above. Close and accept both hide the panel with
 * animation and hide the ad. The panel is closed for good once the hide animation completes.
 */
using System;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class UnLockSeedPanel : AbstractAnimPanel 
	{
		[SerializeField] private Button m_CloseBtn;
		[SerializeField] private Image m_FruitIcon;
		private Text m_AddToolBtnText;
		[SerializeField] private Text m_PromptText;
		[SerializeField] private Button m_AcceptBtn;
		[SerializeField] private Text m_AcceptBtnText;
		[SerializeField] private AdMixViewView m_AdView;
		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
			m_AcceptBtn.onClick.AddListener(OnAcceptBtnClick);
			m_AcceptBtnText.text = TDLanguageTable.Get("UI_Accept_Str");
			m_AdView.BindAdInterface("MainMixView");
		}

		private void OnAcceptBtnClick()
		{
			OnCloseBtnClick();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OpenDependPanel<UIID>(UIID.FloatMessagePanel, -1, null);
			if (args != null && args.Length > 0)
			{
				// The argument goes through ToString and int.Parse, so either a boxed int or a
				// numeric string works.
				var tt = (TreeType)int.Parse(args[0].ToString());
				m_FruitIcon.sprite = BlackBox.GetFruitIconSpriteByType(tt);
				var lv = GameDataMgr.S.GetPlayerInfoData().GetLevel();
				var fruitName = TDFruitTreeListTable.GetData((int) tt).fruitName;
				m_PromptText.text = string.Format(TDLanguageTable.Get("UI_Unlock_Seed_Str"), lv, fruitName);
				
			}

			// The ad's vertical offset is the view's anchored y, taken as a positive number.
			var height = Math.Abs(m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
			m_AdView.ShowAd(0,(int) height, TaurusXAdSdk.Api.AdPosition.Top);
			RegisterEvent<SDKEventID>(SDKEventID.OnMixViewViewClicked, OnClickMixView);
		}

		private void XXLCallBack()
		{
			OpenRewardPanel();
			CloseSelfPanel();
		}

		private void OpenRewardPanel()
		{
		}

		private void OnClickMixView(int key, params object[] args)
		{
			// A click on the ad hides it and closes the panel at once, without the hide animation.
			m_AdView.HideAd();
			XXLCallBack();
		}
		
		private void OnCloseBtnClick()
		{
			HideSelfWithAnim();
			m_AdView.HideAd();
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}
	}
}
