/*
 * Holds one tree type's growth time and fruit reward, read once from the fruit tree table keyed by
 * the type's integer value.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TreeModel : ITreeDataWrapper
    {
        protected TreeType m_TreeType;
        protected TreeProperty m_TreeProperty;
        public TreeModel(TreeType treeType)
        {
            m_TreeType = treeType;
            m_TreeProperty = new TreeProperty();
            TDFruitTreeList tDFruitTree = TDFruitTreeListTable.GetData((int)treeType);
            if (tDFruitTree != null)
            {
                m_TreeProperty.growTime = tDFruitTree.growthTime;
                m_TreeProperty.rewardCount = tDFruitTree.fruitNumber;
            }
            else
            {
                // A missing table row leaves both values at their zero defaults, so such a tree
                // has a growth time of 0 and pays no fruit.
                Debug.LogError("获取数据错误");
            }
            
        }

        public float GetGrowthTime()
        {
            return m_TreeProperty.growTime;
        }

        public int GetRewardCount()
        {
            return m_TreeProperty.rewardCount;
        }

        public TreeType GetTreeType()
        {
            return m_TreeType;
        }
    }
    public class TreeProperty
    {
        public float growTime = 0.0f;
        public int rewardCount = 0;
    }
}
