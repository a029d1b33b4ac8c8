/*
 * Shared base for task list groups. Subclasses clone m_ItemBase into the scroll content and add
 * the clones to m_ObjItems, then call InitItems here. InitItems stores the panel for later
 * refreshes and hides the template.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditTaskGroupBase : MonoBehaviour
    {
        [SerializeField]
        protected CreditTaskItemBase m_ItemBase;
        [SerializeField]
        protected ScrollRect m_Scroll;
        protected List<GameObject> m_ObjItems = new List<GameObject>();
        protected AbstractPanel m_HoldingPanel;
        public virtual void InitItems(AbstractPanel panel)
        {
            m_HoldingPanel = panel;
            m_ItemBase.gameObject.SetActive(false);
        }
        public void ClearItems()
        {
            // Destroys every clone but leaves the template in place.
            m_ObjItems.ForEach(p =>
            {
                Destroy(p);
            });
            m_ObjItems.Clear();
        }
        protected void UpdateItems(int key, params object[] args)
        {
            for (int i = 0; i < m_ObjItems.Count; i++)
            {
                // Refreshes each clone with its list index and the panel stored by InitItems;
                // before InitItems runs, that panel is null.
                m_ObjItems[i].GetComponent<CreditTaskItemBase>().UpdateItem(m_HoldingPanel, i);
            }
        }
    }
}
