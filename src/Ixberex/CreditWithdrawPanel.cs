/*
 * Withdrawal screen built on a toggle group of withdraw items, each with a required point cost.
 * OnUIInit hooks up the buttons and toggles, and shows either the bound account's name and
 * portrait or a bind button. OnPanelOpen reads the active toggle, shows the points and fills the
 * items from the saved withdraw list; registered events keep these values current. Withdraw checks
 * the selected item's cost against the current points before opening the confirm panel with the
 * item's index.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditWithdrawPanel : AbstractPanel
    {
        [SerializeField]
        Text m_TxtTokens;

        [SerializeField]
        Button m_BtnReport;

        [SerializeField]
        Button m_BtnBind;

        [SerializeField]
        ScrollRect m_Scroll;

        [SerializeField]
        ToggleGroup m_ToggleGroup;

        [SerializeField]
        Button m_BtnBack;

        [SerializeField]
        Button m_BtnWithdraw;

        [SerializeField]
        Text m_TxtNeed;

        [SerializeField]
        Text m_TxtWechat;

        [SerializeField]
        NetImageView m_Portrait;

        Toggle[] m_Toggles;
        CreditWithdrawItemBase[] m_WithdrawItems;
        CreditWithdrawItemBase m_CurItem;

        protected override void OnUIInit()
        {
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnReport.onClick.AddListener(OnClickReport);
            // The report button is hidden here, and nothing in this class shows it again.
            m_BtnReport.gameObject.SetActive(false);
            m_BtnBind.onClick.AddListener(OnClickBind);
            UpdateWithDrawWayUI();
            m_WithdrawItems = m_ToggleGroup.GetComponentsInChildren<CreditWithdrawItemBase>();
            m_Toggles = m_ToggleGroup.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < m_Toggles.Length; i++)
            {
                // Listeners are cleared before adding, so running OnUIInit again still leaves one
                // OnTogglePick per toggle.
                m_Toggles[i].onValueChanged.RemoveAllListeners();
                m_Toggles[i].onValueChanged.AddListener(OnTogglePick);
            }
        }
        protected override void OnPanelOpen(params object[] args)
        {
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditPtUpdate, UpdateToken);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditWithdrawInfoFetched, UpdateItems);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditUserInfoFetched, UpdateUI);
            // GetCurToggle runs before UpdateItems, which reads m_CurItem for the cost text, so
            // m_CurItem is already set by then.
            GetCurToggle();
            UpdateToken(0);
            UpdateItems(0);
        }
        public void UpdateWithDrawWayUI() 
        {
            // With no saved account id, the bind button shows and the name and portrait are left
            // as they were.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
            {
                m_TxtWechat.gameObject.SetActive(false);
                m_BtnBind.gameObject.SetActive(true);
                return;
            }
            m_TxtWechat.gameObject.SetActive(true);
            m_BtnBind.gameObject.SetActive(false);
            m_Portrait.imageUrl = DataClassHandler<CreditLocalData>.data.headImgurl;
            m_TxtWechat.text = DataClassHandler<CreditLocalData>.data.nickname;
        }
        private void UpdateUI(int key,params object[] param) 
        {
            UpdateWithDrawWayUI();
        }
        /// <summary>
        /// After the base cleanup, closing sends OnCreditSettingBack.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
        }
        void UpdateToken(int key,params object[] args)
        {
            m_TxtTokens.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
        }

        void UpdateItems(int key,params object[] args)
        {
            // Items beyond the saved withdraw list are hidden; for example, 6 items and 4 entries
            // show items 0 to 3 and hide items 4 and 5.
            for (int i = 0; i < m_WithdrawItems.Length; i++)
            {
                if (i < DataClassHandler<CreditLocalData>.data.withdrawData.lstItems.Count)
                {
                    m_WithdrawItems[i].gameObject.SetActive(true);
                    m_WithdrawItems[i].UpdateItem(i,DataClassHandler<CreditLocalData>.data.withdrawData.lstItems[i]);
                }
                else
                {
                    m_WithdrawItems[i].gameObject.SetActive(false);
                }
            }
            m_TxtNeed.text = string.Format("所需金币 {0}", m_CurItem.needPt);
        }

        void OnTogglePick(bool isOn)
        {
            // A toggle group fires onValueChanged for both the toggle turned off and the one
            // turned on, and only the latter updates the selection.
            if (isOn)
            {
                GetCurToggle();
            }
        }

        void GetCurToggle()
        {
            m_CurItem = m_ToggleGroup.GetActive().GetComponent<CreditWithdrawItemBase>();
            m_TxtNeed.text = string.Format("所需金币 {0}",  m_CurItem.needPt);
        }

        void OnClickBack()
        {
            CloseSelfPanel();
        }

        void OnClickWithdraw()
        {
            if (m_CurItem != null)
            {
                // If the current points are below the item's cost, a message is shown and the
                // withdrawal stops here.
                if (DataClassHandler<CreditLocalData>.data.GetPts() < m_CurItem.needPt)
                {
                    TSingleton<FloatMessage>.S.ShowMsg("金币不足");
                    return;
                }
                TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditWithdrawConfirmPanel, null, m_CurItem.index);
            }
        }

        void OnClickReport()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditPopRecordPanel);
        }
        void OnClickBind()
        {
            // A login starts only when no account id is saved. UpdateUI refreshes the binding
            // display whenever OnCreditUserInfoFetched fires.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
            {
                TSingleton<WeShareMgr>.S.Login(LoginType.Wechat);
                return;
            }
        }

        /// <summary>
        /// The back key closes the panel like the back button and is reported as handled.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickBack();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
