/*
 * Persists one record per planted ground, keyed by the ground's name, holding the tree type, state
 * and remaining grow time. UpdateData inserts or overwrites the record for a ground, and
 * RemoveTreeData deletes it. GroundMgr reads the list at start to respawn trees and refreshes the
 * remaining times from a timer.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class TreeData : DataDirtyHandler, IResetHandler
    {
        [Serializable]
        public class TreeItemData
        {
            public TreeType treeType;
            public TreeState treeState;

            public string groundName;

            public int remainTime;

            public TreeItemData()
            { }

            public TreeItemData(TreeType treeType, TreeState treeState, string groundName, int remainTime)
            {
                this.treeType = treeType;
                this.treeState = treeState;
                this.groundName = groundName;
                this.remainTime = remainTime;
            }
        }

        public List<TreeItemData> treeItemDataList = new List<TreeItemData>();

        public void SetDefaultValue()
        {
        }

        public void UpdateRemainTimeByName(string groundName, int remainTime)
        {
            var data = GetDataByGroundName(groundName);
            if (data != null)
            {
                // The time changes only when the ground already has a record; no record is created
                // here.
                data.remainTime = remainTime;
            }
        }

        public int GetRemainTimeByGroundName(string groundName)
        {
            var data = GetDataByGroundName(groundName);
            if (data != null)
            {
                return data.remainTime;
            }
            // Unknown grounds read as 0 remaining time.
            return 0;
        }

        private TreeItemData GetDataByGroundName(string groundName)
        {
            // Handles a null list; names are compared with exact, case-sensitive equality.
            if (treeItemDataList != null)
            {
                for (int i = 0; i < treeItemDataList.Count; i++)
                {
                    if (treeItemDataList[i].groundName.Equals(groundName))
                    {
                        return treeItemDataList[i];
                    }
                }
            }
            return null;
        }

        public void UpdateData(string groundName, TreeType treeType, TreeState treeState, int remainTime = 0)
        {
            var data = GetDataByGroundName(groundName);
            // Looking up by name keeps one record per ground, so planting again on the same ground
            // overwrites type, state and time instead of adding a second record.
            if (data == null)
            {
                data = new TreeItemData(treeType, treeState, groundName, remainTime);
                treeItemDataList.Add(data);
            }
            else
            {
                data.treeType = treeType;
                data.treeState = treeState;
                data.remainTime = remainTime;
            }
            SetDataDirty();
        }

        public void RemoveTreeData(string groundName)
        {
            var data = GetDataByGroundName(groundName);
            if (data != null)
            {
                treeItemDataList.Remove(data);
            }
            // Marks the data dirty even when no record existed for that ground.
            SetDataDirty();
        }


        //重置数据
        public void OnReset()
        {
            treeItemDataList.Clear();
            SetDataDirty();
        }
    }
}
