/*
 * Shows one fruit requirement of an order as owned over needed, for example "3/5"; SetInfo stores
 * the type and target, and UpdateUI redraws the owned count from the current fruit data.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class TaskItemChild : MonoBehaviour
	{
		[SerializeField] private Image m_icon;
		[SerializeField] private Text m_text;

		private TreeType m_TreeType;
		private int m_Count;

		public void SetInfo(Sprite iconSprite, TreeType tt, int count)
		{
			m_icon.sprite = iconSprite;
			m_TreeType = tt;
			m_Count = count;
			int number = TSingleton<GameDataMgr>.S.GetFruitData().GetFruitCountByType(tt);
			m_text.text = string.Format("{0}/{1}", number, count);
		}

		public void UpdateUI()
		{
			int number = TSingleton<GameDataMgr>.S.GetFruitData().GetFruitCountByType(m_TreeType);
			m_text.text = string.Format("{0}/{1}", number, m_Count);
		}
	}
}
