/*
 * A settings panel whose buttons open the FAQ, user, privacy, cooperation and logout agreement
 * pages from CreditHttpConfig, and which shows the application version on each open. Closing, by
 * button or back key, sends OnCreditSettingBack through the event system.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
public class WangZhuan_SettingPanel : AbstractPanel
{
    [SerializeField]
    private Button m_BtnClose;

    [SerializeField]
    private Button m_BtnQA;

    [SerializeField]
    private Button m_BtnUA;
    
    [SerializeField]
    private Button m_BtnPA;

    [SerializeField] 
    private Button m_BtnCA;

    [SerializeField]
    private Button m_BtnLA;

    [SerializeField]
    private Text m_TxtVer;

    protected override void OnUIInit()
    {
        base.OnUIInit();
        // Listeners are added once in OnUIInit, not on each open.
        m_BtnClose.onClick.AddListener(OnClickClose);
        m_BtnQA.onClick.AddListener(OnClickQA);
        m_BtnUA.onClick.AddListener(OnClickUA);
        m_BtnPA.onClick.AddListener(OnClickPA);
        m_BtnCA.onClick.AddListener(OnBtnCAClick);
        m_BtnLA.onClick.AddListener(OnBtnLAClick);
    }

    private void OnBtnLAClick()
    {
        Application.OpenURL(CreditHttpConfig.logoutAgreement);
    }

   

    private void OnBtnCAClick()
    {
        Application.OpenURL (CreditHttpConfig.cooperAgreement);
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);

        m_TxtVer.text = Application.version;
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The event is sent from OnClose, after the base close runs, so any way of closing the
        // panel sends it.
        TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSettingBack);
    }

    void OnClickClose()
    {
        CloseSelfPanel();
    }
    void OnClickQA()
    {
        Application.OpenURL(CreditHttpConfig.FAQ);
    }

    void OnClickUA()
    {
        Application.OpenURL(CreditHttpConfig.userAgreement);
    }

    void OnClickPA()
    {
        Application.OpenURL(CreditHttpConfig.privacyAgreement);
    }
    
    public override BackKeyCodeResult OnBackKeyDown()
    {
        OnClickClose();
        // The back key closes the panel and blocks the key from reaching other handlers.
        return BackKeyCodeResult.PROCESS_AND_BLOCK;
    }
}
}
