/*
 * Shows a popup that offers extra kettles, fertilizer or potions in return for watching a rewarded
 * video ad, and grants them once the ad succeeds. OnPanelOpen reads up to three arguments: the
 * tool type, an accept flag and a wheel-return flag. From these it fills the prompt, button text
 * and icon, shows a mix-view ad, and locks the close button behind a countdown. The countdown
 * timer handle is shared by OnPanelOpen, OnCloseTick and OnClose. The ad-success callback reads
 * the stored tool type and accept flag again, so it grants the amount that the button showed.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class AddToolsPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private Text m_TxtClose;

        [SerializeField] private Button m_AddToolBtn;
        [SerializeField] private Text m_AddToolBtnText;

        [SerializeField] private Text m_PromptText;
        [SerializeField] private Image m_ToolImg;

        /// <summary>
        /// Fertilizer is only the default. args[0] overwrites it, and OnLookADSuccessCallBack reads
        /// it to pick which tool to grant.
        /// </summary>
        ToolsData.ToolsType m_ToolsType = ToolsData.ToolsType.Fertilizer;
        
        [SerializeField] private AdMixViewView m_AdView;

        /// <summary>
        /// -1 means no countdown is running. Any other value is the handle returned by the Timer
        /// singleton.
        /// </summary>
        private int m_CloseTimer = -1;
        /// <summary>
        /// Number of seconds the close button stays disabled, which is also the first number shown
        /// on it.
        /// </summary>
        private int m_CloseDuration = 3;

        /// <summary>
        /// When this is 1, amounts come from the credit-wheel table and the button offers double.
        /// Any other value means a fixed grant of 10.
        /// </summary>
        private int isAcceptTool;
        /// <summary>
        /// When this is 1, pressing close reopens the wheel panel.
        /// </summary>
        private int isWheelPanelJump;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_AddToolBtn.onClick.AddListener(OnAddToolBtnClick);
            // Ties the ad view to the "MainMixView" placement so ShowAd in OnPanelOpen has
            // something to display.
            m_AdView.BindAdInterface("MainMixView");

        }
        private void OnOpenWheelPanel(int key, object[] param)
        {
            // Opens the wheel panel as the top panel; the signature has the shape of an event
            // handler.
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WheelPanel, null);
           
        }
        protected override void OnPanelOpen(params object[] args)
        {
            // Opens the tools panel as a dependency before the arguments are read.
            OpenDependPanel(UIID.ToolsPanel, -1, null);
            //panel类型
            if (args.Length > 1)
            {
                // Going through ToString lets a boxed int or a numeric string both parse.
                // Non-numeric text makes int.Parse throw.
                isAcceptTool = int.Parse(args[1].ToString());
            }
            else
            {
                isAcceptTool = 0;
            }
            isWheelPanelJump = 0;
            if (args.Length > 2)
            {
                isWheelPanelJump = int.Parse(args[2].ToString());
            }
            //道具类型
            if (args != null && args.Length > 0)
            {
                // args[0] holds the enum's integer value, for example the value of Kettle, passed
                // in as an int or a numeric string.
                ToolsData.ToolsType toolsType = ((ToolsData.ToolsType)(int.Parse(args[0].ToString())));
                m_ToolsType = toolsType;
                if (toolsType == ToolsData.ToolsType.Kettle)
                {
                    if (isAcceptTool == 1)
                    {
                        // Wheel rows 3, 1 and 5 belong to kettle, fertilizer and potion. The same
                        // ids are used in OnLookADSuccessCallBack. If row 3's amount is 5, the
                        // prompt shows 5 and the button shows 10. A missing row makes GetData
                        // return null, and reading .amount then throws.
                        int addamount = TDCreditWheelTable.GetData(3).amount;
                        m_PromptText.text = string.Format(TDLanguageTable.Get("UI_Accept_Tool_Kettle_Str"), addamount);
                        m_AddToolBtnText.text = string.Format(TDLanguageTable.Get("UI_ShuiHu"), addamount * 2);
                    }
                    else
                    {
                        // Outside accept mode the texts are fixed, matching the fixed grant of 10.
                        m_PromptText.text = TDLanguageTable.Get("UI_ADD_Kettle_Str");
                        m_AddToolBtnText.text = TDLanguageTable.Get("UI_Add_Ten_Kettle");
                    }

                    m_ToolImg.sprite = BlackBox.GetToolIconByType(ToolsData.ToolsType.Kettle);
                }
                else if (toolsType == ToolsData.ToolsType.Fertilizer)
                {
                    if (isAcceptTool == 1)
                    {
                        int addamount = TDCreditWheelTable.GetData(1).amount;
                        m_PromptText.text = string.Format(TDLanguageTable.Get("UI_Accept_Tool_Fertilizer_Str"), addamount);
                        m_AddToolBtnText.text = string.Format(TDLanguageTable.Get("UI_HuaFei"), addamount * 2);
                    }
                    else
                    {
                        m_PromptText.text = TDLanguageTable.Get("UI_ADD_Fertilizer_Str");
                        m_AddToolBtnText.text = TDLanguageTable.Get("UI_Add_Ten_Fertilizer");
                    }
                    m_ToolImg.sprite = BlackBox.GetToolIconByType(ToolsData.ToolsType.Fertilizer);

                }
                else if (toolsType == ToolsData.ToolsType.Potion)
                {
                    if (isAcceptTool == 1)
                    {
                        int addamount = TDCreditWheelTable.GetData(5).amount;
                        m_PromptText.text = string.Format(TDLanguageTable.Get("UI_Accept_Tool_Potion_Str"), addamount);
                        m_AddToolBtnText.text = string.Format(TDLanguageTable.Get("UI_ShaChongJi"), addamount * 2);
                    }
                    else
                    {
                        m_PromptText.text = TDLanguageTable.Get("UI_ADD_Potion_Str");
                        m_AddToolBtnText.text = TDLanguageTable.Get("UI_Add_Ten_Potion");
                    }
                    m_ToolImg.sprite = BlackBox.GetToolIconByType(ToolsData.ToolsType.Potion);

                }


            }

            // The ad is offset by the absolute anchored y of its own RectTransform. For example,
            // an anchored y of -120 gives a height of 120.
            int height = Mathf.Abs((int)this.m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, height, TaurusXAdSdk.Api.AdPosition.Top);
            // A click on the mix-view ad reaches OnClickMixView, which hides the ad and closes the
            // panel.
            this.RegisterEvent(SDKEventID.OnMixViewViewClicked, this.OnClickMixView);


            //防误触
            m_CloseBtn.interactable = false;
            //倒计时
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
            // OnCloseTick receives a count on each tick. The label starts at the full duration and
            // is lowered from there.
            m_CloseTimer = TMonoSingleton<Timer>.S.Post2Really(OnCloseTick, 1f, m_CloseDuration);
            m_TxtClose.text = m_CloseDuration.ToString();
        }


        private void OnCloseTick(int count)
        {
            // With a duration of 3, count 1 shows 2 and count 2 shows 1. At count 3 the value
            // reaches 0, so the label clears, the button unlocks and the timer is cancelled.
            // Mathf.Max keeps counts above the duration at 0.
            var time = Mathf.Max(0, m_CloseDuration - count);

            if (time <= 0)
            {
                if (m_TxtClose != null)
                {
                    m_TxtClose.text = "";
                }
                m_CloseBtn.interactable = true;
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);

                m_CloseTimer = -1;
            }
            else
            {
                if (m_TxtClose != null)
                {
                    m_TxtClose.text = time.ToString();
                }
            }
        }

        private void OnClickMixView(int key, params object[] args)
        {
            // Hides the ad before closing so it does not stay on screen after the panel is gone.
            m_AdView.HideAd();
            XXLCallBack();   
        }

        private void XXLCallBack()
        {
            CloseSelfPanel();
        }
        private void OnAddToolBtnClick()
        {
            // The analytics event is sent right after the ad is requested, whether or not it is
            // watched: "6" in accept mode, "4" otherwise.
            TSingleton<ADShowControl>.S.ShowIncentiveAD(OnLookADSuccessCallBack, "Reward", null, "Reward0");
            if (isAcceptTool == 1)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(Define.ShowAD, "6");
            }
            else
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent(Define.ShowAD, "4");
            }
        }


        /// <summary>
        /// 函数作用：看视频成功回调
        /// 函数细节：并回收自己的panel
        /// 创建时间：2022-5-17
        /// </summary>
        private void OnLookADSuccessCallBack()
        {
            Debug.Log("观看广告成功");
            if (isAcceptTool == 1)
            {
                // Row 5 (potion) is the fallback for any type other than kettle or fertilizer.
                int wheelId = 5;
                if (m_ToolsType == ToolsData.ToolsType.Kettle)
                {
                    wheelId = 3;
                }
                else if (m_ToolsType == ToolsData.ToolsType.Fertilizer)
                {
                    wheelId = 1;
                }
                // Grants the doubled figure shown on the button.
                int addAmount = TDCreditWheelTable.GetData(wheelId).amount * 2;

                TSingleton<GameDataMgr>.S.GetToolsData().AddToolByType(m_ToolsType, addAmount);
            }
            else
            {
                // The fixed ten-item grant matches the "Add_Ten" button text.
                TSingleton<GameDataMgr>.S.GetToolsData().AddToolByType(m_ToolsType, 10);
            }
            

            // The panel closes first and the ad is hidden after, on the same call.
            CloseSelfPanel();

            m_AdView.HideAd();


        }

        private void OnCloseBtnClick()
        {
            // Reopens the wheel panel before hiding when this popup was opened from it.
            if (isWheelPanelJump == 1)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WheelPanel, null);
            }
            // Hides with an animation. OnPanelHideComplete then finishes with CloseSelfPanel.
            HideSelfWithAnim();

            m_AdView.HideAd();
        }

        protected override void OnClose()
        {
            base.OnClose();

            // Cancels a countdown still pending on close, so OnCloseTick does not keep running for
            // a closed panel.
            if (m_CloseTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CloseTimer);
                m_CloseTimer = -1;
            }
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

    }
}
