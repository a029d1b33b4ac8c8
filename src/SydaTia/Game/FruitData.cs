/*
 * Stores how many fruits the player holds for each tree type, in a list that has at most one entry
 * per type. Adding merges into an existing entry or appends a new one, and reducing removes an
 * entry once its count falls to zero. Each change sends OnFruitChange and marks the data dirty.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class FruitData : DataDirtyHandler, IResetHandler
    {
        [Serializable]
        public class FruitDataItem
        {
            public TreeType m_TreeType;
            public int count;
            public FruitDataItem()
            { }
            public FruitDataItem(TreeType tt, int count)
            {
                m_TreeType = tt;
                this.count = count;
            }

            public bool ReduceCount(int count)
            {              
                // All or nothing: with a count of 5, reducing by 3 leaves 2 and returns true,
                // while reducing by 7 leaves 5 and returns false.
                if (this.count >= count)
                {
                    this.count -= count;
                    return true;
                }
                return false;              
            }
        }

        public List<FruitDataItem> dataList = new List<FruitDataItem>();

        public void SetDefaultValue()
        {
            dataList.Clear();
        }

        public List<FruitDataItem> GetAllFruitData()
        {
            return dataList;
        }

        public void AddFruitByType(TreeType tt, int count)
        {
            bool findSameType = false;
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].m_TreeType == tt)
                {
                    dataList[i].count += count;
                    findSameType = true;
                    break;
                }
            }
            if (!findSameType)
            {
                dataList.Add(new FruitDataItem(tt, count));
            }
            TSingleton<EventSystem>.S.Send(EventID.OnFruitChange);
            SetDataDirty();
        }

        public bool ReduceFruitByType(TreeType tt, int count)
        {
            FruitDataItem item = GetDataByType(tt);
            if (item != null)
            {
                bool isReduceSuccess = item.ReduceCount(count);
                // Runs whether or not the reduction succeeded, so the event and dirty mark also
                // follow a failed attempt; an entry with 3 reduced by 3 reaches 0 and is removed.
                if (item.count <= 0)
                {
                    dataList.Remove(item);
                }
                TSingleton<EventSystem>.S.Send(EventID.OnFruitChange);
                SetDataDirty();
                return isReduceSuccess;
            }
            // With no entry for this type there is nothing to take, and no event is sent.
            return false;
        }

        private FruitDataItem GetDataByType(TreeType tt)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].m_TreeType == tt)
                {
                    return dataList[i];
                }
            }
            return null;
        }

        public int GetFruitCountByType(TreeType tt)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].m_TreeType == tt)
                {
                    return dataList[i].count;
                }
            }
            // Types with no entry, including removed ones, count as zero.
            return 0;
        }
        //重置数据
        public void OnReset()
        {
            dataList.Clear();
            SetDataDirty();
        }

    }
}
