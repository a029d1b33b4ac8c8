/*
 * Warehouse panel that lists fruit stock in a fixed set of grid slots and shows a mixed-view ad at
 * the top while open. Opening it also opens the info panel, fills the grid and listens for ad
 * clicks. Both an ad click and the close button hide the ad before the panel goes away.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class WareHousePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField] private List<WareHouseGridItem> m_GridItem = new List<WareHouseGridItem>();
        [SerializeField] 
        private AdMixViewView m_AdView;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_AdView.BindAdInterface("MainMixView");
        }

        private void OnCloseBtnClick()
        {
            HideSelfWithAnim();
            m_AdView.HideAd();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel<UIID>(UIID.InfoPanel);
            UpdateUI();
            // The ad is offset by the absolute vertical anchored position of its placeholder, so a
            // placeholder at y = -120 gives an offset of 120.
            int offset = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, offset, TaurusXAdSdk.Api.AdPosition.Top);
            RegisterEvent(SDKEventID.OnMixViewViewClicked, OnClickMixView);
        }

        private void XXLCallBack()
        {
            OpenRewardPanel();
            this.CloseSelfPanel();
        }

        private void OpenRewardPanel()
        {
            
        }

        private void OnClickMixView(int key, params object[] args)
        {
            m_AdView.HideAd();
            XXLCallBack();
        }

        private void UpdateUI()
        {
            List<FruitData.FruitDataItem> list = TSingleton<GameDataMgr>.S.GetFruitData().GetAllFruitData();
            // Fills only as many slots as both lists allow: 7 fruit entries and 5 slots fill slots
            // 0 to 4, and unused slots are not updated.
            int count = list.Count > m_GridItem.Count ? m_GridItem.Count : list.Count;
            for (int i = 0; i < count; i++)
            {
                var data = list[i];
                m_GridItem[i].SetInfo(data.m_TreeType,data.count);
                Debug.Log("类型："+data.m_TreeType.ToString() + "   "+ data.count);
            }
        }
        /// <summary>
        /// The panel closes only after its hide animation completes.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
