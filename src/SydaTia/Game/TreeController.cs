/*
 * Ties one tree's type, model, growth strategy, view and ground together. The constructor makes
 * the model, then initialises the grow way and the view with this controller. SetTreeState pauses
 * or resumes growth, tells the tree manager, saves the state, updates the view and sends a
 * sickness event for any state but Normal. Update only forwards to the grow way.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TreeController : ITreeController, IEntityController
    {
        private TreeItem m_TreeItem;
        private TreeModel m_TreeModel;

        private TreeType m_TreeType;

        private TreeState m_TreeState = TreeState.Normal;

        protected IGrowWay m_GrowWay = null;

        protected IGroundView m_Ground = null;

        public TreeController(TreeType treeType, IGrowWay growWay ,TreeItem treeItem, IGroundView ground)
        {
            m_TreeType = treeType;
            m_TreeModel = new TreeModel(treeType);
            // Set before growWay.Init, which reads the ground name through GetGround.
            m_Ground = ground;

            m_GrowWay = growWay;
            growWay.Init(this);

            m_TreeItem = treeItem;
            m_TreeItem.Init(this);
        }

        public TreeModel GetModel()
        {
            return m_TreeModel;
        }

        public IGrowWay GetGrowWay()
        {
            return m_GrowWay;
        }

        /// <summary>
        /// The grow way reports whole seconds, returned here as a float.
        /// </summary>
        public float GetPlantTime()
        {
            return m_GrowWay.GetGrowTime();
        }

        public TreeState GetTreeState()
        {
            return m_TreeState;
        }

        public TreeType GetTreeType()
        {
            return m_TreeType;
        }

        public TreeItem GetView()
        {
            return m_TreeItem;
        }

        public void PauseGrowth()
        {
            m_GrowWay.PauseGrow();
        }

        public void ResumeGrowth()
        {
            m_GrowWay.ResumeGrow();
        }

        public void SetTreeState(TreeState treeState)
        {
            m_TreeState = treeState;
            //树不同的状态成长控制
            if (treeState == TreeState.Normal)
            {
                // Normal resumes growth; every other state pauses it.
                ResumeGrowth();
            }
            else
            {
                PauseGrowth();
            }
            TSingleton<TreeMgr>.S.ChangeTreeState(this, treeState);
            // Stored under the ground name, the same key TimeGrowWay.Init reads elapsed growth
            // from.
            TSingleton<GameDataMgr>.S.GetTreeData().UpdateData(m_Ground.GetGroundName(), GetTreeType(), GetTreeState(), GetGrowWay().GetGrowTime());
            
            GetView().UpdateBufferView(treeState);
            if (treeState != TreeState.Normal)
            {
                // Sent for each non-Normal state set, including a repeat of the current one.
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnTreeSick);
            }
        }

        public IGroundView GetGround()
        {
            return m_Ground;
        }

        public void GrowFinished()
        {
            GetView().GrowedFinished();
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnTreeHarvest);
        }

        public void Init()
        {
        }

        public void Release()
        {
        }

		public void Update()
		{
			m_GrowWay.Update();
		}

		public void Reset()
		{
			// Reset is passed straight to the ground.
			m_Ground.OnReset();
		}
	}
}
