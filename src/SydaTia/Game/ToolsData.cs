/*
 * Counts the player's tools, with one entry per ToolsType, and keeps a daily use counter. The
 * defaults give Kettle, Fertilizer and Potion a count of 10 each. Adding and using tools change an
 * existing entry, send OnToolsCountUpdate and mark the data dirty, and DailyRefreshMgr calls
 * ResetInfoInSecondDay on each new day.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class ToolsData : DataDirtyHandler, IResetHandler
    {
        public enum ToolsType
        {
            Kettle,
            Fertilizer,
            Potion
        }

        [Serializable]
        public class ToolsDataItem
        {
            public ToolsType toolsType;
            public int count;

            public ToolsDataItem()
            { }

            public ToolsDataItem(ToolsType type, int count)
            {
                toolsType = type;
                this.count = count;
            }

        }
        public List<ToolsDataItem> dataList = new List<ToolsDataItem>();
        public int m_UseToolCount = 0;
        public void SetDefaultValue()
        {
            dataList.Clear();
            string[] allType = Enum.GetNames(typeof(ToolsType));
            for (int i = 0; i < allType.Length; i++)
            {
                ToolsType type = (ToolsType)Enum.Parse(typeof(ToolsType), allType[i]);
                dataList.Add(new ToolsDataItem(type, 10));
            }
            SetDataDirty();
        }

        public void AddToolByType(ToolsType tt, int count)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].toolsType == tt)
                {
                    // Only existing entries change; a type with no entry, as after OnReset, is
                    // ignored and no event is sent.
                    dataList[i].count += count;
                    TSingleton<EventSystem>.S.Send(EventID.OnToolsCountUpdate);
                    SetDataDirty();
                    return;
                }
            }
        }

        public bool UseToolByType(ToolsType toolsType)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].toolsType == toolsType)
                {
                    // Uses one tool per call and never goes below zero; returns false at zero or
                    // when the type has no entry.
                    if (dataList[i].count > 0)
                    {
                        dataList[i].count--;
                        TSingleton<EventSystem>.S.Send(EventID.OnToolsCountUpdate);
                        TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UseTool", m_UseToolCount.ToString());
                        SetDataDirty();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        public void ResetInfoInSecondDay()
        {
            // Only the daily counter is cleared; tool counts are kept.
            m_UseToolCount = 0;
            SetDataDirty();
        }

        public int GetToolCountByType(ToolsType tt)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].toolsType == tt)
                {
                    return dataList[i].count;
                }
            }
            // A type with no entry reads as zero.
            return 0;
        }

        /// <summary>
        /// 判断工具数量有没有到0
        /// </summary>
        /// <returns></returns>
        public bool IsHaveToolCountIsNull()
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                // True as soon as any tool is at zero or below; an empty list gives false.
                if (dataList[i].count <= 0)
                {
                    return true;                    
                }
            }
            return false;
        }



        //重置数据
        public void OnReset()
        {
            // Clears all entries, so counts read as 0 and AddToolByType has nothing to add to
            // until SetDefaultValue rebuilds the list.
            dataList.Clear();
            SetDataDirty();
        }
    }
}
