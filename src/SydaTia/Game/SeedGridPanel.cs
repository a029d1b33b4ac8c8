/*
 * Fills a content transform with one SeedItem per unlocked seed, plus one greyed-out item for the
 * next seed to unlock. Init loads the prefab, builds the grid and subscribes to the seed-unlock
 * event, which rebuilds it; OnDestroy removes that subscription. A rebuild only appends items for
 * list entries past those already made, so it relies on the unlocked list keeping its earlier
 * order and only growing.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class SeedGridPanel : MonoBehaviour
    {
		[SerializeField]private Transform m_Content;

		GameObject prefab;
		List<SeedItem> m_SeedItemList = new List<SeedItem>();
		ResLoader m_ResLoader;
		SeedItem m_NextLockSeed;
		
		public void Init()
		{
			m_ResLoader = ResLoader.Allocate("SeedItem");
			prefab = m_ResLoader.LoadSync("SeedItem") as GameObject;
			
			RefreshTreeItem();
			
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnUnLockSeed, OnUnLockSeedMethod);
		}

		void OnUnLockSeedMethod(int key, params object[] param)
		{
			RefreshTreeItem();
		}

		private void OnDestroy()
		{
			TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnUnLockSeed, OnUnLockSeedMethod);
		}

		/// <summary>
		/// The locked preview is destroyed here and recreated at the end, which keeps it after any
		/// newly appended unlocked items.
		/// </summary>
		void RefreshTreeItem()
		{
			if (m_NextLockSeed != null)
			{
				Destroy(m_NextLockSeed.gameObject);
			}
		
			List<SeedData.SeedDataItem> list = TSingleton<GameDataMgr>.S.GetSeedData().GetUnLockSeed();
			int itemCount = m_SeedItemList.Count;
			for (int i = 0; i < list.Count; i++)
			{
				// Entries that already have an item are skipped; for example, with 3 items made
				// and 4 unlocked seeds, only index 3 gets a new item.
				if (i < itemCount)
				{
					continue;
				}
				else
				{
					GameObject go = Instantiate(prefab, m_Content);
					SeedItem item = go.GetComponent<SeedItem>();
					if (item != null)
					{
						item.Init(list[i].m_SeedType);
						m_SeedItemList.Add(item);
					}
				}
			}

			NextUnlockSeedInfo info = TSingleton<GameDataMgr>.S.GetSeedData().GetNextUnlockSeed();
			// A null result means there is no further seed to unlock, so no preview is shown.
			if (info != null)
			{
				GameObject go = Instantiate(prefab, m_Content);
				SeedItem item = go.GetComponent<SeedItem>();
				if (item != null)
				{
					item.Init(info.tt, false);
					item.ShowLockUI(info);
					m_NextLockSeed = item;
				}
			}
		}
	}
}
