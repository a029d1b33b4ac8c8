/*
 * Harvest popup that offers a rewarded ad for doubled fruit yield and shows a banner mix-view ad
 * while it is open. OnUIInit wires the buttons and texts. OnPanelOpen places the banner and
 * listens for banner clicks. A successful ad applies the doubling effect, counts the click and
 * closes the panel. A banner click and the end of the hide animation also close it and hide the
 * banner.
 */
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class HarvestPanel : AbstractAnimPanel
	{
		[SerializeField]
		Button m_CloseBtn;

		[SerializeField]
		Button m_HarvestBtn;
		[SerializeField]
		Text m_HarvestBtnText;

		[SerializeField]
		Text m_PromptText;

		[SerializeField]
		AdMixViewView m_AdView;
		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
			m_HarvestBtn.onClick.AddListener(OnHarvestBtnClick);
			m_PromptText.text = TDLanguageTable.Get("UI_Look_AD_Get_Double_Count");
			m_HarvestBtnText.text= TDLanguageTable.Get("UI_Harvest_Str");
			m_AdView.BindAdInterface("MainMixView");
		}

		void OnHarvestBtnClick()
		{
			TSingleton<ADShowControl>.S.ShowIncentiveAD(OnShowSuccessADCallBack,"Reward", null, "Reward0");
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowAD", "3");

		}
		/// <summary>
		/// 播放广告成功
		/// </summary>
		void OnShowSuccessADCallBack()
		{
			Debug.Log("双倍收入");
			TSingleton<AdEffectHandleMgr>.S.Handle(AdType.DoubleGetFruit, null);
			TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddClickDoubleGetBtnCount();

			CloseSelfPanel();
			m_AdView.HideAd();
		}

		protected override void OnPanelOpen(params object[] args)
		{
			// 进入暗背景
			OpenDependPanel<UIID>(UIID.DarkBackground);
			// The banner's offset from its anchor is used as a positive distance from the top; for
			// example, an anchored y of -120 gives 120.
			int _height = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
			m_AdView.ShowAd(0, _height, AdPosition.Top);
			RegisterEvent(SDKEventID.OnMixViewViewClicked, OnClickMixView);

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
			// The banner is hidden first, then the panel closes through XXLCallBack.
			m_AdView.HideAd();
			XXLCallBack();
		}
		void OnCloseBtnClick()
		{
			HideSelfWithAnim();
		}


		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
			m_AdView.HideAd();
		}

	}
}
