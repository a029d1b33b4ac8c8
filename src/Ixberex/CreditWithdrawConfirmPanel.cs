/*
 * Final withdrawal confirmation. On open it requests the invite record from the server and shows
 * the invite rule; the button only closes the panels until a fetched record qualifies. Once the
 * record qualifies, the button submits the withdraw mission built from the id passed when the
 * panel opened.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditWithdrawConfirmPanel : AbstractPanel
    {
        [SerializeField]
        Text m_TxtRule;

        [SerializeField]
        Text m_TxtInvited;

        [SerializeField]
        Text m_TxtOK;

        [SerializeField]
        Button m_BtnWithdraw;

        [SerializeField]
        Button m_BtnBack;

        [SerializeField]
        Text m_TxtButton;
        string m_MissionId;
        bool m_CanWithdraw;
        protected override void OnUIInit()
        {
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnBack.onClick.AddListener(OnClickBack);
        }
        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel(EngineUI.MaskPanel);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditInviteInfoFetched, OnCreditInviteInfoFetched);
            TSingleton<CreditServerMgr>.S.GetInviteRecord();
            // Reset on each open, together with the button text, so a qualifying result from an
            // earlier opening does not carry over before the new record arrives.
            m_CanWithdraw = false;
            m_TxtRule.text = string.Format("最后一步：邀请{0}位好友且每位好友在游戏中获得{1}金币即可提现",
                TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCountNeed,
                TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCoinNeed);
            m_TxtButton.text = "去邀请";
            if (args != null && args.Length > 0)
            {
                // The first argument becomes the prefix of the submitted mission id, so an id of 2
                // gives "2_withdraw_mission". Without arguments, the id from the previous opening
                // stays.
                m_MissionId = args[0].ToString();
            }
        }
        void OnClickBack()
        {
            CloseSelfPanel();
        }
        void OnClickWithdraw()
        {
            if(m_CanWithdraw)
            {
                // When qualified, a connect panel is shown on top, the mission is submitted and
                // this panel stays open.
                TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditServerConnectPanel);
                TSingleton<CreditServerMgr>.S.MissionSubmit(m_MissionId + "_withdraw_mission", 0, 0, 1);
                return;
            }
            // Otherwise, both this panel and the withdraw panel close.
            CloseSelfPanel();
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(CreditUI.CreditWithdrawPanel);
        }
        void OnCreditInviteInfoFetched(int key,params object[] args)
        {
            if (args != null && args.Length >0)
            {
                // The first argument is cast directly to the invitation record's sub-data, so any
                // other type sent with this event throws an invalid cast.
                var param = (CreditHttpPortData.Get_Invitation_Record.SubData)args[0];
                m_TxtInvited.text = string.Format("已邀请好友：{0}人", param.total);
                m_TxtOK.text = string.Format("达标人数：{0}人", param.valid);
                // Withdrawal is allowed only when at least one friend is invited, every invited
                // friend is valid and the valid friends reach the configured count. Zero invites
                // never qualifies.
                if (param.valid > 0 && param.total > 0 && param.valid >= param.total
                    && param.valid >= TSingleton<CreditRemoteConfMgr>.S.invitationHandler.inviteCountNeed)
                {
                    m_TxtButton.text = "立即提现";
                    m_CanWithdraw = true;
                }
            }
        }
    }
}
