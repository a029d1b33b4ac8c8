/*
 * Fills one warehouse grid cell with a fruit type's icon and count, and makes both visible.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WareHouseGridItem : MonoBehaviour
    {
        [SerializeField] private Text m_CountText;
        [SerializeField] private Image m_IconImg;
        public void SetInfo(TreeType tt,int count) {
            
            m_IconImg.sprite = BlackBox.GetFruitIconSpriteByType(tt);
            m_IconImg.gameObject.SetActive(true);
            m_CountText.text = count.ToString();
            m_CountText.gameObject.SetActive(true);
        }
    }
}
