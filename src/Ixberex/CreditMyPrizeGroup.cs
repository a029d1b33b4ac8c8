/*
 * Binds each prize item found among the children to the prize table row with the same index.
 * Clicking the address button opens the address panel.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditMyPrizeGroup : MonoBehaviour
    {
        public CreditActPrizeItemBase[] m_PrizeItemArray;
        [SerializeField]
        public Button m_BtnAddress;
        public void Init()
        {
            m_PrizeItemArray = GetComponentsInChildren<CreditActPrizeItemBase>();
            for (int i = 0; i < m_PrizeItemArray.Length; i++)
            {
                // The i-th child item gets the i-th table row, so the table must have at least as
                // many rows as there are child items.
                m_PrizeItemArray[i].InitItem(TDCreditPrizeTable.dataList[i].id);
            }
            
            m_BtnAddress.onClick.AddListener(OnClickAddress);
        }

        void OnClickAddress()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(CreditUI.CreditPrizeAddressPanel);
        }
    }
}
