/*
 * Builds the daily task list by cloning the template item once per daily task record into the
 * scroll content. Every clone is refreshed when a task reward is verified or a task is checked.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditDailyTaskGroup : CreditTaskGroupBase
    {
        public override void InitItems(AbstractPanel panel)
        {
            panel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditTaskRewardVerified , UpdateItems);
            panel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditTaskChecked, UpdateItems);
            int i = 0;
            foreach (var rec in DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap().Values)
            {
                GameObject item = GameObject.Instantiate(m_ItemBase.gameObject);
                item.transform.parent = m_Scroll.content;
                item.transform.ResetTrans();
                m_ObjItems.Add(item);
                // Clones are kept in m_ObjItems in record order, so the base refresh can reuse the
                // same index for each one.
                item.GetComponent<CreditTaskItemBase>().UpdateItem(panel, rec, i);
                i++;
            }
            base.InitItems(panel);
        }
    }
}
