/*
 * A guide step that highlights a UI node and finishes after the player clicks it a set number of
 * times. OnStart only subscribes to GuideDelayStart. When that event carries this step's id,
 * StartCommand finds the node, makes sure it has a Button when clicks are needed, attaches a click
 * listener and opens the guide panel over it. OnFinish picks which listener to detach by the same
 * click-count rule, so NeedClickTime must not change between start and finish.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideNotClickBtnCommond : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder;
        private bool m_NeedShowWorldGuidePanel;
        private Button GuideBtn;
        //引导需要点击的次数
        private int NeedClickTime = 1;
        private int m_ClickTime = 0;

        //UI坐标转换偏移值
        private Vector3 m_UIChangeOffset = Vector3.zero;
        private string m_MethodName = "";

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                // With no parameters the finder stays unset and NeedClickTime keeps its default of
                // 1.
                return;
            }
            try
            {
                m_Finder = pv[0] as IUINodeFinder;
                if (pv.Length > 1)
                {
                    // A second parameter that isn't a string makes the cast throw; the exception
                    // is caught and logged, and the finder read just before is kept.
                    NeedClickTime = Helper.String2Int((string)pv[1]);
                }
            } 
            catch (System.Exception ex)
            {
                Log.e(ex);
            }
        }

        protected override void OnStart()
        {
            TSingleton<EventSystem>.S.Register(EventID.GuideDelayStart, StartCommand);
            Debug.Log("gui commond 开始");
        }

        protected override void OnFinish(bool forceClean)
        {
            if (GuideBtn != null)
            {
                if (NeedClickTime != 0)
                {
                    if (NeedClickTime == 1)
                    {
                        GuideBtn.onClick.RemoveListener(OnGuideBtnClick);
                    }
                    else
                    {
                        GuideBtn.onClick.RemoveListener(OnGuideBtnClickTimes);
                    }
                }
               
                if(m_NeedShowWorldGuidePanel)
                {
                    TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.WorldGuideClickPanel);
                }
            }
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.MyGuidePanel);
            TSingleton<EventSystem>.S.UnRegister(EventID.GuideDelayStart, StartCommand);
            m_ClickTime = 0;
        }

        void StartCommand(int key, params object[] param)
        {        
            // Only an event whose first parameter equals this step's id goes on; any other id is
            // logged and ignored.
            if (param.Length <= 0 || guideStep.stepID != (int)param[0])
            {
                Log.e("不满足条件无法开启"+ guideStep.stepID);
                return;
            }
            if (m_NeedShowWorldGuidePanel)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WorldGuideClickPanel, m_MethodName);
            }
            RectTransform node = m_Finder.FindNode(false) as RectTransform;
            if (node == null)
            {
                Log.e("引导按钮为空"+guideStep.stepID);
                // A missing node ends the step at once, through the same path as a click.
                OnGuideBtnClick();
                return;
            }

            GuideBtn = node.GetComponent<Button>();
            if (GuideBtn == null)
            {
                if (NeedClickTime != 0)
                {
                    // A Button is added only when clicks are required, so with NeedClickTime 0 and
                    // no Button on the node, GuideBtn stays null.
                    GuideBtn = node.gameObject.AddComponent<Button>();
                }
            }
            //World GuidePanel IS Show
            if (m_NeedShowWorldGuidePanel && m_UIChangeOffset != Vector3.zero)
            {
                // The UI camera comes from the UIRoot object, and the main camera is used when
                // that has none.
                Camera uicamera = GameObject.Find("UIRoot").GetComponent<UIRoot>().uiCamera;
                if (uicamera == null)
                {
                    uicamera = Camera.main;
                }
                GameExtensions.ScenePosition2UIPosition(Camera.main, uicamera, m_UIChangeOffset, GuideBtn.transform);
            }

            if (NeedClickTime != 0)
            {
                if (NeedClickTime == 1)
                {
                    GuideBtn.onClick.AddListener(OnGuideBtnClick);
                }
                else
                {
                    GuideBtn.onClick.AddListener(OnGuideBtnClickTimes);
                }
            }

            if (NeedClickTime != 0)
            {
                // The last flag passed to the guide panel is true exactly when clicks are
                // required.
                TSingleton<UIMgrExtend>.S.OpenMyGuidePanel(node, guideStep.stepID, true);
            }
            else {
                TSingleton<UIMgrExtend>.S.OpenMyGuidePanel(node, guideStep.stepID, false);
            }
        }

        void OnGuideBtnClick()
        {
            FinishStep();
        }

        void OnGuideBtnClickTimes()
        {
            m_ClickTime++;
            // Example: with NeedClickTime 3, the first two clicks are only counted and the third
            // finishes the step; OnFinish sets the counter back to 0.
            if (m_ClickTime >= NeedClickTime)
            {
                FinishStep();
            }
        }

    }
}
