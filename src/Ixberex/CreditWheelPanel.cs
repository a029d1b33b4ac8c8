/*
 * Shows a prize wheel panel alongside an ad view. Opening the panel builds one wheel item per
 * wheel table row, spaced evenly around the parent, and shows the current spin count and points. A
 * click on the wheel spends one chance, picks a target id and tweens the item parent so the target
 * comes to rest at the top. When the spin completes, the reward is granted either as a tool or
 * through a named handler, and the panel closes. While a spin runs, back, close and ad clicks are
 * ignored.
 */
using System;
using System.Collections.Generic;
using DG;
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using TaurusXAdSdk.Api;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditWheelPanel : AbstractPanel
    {
        [SerializeField]
        Button m_BtnWheel;

        [SerializeField]
        Button m_BtnBack;

        [SerializeField]
        GameObject m_ObjItemBase;

        [SerializeField]
        Transform m_TrsItemParent;

        [SerializeField]
        Text m_TxtPts;

        [SerializeField]
        Text m_TxtWheelCount;

        [SerializeField]
        Button m_CloseBtn;

        /// <summary>
        /// Set for the length of a spin. It blocks a second spin and the back and close buttons
        /// until the tween completes.
        /// </summary>
        bool m_IsWheeling;
        int m_RewardId;
        /// <summary>
        /// Angle in degrees added to every item's rotation and subtracted from the spin target, so
        /// item placement and landing stay aligned.
        /// </summary>
        float m_Offset = 0;
        List<GameObject> m_ObjItems = new List<GameObject>();
        /// <summary>
        /// Number of wheel slots; OnUIInit replaces it with the wheel table's row count.
        /// </summary>
        int m_WheelPiece = 6;
        [SerializeField] AdMixViewView m_AdView;
        /// <summary>
        /// Static, so it is shared across panel instances. It is set true when the close button
        /// closes the panel and false after a spin completes.
        /// </summary>
        public static bool isClickBtnClose = true;
        protected override void OnUIInit()
        {
            Debug.Log("转盘初始化");
            m_BtnBack.onClick.AddListener(OnClickBack);
            m_BtnWheel.onClick.AddListener(OnClickWheel);
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_WheelPiece = TDCreditWheelTable.count;
            Debug.Log("轉盤個數："+m_WheelPiece);
            m_AdView.BindAdInterface("MainMixView");
        }

        private void OnCloseBtnClick()
        {
            if (m_IsWheeling)
            {
                return;
            }
            isClickBtnClose = true;
            CloseSelfPanel();
            m_AdView.HideAd();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel(UIID.CreditCoinBarPanel);
            RegisterEvent(CreditEventID.OnCreditPtUpdate, UpdateWheelCount);
            InitWheelContent();
            UpdateWheelCount(0);
            
            // The ad is placed from the top at the absolute vertical anchored offset of the ad
            // view, truncated to an integer.
            var y = Mathf.Abs((int)m_AdView.GetComponent<RectTransform>().anchoredPosition.y);
            m_AdView.ShowAd(0, y, AdPosition.Top);
            RegisterEvent(SDKEventID.OnMixViewViewClicked, OnClickMixView);
        }
        private void XXLCallBack() {
            OpenRewardPanel();
            CloseSelfPanel();
        }
        
        private void OpenRewardPanel() {
        }

        /// <summary>
        /// Clicking the mixed ad view hides the ad and closes this panel, unless a spin is running.
        /// </summary>
        void OnClickMixView(int key, params object[] args)
        {
            if (m_IsWheeling)
            {
                return;
            }
            m_AdView.HideAd();
            XXLCallBack();
        }
        /// <summary>
        /// Destroys the wheel items, so the next OnPanelOpen can build them again without
        /// duplicates.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            m_ObjItems.ForEach(p => 
            {
                Destroy(p);
            });
            m_ObjItems.Clear();
        }
        /// <summary>
        /// 初始化转盘上的物体和奖励
        /// </summary>
        void InitWheelContent()
        {
            // Slots are 360 / count degrees apart. With 6 rows, item i sits at 60·i degrees plus
            // m_Offset.
            float itemRot = (360f / m_WheelPiece);
            for (int i = 0; i < m_WheelPiece; i++)
            {
                // Rows are read by index, so the table's list order is the slot order.
                TDCreditWheel rewardItem = TDCreditWheelTable.dataList[i];
                GameObject item = Instantiate(m_ObjItemBase, m_TrsItemParent);
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation  = Quaternion.Euler(new Vector3(0,0,(itemRot*i)+m_Offset));
                item.GetComponent<CreditWheelItemBase>().UpdateItem(this, rewardItem, i);
                m_ObjItems.Add(item);
            }
        }

        void UpdateWheelCount(int key,params object[] args)
        {
            m_TxtWheelCount.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.wheelData.chance);
            m_TxtPts.text = string.Format("{0}:\n{1}", TDCreditLanguageTable.GetFormat("points_yourpoints"), DataClassHandler<CreditLocalData>.data.strPt);
        }

        void OnClickBack()
        {
            if (!m_IsWheeling)
            {
                CloseSelfPanel();
                m_AdView.HideAd();
            }
        }

        void OnClickWheel()
        {
            Debug.Log("转盘点击"+m_IsWheeling);
            if (m_IsWheeling)
            {
                return;
            }
            // CalcWheelChance(1) decides whether one spin may start; only a true result refreshes
            // the counts and starts the spin.
            if (DataClassHandler<CreditLocalData>.data.wheelData.CalcWheelChance(1))
            {
                UpdateWheelCount(0);
                GoWheeling(true);
            }
        }

        void GoWheeling(bool free = true)
        {
            m_IsWheeling = true;
            float itemRot = (360f / m_WheelPiece);
            m_RewardId = TSingleton<CreditWheelMgr>.S.GetRandomTarId();
            Log.i(m_RewardId);
            float lastZ = m_TrsItemParent.eulerAngles.z;
            // The target z is 360 times a random 4 to 6 full turns, minus the target's slot angle
            // and m_Offset, so slot m_RewardId stops at zero degrees. With 6 slots, target 2 and 5
            // turns, the target is 1800 − 120 − 0 = 1680 degrees, reached over 4.5 s.
            m_TrsItemParent.DORotate(new Vector3(0, 0, 360 * UnityEngine.Random.Range(4, 7)-(m_RewardId*itemRot)-m_Offset), 4.5f, RotateMode.FastBeyond360).OnUpdate(()=> 
            {
                float nowZ = m_TrsItemParent.eulerAngles.z;
                float deltaZ = 0;
                // Computes the forward angle turned since lastZ and adds 360 when eulerAngles
                // wraps past zero; for example, lastZ 350 and nowZ 10 give 20.
                if (nowZ >= lastZ)
                {
                    deltaZ = nowZ - lastZ;
                }
                else
                {
                    deltaZ = 360f - lastZ + nowZ;
                }

                // lastZ only advances once the wheel has turned at least 35 degrees past it.
                if (deltaZ >= 35)
                {
                    lastZ = m_TrsItemParent.eulerAngles.z;
                }
            }).OnComplete(()=> 
            {
                // The flag is cleared before OnWheelComplete runs, because that method closes the
                // panel through OnCloseBtnClick, which returns early while a spin is flagged.
                m_IsWheeling = false;
                OnWheelComplete();
            }).SetEase(DG.Tweening.Ease.InOutCubic);
        }

        void OnWheelComplete()
        {
            m_AdView.HideAd();
            // Ids 1, 3 and 5 are tool rewards granted by AddTools. Any other id goes to the
            // handler named in its table row, but only when its amount is positive, and that path
            // also shows an interstitial ad.
            if (!AddTools(m_RewardId))
            {
                var data = TDCreditWheelTable.GetData(m_RewardId);
                if (data.amount > 0)
                {
                    data.handlerName.CreateHandler<CreditWheelHandler>().Handle(data.amount, m_RewardId);
                    AdDisplayer.Builder().SetPlacementID("MainInter").Show("CreditWheelInter");
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "5");
                }
                UpdateWheelCount(0);
            }
            // Closing through OnCloseBtnClick sets isClickBtnClose to true, so it is set to false
            // right after to mark a close caused by a finished spin.
            OnCloseBtnClick();
            CreditWheelPanel.isClickBtnClose = false;
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("WheelTime", DataClassHandler<CreditLocalData>.data.wheelData.totalWheelCount.ToString());
        }

        bool AddTools(int rewardId)
        {
            // The mapping from id to tool is fixed in code: 1 is fertilizer, 3 is kettle and 5 is
            // potion. The amount comes from the table row for that id.
            if (rewardId == 1 || rewardId == 3 || rewardId == 5)
            {
                ToolsData.ToolsType tp = ToolsData.ToolsType.Fertilizer;
                int amount = 0;
                if(rewardId == 1)
                {
                    tp = ToolsData.ToolsType.Fertilizer;
                }
                else if (rewardId == 3)
                {
                    tp = ToolsData.ToolsType.Kettle;
                }
                else if (rewardId == 5)
                {
                    tp = ToolsData.ToolsType.Potion;
                }
                amount = TDCreditWheelTable.GetData(rewardId).amount;

                TSingleton<GameDataMgr>.S.GetToolsData().AddToolByType(tp, amount);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.AddToolsPanel, null, (int)tp, 1, 1);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADShow", "6");
                return true;
            }
            return false;
        }
    }
}
