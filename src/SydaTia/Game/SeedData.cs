/*
 * Keeps the lock state of every seed type and works out which seed unlocks next. The defaults give
 * one locked entry per TreeType, in enum value order, with the first entry unlocked. AddSeedType
 * unlocks a type, or appends it unlocked, and marks the data dirty. GetNextUnlockSeed searches the
 * player level table for the nearest higher level that names a fruit, and NextUnlockSeedInfo pairs
 * that tree type with its level.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class SeedData : DataDirtyHandler, IResetHandler
    {
        [Serializable]
        public class SeedDataItem
        {
            public TreeType m_SeedType;
            public TreeLockType m_LockType;
            public SeedDataItem()
            {}

            public SeedDataItem(TreeType tt, TreeLockType lockType)
            {
                m_SeedType = tt;
                m_LockType = lockType;
            }
        }

        public List<SeedDataItem> seedDataList = new List<SeedDataItem>();

        public void SetDefaultValue()
        {
            seedDataList.Clear();

            string[] allType = Enum.GetNames(typeof(TreeType));
            for (int i = 0; i < allType.Length; i++)
            {
                // Each name is parsed back to its enum value, which gives one entry per named
                // constant.
                TreeType tt = (TreeType)Enum.Parse(typeof(TreeType), allType[i]);              
                seedDataList.Add(new SeedDataItem(tt, TreeLockType.Lock));
            }
            //第一个种子默认开启
            if (seedDataList.Count > 0)
            {
                seedDataList[0].m_LockType = TreeLockType.UnLock;
            }
        }

        public List<SeedDataItem> GetUnLockSeed()
        {
            List<SeedDataItem> result = new List<SeedDataItem>();
            for (int i = 0; i < seedDataList.Count; i++)
            {
                SeedDataItem item = seedDataList[i];
                if (item.m_LockType == TreeLockType.UnLock)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public NextUnlockSeedInfo GetNextUnlockSeed()
        {
            var list = GetUnLockSeed();
            string[] allType = Enum.GetNames(typeof(TreeType));
            // Once every type is unlocked there is nothing left to unlock, so the table is not
            // searched.
            if (list.Count < allType.Length)
            {
                int level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetLevel();
                level = level + 1;
                // Example: at level 4 the search starts at 5; if row 5 has unlockFruit 0 and row 6
                // has 3, it returns type 3 at level 6. A value of 0 means nothing unlocks at that
                // level, and null comes back if the table ends first.
                while (level < TDPlayerLevelTable.count)
                {
                    var data = TDPlayerLevelTable.GetData(level);
                    int treeType = data.unlockFruit;
                    if (treeType != 0)
                    {
                        return new NextUnlockSeedInfo((TreeType)treeType, level);
                    }
                    else {
                        level++;
                    }
                }
            }
            return null;
        }

        public void AddSeedType(TreeType tt)
        {
            bool findSameType = false;
            for (int i = 0; i < seedDataList.Count; i++)
            {
                // Unlocks the existing entry for this type; the list keeps at most one entry per
                // type.
                if (seedDataList[i].m_SeedType == tt)
                {
                    seedDataList[i].m_LockType = TreeLockType.UnLock;
                    findSameType = true;
                    break;
                }
            }
            if (!findSameType)
            {
                seedDataList.Add(new SeedDataItem(tt, TreeLockType.UnLock));
            }
            SetDataDirty();
        }

        //重置数据
        public void OnReset()
        {
        }

    }


    public class NextUnlockSeedInfo {
        public TreeType tt;
        public int level;

        public NextUnlockSeedInfo()
        { }

        public NextUnlockSeedInfo(TreeType tt, int level)
        {
            this.tt = tt;
            this.level = level;
        }
    }
}
