using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
	/// <summary>
	/// Offline reward panel. args[0] is the number of random tool draws. Opening the panel already
	/// credits the drawn tools once; the double button credits them once more.
	/// </summary>
	public class OfflinePanel : AbstractAnimPanel
    {
		[SerializeField] private Button m_DoubleBtn;
		[SerializeField] private Button m_CloseBtn;
		
		[SerializeField] private Text m_KettleCountText;
		[SerializeField] private Text m_FertilizerCountText;
		[SerializeField] private Text m_PotionCountText;
		
		[SerializeField]private AdMixViewView m_AdView;

		private Dictionary<ToolsData.ToolsType, int> m_ToolDic = new Dictionary<ToolsData.ToolsType, int>();

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_DoubleBtn.onClick.AddListener(OnDoubleGetBtnClick);
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_AdView.BindAdInterface("MainMixView");
        }

        protected override void OnPanelOpen(params object[] args)
        {
	        base.OnPanelOpen(args);
	        OpenDependPanel(UIID.RewardYpeSelectPanel);
	        // args[0] is turned into text and then parsed, so any value whose text is an integer
	        // works. Anything else makes int.Parse throw.
	        int count = int.Parse(args[0].ToString());
	        UpdateToolUI(count);
	        m_DoubleBtn.interactable = true;

	        // The ad is placed from the top, offset by the view's anchored y taken as a positive
	        // height.
	        int height = Mathf.Abs((int) m_AdView.GetComponent<RectTransform>().anchoredPosition.y) ;
	        m_AdView.ShowAd(0, height, TaurusXAdSdk.Api.AdPosition.Top);
	        
	        RegisterEvent(SDKEventID.OnMixViewViewClicked,OnClickMixView);
        }

        void UpdateToolUI(int count)
        {
	        // The draw happens here, and AddTool at the end credits it. The same dictionary is
	        // credited once more if the ad is watched.
	        m_ToolDic = GetTool(count);
	        // Types that were not drawn have no key, so every text starts at X0.
	        m_KettleCountText.text = "X0";
	        m_FertilizerCountText.text = "X0";
	        m_PotionCountText.text = "X0";

	        foreach (var tool in m_ToolDic)
	        {
		        if (tool.Key == ToolsData.ToolsType.Kettle)
		        {
			        m_KettleCountText.text ="X" + tool.Value;
		        }
		        else if (tool.Key == ToolsData.ToolsType.Fertilizer)
		        {
			        m_FertilizerCountText.text ="X" + tool.Value;
		        }
		        else
		        {
			        m_PotionCountText.text ="X" + tool.Value;
		        }
	        }
	        AddTool();
        }

        void AddTool()
        {
	        foreach (var tool in m_ToolDic)
	        {
		        TSingleton<GameDataMgr>.S.GetToolsData().AddToolByType(tool.Key, tool.Value);
	        }
        }

        Dictionary<ToolsData.ToolsType, int> GetTool(int count)
        {
	        // Each draw picks uniformly over the enum names, so the enum values must run 0..n-1.
	        // For example, 5 draws over three types might give {Kettle:2, Potion:3}. A count of 0
	        // gives an empty dictionary.
	        int toolsTypeCount = System.Enum.GetNames(typeof(ToolsData.ToolsType)).Length;
	        Dictionary<ToolsData.ToolsType, int> dic = new Dictionary<ToolsData.ToolsType, int>();
	        for (int i = 0; i < count; i ++)
	        {
		        ToolsData.ToolsType type = (ToolsData.ToolsType) Random.Range(0, toolsTypeCount);
		        if (dic.ContainsKey(type))
		        {
			        dic[type]++;
		        }
		        else
		        {
			        dic.Add(type, 1);
		        }
	        }
	        return dic;
        }

        void XXLCallBack()
        {
	        OpenRewardPanel();
	        CloseSelfPanel();
        }
        
        void OpenRewardPanel()
		{
		}

        void OnClickMixView( int key, params object[] args )
        {
	        // The ad is hidden before the panel closes.
	        m_AdView.HideAd();
	        XXLCallBack();
        }
		
		void OnCloseBtnClick()
		{
			CloseSelfPanel();
			m_AdView.HideAd();
		}

		void OnDoubleGetBtnClick()
        {
	        TSingleton<ADShowControl>.S.ShowIncentiveAD(OnLookADSuccessCallBack, "Reward", null, "Reward0");
        }

        void OnLookADSuccessCallBack()
        {
	        // Credits the same counts a second time, which doubles the reward; the button is then
	        // off, so it doubles only once.
	        AddTool();
	        m_DoubleBtn.interactable = false;
        }
    }
}
