/*
 * Root save record for the game. It owns the player, tree, tool, fruit, seed and task sub-records,
 * a last-offline timestamp and a lifetime ad count. A new save is built by InitWithEmptyData.
 * After a load, OnDataLoadFinish recreates the tree, tool, fruit, seed and task sub-records with
 * defaults if any is null. It then hands this record's dirty recorder to every sub-record, so
 * their changes are marked for saving. SetLastOfflineTime stamps the current time, and
 * GetTotalOfflineTime measures the seconds elapsed since that stamp.
 */
using System;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class GameData:IDataClass
    {
        #region 实例数据

        public PlayerInfoData playerInfoData;
        public TreeData treeData;
        public ToolsData toolData;
        public FruitData m_FruitData;
        public SeedData m_SeedData;
        public TaskData m_TaskData;
        /// <summary>
        /// "0" means no offline time has been recorded yet. Otherwise it holds a DateTime in
        /// invariant-culture text form.
        /// </summary>
        public string m_OfflineTime;
        public int LifetimeAdCount;

        #endregion

        public GameData()
        {
            // Attaches the shared dirty recorder from GameDataHandler to this record as soon as it
            // is constructed.
            SetDirtyRecorder(GameDataHandler.s_DataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            
            playerInfoData = new PlayerInfoData();
            playerInfoData.SetDefaultValue();
            treeData = new TreeData();
            treeData.SetDefaultValue();
            toolData = new ToolsData();
            toolData.SetDefaultValue();
            m_FruitData = new FruitData();
            m_FruitData.SetDefaultValue();
            m_SeedData = new SeedData();
            m_SeedData.SetDefaultValue();
            m_TaskData = new TaskData();
            m_TaskData.SetDefaultValue();

            // "0" is the value GetTotalOfflineTime checks for; with it, the first run reports zero
            // offline seconds.
            m_OfflineTime = "0";
            LifetimeAdCount = 0;
        }

        public override void OnDataLoadFinish()
        {
            // The player record is expected to be present in loaded data; the sub-records below
            // are instead recreated with defaults when absent.
            playerInfoData.SetDirtyRecorder(m_Recorder);
            
            if (treeData == null)
            {
                treeData = new TreeData();
                treeData.SetDefaultValue();
            }
            treeData.SetDirtyRecorder(m_Recorder);
            
            if (toolData == null)
            {
                toolData = new ToolsData();
                toolData.SetDefaultValue();
            }
            toolData.SetDirtyRecorder(m_Recorder);

            if (m_FruitData == null)
            {
                m_FruitData = new FruitData();
                m_FruitData.SetDefaultValue();
            }
            m_FruitData.SetDirtyRecorder(m_Recorder);

            if (m_SeedData == null)
            {
                m_SeedData = new SeedData();
                m_SeedData.SetDefaultValue();
            }
            m_SeedData.SetDirtyRecorder(m_Recorder);

            if (m_TaskData == null)
            {
                m_TaskData = new TaskData();
                m_TaskData.SetDefaultValue();
            }
            m_TaskData.SetDirtyRecorder(m_Recorder);
            
            // A missing timestamp becomes "not recorded" rather than staying null, because
            // GetTotalOfflineTime calls Equals on it.
            if(m_OfflineTime == null)
            {
                m_OfflineTime = "0";
            }
        }

        public void SetLastOfflineTime()
        {            
            // Stored with the invariant culture's format and read back with it, so a change of
            // device language between sessions still reads.
            m_OfflineTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            SetDataDirty();
        }
        
        public double GetTotalOfflineTime()
        {
            double time = 0;

            if (!m_OfflineTime.Equals("0"))
            {
                // A time saved in the device's own format by an earlier version is read with it.
                DateTime lastOfflineTime;
                if (!DateTime.TryParse(m_OfflineTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastOfflineTime))
                {
                    // Convert.ToDateTime parses with the current culture and throws a
                    // FormatException if the text fits neither format.
                    lastOfflineTime = Convert.ToDateTime(m_OfflineTime);
                }
                // Example: stamped at 10:00:00 and read at 10:45:00, this gives 2700 seconds. If
                // the clock has moved back past the stamp, the result is negative.
                TimeSpan totalOfflineTime = DateTime.Now - lastOfflineTime;
                time = totalOfflineTime.TotalSeconds;
            }

            return time;
        }

        /// <summary>
        /// Returns the new total, e.g. 4 after the fourth call on a new save.
        /// </summary>
        public int AddLifetimeAdCount()
        {
            LifetimeAdCount++;
            SetDataDirty();
            return LifetimeAdCount;
        }
    }
}
