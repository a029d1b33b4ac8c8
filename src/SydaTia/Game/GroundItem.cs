/*
 * One plot of ground whose planted state is just whether it holds a tree controller. Planting
 * stores the controller, applies the given state and writes a TreeData record keyed by the
 * GameObject's name. Resetting clears the controller and deletes that record, so ground names must
 * be unique for saved records to stay separate.
 */
using Ixberex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 一块地方
    /// </summary>
    public class GroundItem : MonoBehaviour , IGroundView
    {
        private ITreeController m_TreeController;
        private Transform m_MyTransform;

        [SerializeField] private GameObject m_ShovleObj;
      
        public void OnReset()
        {
            m_ShovleObj.SetActive(false);
            m_TreeController = null;
            TSingleton<GameDataMgr>.S.GetTreeData().RemoveTreeData(GetGroundName());
        }
        public bool IsCanPlant()
        {
            return m_TreeController == null;
        }
        public void PlantTree(ITreeController treeItem,TreeState treeState = TreeState.Normal)
        {
            m_TreeController = treeItem;
            m_TreeController.SetTreeState(treeState);
            // The controller's current grow time is saved as the remaining time.
            TSingleton<GameDataMgr>.S.GetTreeData().UpdateData(GetGroundName(), m_TreeController.GetTreeType(), m_TreeController.GetTreeState(), m_TreeController.GetGrowWay().GetGrowTime());
        }

        public Transform MyTransform()
        {
            if (m_MyTransform == null )
            {
                m_MyTransform = transform;
            }
            return m_MyTransform;
        }

        public ITreeController GetTreeController()
        {
            return m_TreeController;
        }

        public string GetGroundName()
        {
            return name;
        }

       public void ShovelGround() {
            StartCoroutine(Wait());         
        }
        private IEnumerator Wait() {
         
            // Shows the shovel object for one second, then hides it again.
            m_ShovleObj.SetActive(true);
            yield return new WaitForSeconds(1f);
            m_ShovleObj.SetActive(false);
        }
    }
}
