/*
 * Runs a jackpot draw over a fixed set of reward slots. StartDraw picks a random reward id and
 * shows a cover image. The cover is then either animated across the slots by a coroutine or, in
 * test mode, the draw ends at once; EndDraw then grants the reward according to its configured
 * type. The caller's callback is stored and fired once, when the result popup opens, when a coin
 * result comes back through OnJackPotActDone, or when the credit request times out. Init must run
 * before StartDraw, because it registers those events and initialises the slot items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TDCreditJackpotItemTable = SydaTia.Game.TDCreditJackpotItemTable;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditDrawGroup : MonoBehaviour
    {
        [SerializeField]
        Image m_CoverImg;

        [SerializeField]
        List<CreditDrawItemBase> m_RwdItemList = new List<CreditDrawItemBase>();
        /// <summary>
        /// Reward id drawn for the current round. It indexes the jackpot item table and is also
        /// passed to the popup panel.
        /// </summary>
        int m_RwdId;
        /// <summary>
        /// False only between StartDraw and EndDraw; IsDrawStop reports it.
        /// </summary>
        bool m_DrawStop = true;
        /// <summary>
        /// Its count sets how many steps the last, slower pass of the cover animation takes.
        /// </summary>
        List<Transform> m_ChooseList = new List<Transform>();
        /// <summary>
        /// Used as the modulus that maps the reward id to the length of the final animation pass.
        /// </summary>
        const int REWARD_TOTAL_NUM = 8;
        /// <summary>
        /// Caller's completion action. CallBack clears it after one call, so a second trigger in
        /// the same draw does nothing.
        /// </summary>
        System.Action m_Callback;
        SydaTia.Game.CreditJackpotData m_SaveData;
        AbstractPanel m_ParentPanel;
        bool m_IsTest;

        public void Init(AbstractPanel _parentPanel, bool _istest = false)
        {
            m_IsTest = _istest;
            m_ParentPanel = _parentPanel;
            m_ParentPanel.RegisterEvent<CreditEventID>(CreditEventID.OnJackPotActDone, AddCoinReward);
            _parentPanel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditRequestTimeout, OnCreditRequestTimeout);
            InitItems();
        }

        /// <summary>
        /// Acts only while a draw's callback is pending. It ends the draw without a reward: the
        /// draw is counted as drawn, the current draw count is lowered and the cover is hidden.
        /// </summary>
        void OnCreditRequestTimeout(int key,params object[] param) 
        {
            if(m_Callback !=null)
            {
                CallBack();
                DataClassHandler<SydaTia.Game.CreditJackpotData>.data.AddDrawnCount(1);
                DataClassHandler<SydaTia.Game.CreditJackpotData>.data.SubCurrentDrawCount();
                m_CoverImg.gameObject.SetActive(false);
                m_Callback = null;
            }
        }

        /// <summary>
        /// Moves the cover over every slot three times at 0.05 s per step, then over the first
        /// m_ChooseList.Count slots at 0.1 s per step, and ends the draw after a further 0.1 s.
        /// With 8 slots and reward id 3, the run takes 24 × 0.05 + 4 × 0.1 + 0.1 = 1.7 s.
        /// </summary>
        IEnumerator CoverImgMove()
        {
            for (int i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }
            for (int i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }
            for (int i = 0; i < m_RwdItemList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.05f);
            }
            for (int i = 0; i < m_ChooseList.Count; i++)
            {
                m_CoverImg.transform.position = m_RwdItemList[i].transform.position;
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            EndDraw();
        }

        int GetRwdId()
        {
            return TSingleton<CreditJackpotMgr>.S.GetRandomDrawId();
        }

        void ResetChooseList()
        {
            m_ChooseList.Clear();
            // The length is (m_RwdId + 1) mod 8. Reward id 3 gives 4 entries, while reward id 7
            // gives 0, so the final pass is skipped. The list reads m_RwdItemList from index 0, so
            // that list needs at least this many slots.
            for (int i = 0; i < (m_RwdId+1)%REWARD_TOTAL_NUM; i++)
            {
                m_ChooseList.Add(m_RwdItemList[i].transform);
            }
        }
        void CheckAddReward()
        {
            // The saved jackpot data is fetched on the first reward and reused for later ones.
            if (m_SaveData == null) 
            {
                m_SaveData = DataClassHandler<SydaTia.Game.CreditJackpotData>.data;
            }
            var item = TDCreditJackpotItemTable.GetData(m_RwdId);
            switch (item.type.GetStringEnum<PropertyType>())
            {
                case PropertyType.Coin:
                    // Coin rewards are only submitted to the server here. The cover, the callback
                    // and the popup are handled later, either when OnJackPotActDone reaches
                    // AddCoinReward or by the timeout handler.
                    TSingleton<CreditServerMgr>.S.MissionSubmit(item.portId,0,0,1);
                    break;
                case PropertyType.CoinBagPiece:
                    m_SaveData.AddCoinBagPiece(item.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditJackpotPopPanel,m_RwdId);
                    break;
                // Both piece types add phone chips and count one more hit on the drawn item, but
                // only if the saved data has an entry for that item.
                case PropertyType.IphonePiece:
                case PropertyType.TvPiece:
                    m_SaveData.AddPhoneChips(item.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    m_SaveData.GetSingleDrawItemData(item.id)?.AddOneTime();
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditJackpotPopPanel, m_RwdId);
                    break;
                case PropertyType.IphoneSuperPiece:
                case PropertyType.TvSuperPiece:
                    m_SaveData.AddSuperPhoneChips(item.amount);
                    m_CoverImg.gameObject.SetActive(false);
                    m_SaveData.GetSingleDrawItemData(item.id)?.AddOneTime();
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditJackpotPopPanel, m_RwdId);
                    break;
                // Game token rewards go to the game through the same event as a game token holder.
                case PropertyType.GameToken:
                    TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditAddGameToken, item.amount.ToString());
                    m_CoverImg.gameObject.SetActive(false);
                    CallBack();
                    TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditJackpotPopPanel, m_RwdId);
                    break;
            }
        }

        /// <summary>
        /// The stop flag is set before the reward is granted, so IsDrawStop is already true while
        /// the reward handlers run.
        /// </summary>
        void EndDraw()
        {
            m_DrawStop = true;
            CheckAddReward();
            if (m_IsTest)
            {
                TSingleton<EventSystem>.S.Send(CreditEventID.CreditRefreshDrawTestDatas, m_RwdId);
            }
        }

        /// <summary>
        /// Fires the stored callback at most once per draw by clearing it after the call.
        /// </summary>
        void CallBack()
        {
            if (m_Callback != null) 
            {
                m_Callback();
                m_Callback = null;
            }
        }

        /// <summary>
        /// Handles the server's coin result, where args[0] is the item id and args[1] the coin
        /// amount. With fewer than two arguments, or an item id that has no achievement config, the
        /// cover and the callback are left as they are.
        /// </summary>
        void AddCoinReward(int key,params object[] args) 
        {
            if (args != null && args.Length >1)
            {
                string itemId = args[0].ToString();
                string coin = args[1].ToString();
                var data = TDCreditJackpotItemTable.GetAchievementConf(itemId);
                if (data == null) 
                {
                    return;
                }
                m_CoverImg.gameObject.SetActive(false);
                CallBack();
                TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditJackpotPopPanel,m_RwdId, itemId,coin);
                if (m_IsTest)
                {
                    TSingleton<EventSystem>.S.Send(CreditEventID.CreditRefreshDrawTestDatas, m_RwdId);
                }
            }
        }
        /// <summary>
        /// A null callback keeps any callback still stored from an earlier draw.
        /// </summary>
        public void StartDraw(System.Action _callback)
        {

            m_RwdId = GetRwdId();
            m_DrawStop = false;
            ResetChooseList();
            if (_callback != null)
            {
                m_Callback = _callback;
            }
            m_CoverImg.gameObject.SetActive(true);
            if (m_IsTest)
            {
                EndDraw();
            }
            else
            {
                StartCoroutine(CoverImgMove());
            }
        }

        /// <summary>
        /// True when no draw is running, including before the first draw.
        /// </summary>
        public bool IsDrawStop()
        {
            if (m_DrawStop)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initialises one slot per row of the jackpot item table and gives each slot its index.
        /// m_RwdItemList must therefore hold at least as many entries as the table has rows.
        /// </summary>
        void InitItems()
        {
            for (int i = 0; i < TDCreditJackpotItemTable.count; i++)
            {
                m_RwdItemList[i].Init(m_ParentPanel,  i, m_IsTest);
            }
        }
    }
}
