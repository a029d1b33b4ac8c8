/*
 * Detects a change of calendar day and runs the daily reset: Init loads the last handled day from
 * PlayerPrefs, then starts a timer whose callback compares that day with today.
 */
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class DailyRefreshMgr : TSingleton<DailyRefreshMgr>
    {
        private string m_LastDayKey = "DailyRefresh_LastDayKey";
        /// <summary>
        /// Day of year (1 to 366) that was last handled; -1 means none, so the first check after a
        /// fresh install always counts as a new day.
        /// </summary>
        private int m_LastDay = -1;

        public void Init()
        {
            Load();
            StartDateChecker();
        }

        public void Update()
        {

        }

        private void Load()
        {
            m_LastDay = PlayerPrefs.GetInt(m_LastDayKey, -1);
        }

        private void Save()
        {
            PlayerPrefs.SetInt(m_LastDayKey, m_LastDay);
        }

        private void StartDateChecker()
        {
            TMonoSingleton<Timer>.S.Post2Really(OnPassDayEvent, 10, -1);
        }

        private void OnPassDayEvent(int count)
        {
            int today = DateTime.Today.DayOfYear;

            // Example: with 45 stored and today 46, the new day is saved first, then player and
            // tool daily info are reset and OnDayRefresh is sent.
            if (m_LastDay != today)
            {
                m_LastDay = today;
                Save();
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().ResetInfoInSecondDay();
                TSingleton<GameDataMgr>.S.GetToolsData().ResetInfoInSecondDay();
                TSingleton<EventSystem>.S.Send(EventID.OnDayRefresh);
            }
        }
    }
}
