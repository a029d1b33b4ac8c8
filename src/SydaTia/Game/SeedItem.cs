/*
 * One seed entry in the grid: Init stores the tree type and loads its icon, ShowLockUI greys it
 * and shows the unlock level, and a click plants that tree type on free ground when the seed is
 * unlocked.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class SeedItem : MonoBehaviour,IPointerClickHandler
    {
		[SerializeField]private Image m_SelfImg;
		[SerializeField]private Image m_IconImg;
		[SerializeField]private Text m_PromptText;
		public TreeType m_TreeType = TreeType.Apple;
		private ResLoader m_resLoader;

		private bool m_IsUnlockSeed = true;

		public void Init(TreeType tt, bool isUnlockSeed = true)
		{
			m_TreeType = tt;
			m_IsUnlockSeed = isUnlockSeed;
			m_resLoader = ResLoader.Allocate("SeedItem");
			// The sprite name is the tree type's integer value.
			m_IconImg.sprite = TSingleton<UIMgrExtend>.S.FindSprite(m_resLoader, "SeedPanelSpritesData",((int) tt).ToString());
		}

		public void ShowLockUI(NextUnlockSeedInfo info)
		{
			m_SelfImg.color = Color.gray;
			m_PromptText.text = $"{info.level}级解锁";
			m_PromptText.gameObject.SetActive(true);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// Locked previews, made with isUnlockSeed false, ignore clicks.
			if (!m_IsUnlockSeed)
			{
				return;
			}

			var ground = TSingleton<GroundMgr>.S.GetNotPlantTreeGround();

			// When no unplanted ground is found, the click does nothing.
			if (ground != null)
			{
				TSingleton<TreeMgr>.S.StartSpawnTree(m_TreeType,ground, 0, TreeState.Normal);
			}
			
		}
	}
}
