/*
 * Shows a popup that holds a reward value. Opening it raises the mask panel and reads the reward
 * from the first open argument. Closing it through the close button runs the reward-panel step and
 * then closes the panel, and the ad view is hidden when the panel closes or when the mix-view
 * click handler runs.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CreditJackpotPopPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnXXL;       
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private AdMixViewView m_AdView;

        private int m_Reward;

        private string m_missionId;
        private string m_doubleId;

        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnXXL.onClick.AddListener(OnOpenXXL);
        }


        protected override void OnPanelOpen(params object[] args)
        {
           
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);
            m_Reward = 0;
            if (args != null && args.Length > 0)
            {
                // The argument is turned into text and then parsed, so an int or a numeric string
                // both work, and any other value makes int.Parse throw; with no arguments the
                // reward stays 0.
                m_Reward = int.Parse(args[0].ToString());
            }
        }

        private void OnClickClose()
        {
            OpenRewardPanel();
            // The reward step runs before the panel closes itself.
            CloseSelfPanel();
        }
        private void OnOpenXXL()
        {
        }
        private void XXLCallBack()
        {       
            OpenRewardPanel();
            CloseSelfPanel();
        }

        private void OpenRewardPanel()
        {
        }

        protected override void OnClose()
        {
            m_AdView.HideAd();
        }

        private void OnClickMixView(int key, params object[] args)
        {
            m_AdView.HideAd();
            XXLCallBack();
        }
    }
}
