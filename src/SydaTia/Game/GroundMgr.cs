/*
 * Tracks every ground plot and restores saved trees onto them. Init must run after GameplayMgr can
 * supply its ground list and after game data is loaded, because it adopts that list and spawns a
 * tree through TreeMgr for each saved record whose ground name matches a plot. It then registers a
 * timer callback that copies each planted plot's current grow time back into TreeData.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class GroundMgr : TSingleton<GroundMgr>, IMgr
    {
        private List<IGroundView> m_AllGroundList = new List<IGroundView>();

        public void AddGround(IGroundView ground)
        {
            // Duplicates are ignored, so each plot appears only once.
            if (m_AllGroundList.Contains(ground))
            {
                return;
            }
            m_AllGroundList.Add(ground);
        }

        public IGroundView GetNotPlantTreeGround()
        {
            // Returns the first free plot in list order, or null when every plot is planted or the
            // list is empty.
            for (int i = 0; i < m_AllGroundList.Count; i++)
            {
                if (m_AllGroundList[i].IsCanPlant())
                {
                    return m_AllGroundList[i];
                }
            }
            return null;
        }

        public ITreeController GetFirstGroundTree()
        {
            if (m_AllGroundList.Count > 0)
            {
                // Returns null both when there are no plots and when the first plot has no tree.
                return m_AllGroundList[0].GetTreeController();
            }
            return null;
        }

        public void Init()
        {
            m_AllGroundList = TMonoSingleton<GameplayMgr>.S.GetAllGroundList();
            InitSpawnTree();
            TMonoSingleton<Timer>.S.Post2Really(TimerCallBack, 2, -1);
        }

        private void TimerCallBack(int v)
        {
            for (int i = 0; i < m_AllGroundList.Count; i++)
            {
                // Only planted plots have a controller, so free plots are skipped before the
                // controller is dereferenced.
                if (!m_AllGroundList[i].IsCanPlant())
                {
                    TSingleton<GameDataMgr>.S.GetTreeData().UpdateRemainTimeByName(m_AllGroundList[i].GetGroundName(), m_AllGroundList[i].GetTreeController().GetGrowWay().GetGrowTime());
                }
            }
        }

        private void InitSpawnTree()
        {
            //1.获取本地数据
            List<TreeData.TreeItemData> treeItemDataList = TSingleton<GameDataMgr>.S.GetGameData().treeData.treeItemDataList;
            //2.开始生成树
            for (int i = 0; i < treeItemDataList.Count; i++)
            {
                IGroundView targetGround = FindGroundByName(treeItemDataList[i].groundName);
                // Records whose ground name matches no plot are skipped and left in the saved
                // data.
                if (targetGround != null)
                {
                    TreeType tt = treeItemDataList[i].treeType;
                    TreeState treeState = treeItemDataList[i].treeState;
                    int remainTime = treeItemDataList[i].remainTime;
                    TSingleton<TreeMgr>.S.StartSpawnTree(tt, targetGround, remainTime, treeState);
                    Debug.Log("剩余时间："+ remainTime);
                }
            }
        }

        private IGroundView FindGroundByName(string groundName)
        {
            for (int i = 0; i < m_AllGroundList.Count; i++)
            {
                if (m_AllGroundList[i].GetGroundName().Equals(groundName))
                {
                    return m_AllGroundList[i];
                }
            }
            return null;
        }

        public void Update()
        {

        }
    }

}
