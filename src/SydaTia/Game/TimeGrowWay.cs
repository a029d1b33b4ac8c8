/*
 * Time-based growth for one tree. Init reads the stored elapsed growth for the tree's ground;
 * Update, forwarded each frame by TreeController, adds frame time while growth is allowed, passes
 * it to the view and marks the tree harvestable once it reaches the model's growth time. It also
 * keeps a sickness flag: ResumeGrow clears it and about 5 seconds of updates set it again, unless
 * always-not-sick is set, which holds it false.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TimeGrowWay : IGrowWay
    {
        public bool isCanGrow = true;

        /// <summary>
        /// Seconds grown so far; GetGrowTime truncates it, so 12.7 is returned as 12.
        /// </summary>
        private float m_GrowedTime;

        private float m_SickRecoverTimer;
        /// <summary>
        /// Seconds of updates before a resumed tree can fall sick again.
        /// </summary>
        private float m_SickRecoverTime = 5f;
        
        private bool isCanSick = true;
        public bool isCanHarvest;
        private bool m_IsAlwaysNotSick;
        protected ITreeController m_TreeController;

        public int GetGrowTime()
        {
            return (int) m_GrowedTime;
        }

        public void Init(ITreeController controller)
        {
            m_TreeController = controller;
            isCanHarvest = false;
            isCanSick = true;
            isCanGrow = true;
            m_IsAlwaysNotSick = false;
            
            m_GrowedTime = TSingleton<GameDataMgr>.S.GetTreeData().GetRemainTimeByGroundName(controller.GetGround().GetGroundName());
            Debug.Log("已经成长时间；" + m_GrowedTime+ "    " + controller .GetGround().GetGroundName());
        }

        public bool IsCanHarvest()
        {
            return isCanHarvest;
        }

        public void PauseGrow()
        {
            isCanGrow = false;
        }

        public void ResumeGrow()
        {
            isCanGrow = true;
            // Resuming growth also starts the recovery period during which the tree cannot fall
            // sick.
            isCanSick = false;
        }

        public void Update()
        {
            //若树已成熟
            if (isCanHarvest)
            {
                // Once harvestable, neither growth nor the sickness timer advances.
                return;
            }

            if (isCanGrow)
            {
                //树成长
                m_GrowedTime += Time.deltaTime;
                m_TreeController.GetView().OnUpdate(m_GrowedTime);
                if (m_GrowedTime >= m_TreeController.GetModel().GetGrowthTime())
                {
                    // Called once, since setting isCanHarvest next stops every later update.
                    m_TreeController.GrowFinished();
                    isCanHarvest = true;
                }
            }

            //若树并非始终不生病
            if (!m_IsAlwaysNotSick)
            {
                //树没有生病则会恢复生病系数
                if (!isCanSick)
                {
                    // The timer only runs while the tree cannot fall sick; at 60 frames per second
                    // about 300 updates bring it back.
                    m_SickRecoverTimer += Time.deltaTime;
                    if (m_SickRecoverTimer >= m_SickRecoverTime)
                    {
                        isCanSick = true;
                        m_SickRecoverTimer = 0;
                    }
                }
            }
            else
            {
                // The timer is not reset here, so a partial count carries on when the effect ends.
                isCanSick = false;
            }
        }

        /// <summary>
        /// Only replaces the elapsed time; a tree already marked harvestable stays so.
        /// </summary>
        public void SetGrowTime(int growTime)
        {
            m_GrowedTime = growTime;
        }


        public bool IsCanSick()
        {
            return isCanSick;
        }

        //当某效果使得树不生病时，禁止生病系数恢复
        public void SetAlwaysNotSick(bool isAlwaysNotSick)
        {
            m_IsAlwaysNotSick = isAlwaysNotSick;
        }
    }
}
