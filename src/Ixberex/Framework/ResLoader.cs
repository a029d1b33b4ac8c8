/*
 * Provides resource access and reuse. ResLoader loads a named prefab or sprite from Resources
 * synchronously, and SpritesHandler indexes atlas sprites by name. GameObjectPoolMgr reuses prefab
 * copies up to a per-pool cap, and AssetPreloaderMgr starts every IAssetPreloader singleton and
 * counts their completions. The pool keeps two maps in step: pools by name, and each created
 * object mapped to its pool name, which Recycle uses to choose between pooling and destroying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	/// <summary>Loads resources by name (prefab or Sprite) from Resources.</summary>
	public class ResLoader
	{
		public static ResLoader Allocate(string name, Action listener = null)
		{
			return new ResLoader();
		}

		public UnityEngine.Object LoadSync(string name)
		{
			// A name with no prefab is taken as a sprite.
			UnityEngine.Object res = Resources.Load<GameObject>(name);
			// Unity's overloaded null check makes a failed load compare equal to null, so a
			// missing prefab falls through to the Sprite lookup. The result is null when neither
			// exists.
			return res != null ? res : Resources.Load<Sprite>(name);
		}
	}

	/// <summary>A sprite atlas: the sprites packed under one name.</summary>
	public class SpritesData : ScriptableObject
	{
		public Sprite[] sprites;
	}

	/// <summary>Finds sprites by name over a set of atlases.</summary>
	public class SpritesHandler
	{
		private Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

		public void SetData(SpritesData[] data)
		{
			foreach (var d in data)
			{
				if (d?.sprites == null)
				{
					continue;
				}
				foreach (var s in d.sprites)
				{
					if (s != null)
					{
						// Sprites are keyed by name across all atlases, so a later atlas replaces
						// an earlier sprite with the same name. Entries from earlier SetData calls
						// stay in the map.
						m_Sprites[s.name] = s;
					}
				}
			}
		}

		public Sprite FindSprite(string name)
		{
			m_Sprites.TryGetValue(name, out Sprite s);
			return s;
		}
	}

	/// <summary>Pools of inactive copies of a prefab, by name.</summary>
	public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
	{
		private class Pool
		{
			public GameObject prefab;
			public int max;
			public int created;
			public Stack<GameObject> free = new Stack<GameObject>();
		}

		private Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
		private Dictionary<GameObject, string> m_Owner = new Dictionary<GameObject, string>();

		public void AddPool(string name, GameObject prefab, int max, int init)
		{
			// Calling AddPool again with an existing name keeps the first pool and ignores the new
			// prefab, max and init.
			if (m_Pools.ContainsKey(name))
			{
				return;
			}
			var pool = new Pool { prefab = prefab, max = max };
			m_Pools.Add(name, pool);
			for (int i = 0; i < init; i++)
			{
				// Prewarmed copies count toward max, so max 5 with init 3 leaves 2 more to create.
				// Init above max still creates every copy, because this loop does not check max.
				Recycle(Create(name, pool));
			}
		}

		private GameObject Create(string name, Pool pool)
		{
			GameObject go = Instantiate(pool.prefab, transform);
			go.name = name;
			pool.created++;
			m_Owner[go] = name;
			return go;
		}

		/// <summary>A pooled object (active), or null when the pool is unknown or used up.</summary>
		public GameObject Allocate(string name)
		{
			if (!m_Pools.TryGetValue(name, out Pool pool))
			{
				return null;
			}
			GameObject go = null;
			// Skips popped entries that compare null, meaning pooled objects destroyed elsewhere.
			// Those still count in created, so they lower how many new objects the pool can make.
			while (go == null && pool.free.Count > 0)
			{
				go = pool.free.Pop();
			}
			if (go == null)
			{
				if (pool.created >= pool.max)
				{
					return null;
				}
				go = Create(name, pool);
			}
			go.SetActive(true);
			return go;
		}

		public void Recycle(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			if (!m_Owner.TryGetValue(go, out string name))
			{
				Destroy(go);
				return;
			}
			go.SetActive(false);
			go.transform.SetParent(transform);
			// The Contains check stops a second Recycle of the same object from pushing it twice,
			// which would let Allocate hand it to two callers.
			if (!m_Pools[name].free.Contains(go))
			{
				m_Pools[name].free.Push(go);
			}
		}
	}

	public interface IAssetPreloader
	{
		void StartPreload();
	}

	/// <summary>Starts every IAssetPreloader singleton; done when each has called OnLoadDone.</summary>
	public class AssetPreloaderMgr : TSingleton<AssetPreloaderMgr>
	{
		private int m_Count;
		private int m_Done;

		public void Init()
		{
			var preloaders = new List<IAssetPreloader>();
			foreach (Type type in typeof(AssetPreloaderMgr).Assembly.GetTypes())
			{
				if (type.IsClass && !type.IsAbstract && typeof(IAssetPreloader).IsAssignableFrom(type))
				{
					// FlattenHierarchy lets the public static S declared on the TSingleton or
					// TMonoSingleton base be found through the derived type. Reading the property
					// creates the singleton.
					var prop = type.GetProperty("S", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy);
					if (prop?.GetValue(null) is IAssetPreloader p)
					{
						preloaders.Add(p);
					}
				}
			}
			// The counts are set before any StartPreload call, so a preloader that calls
			// OnLoadDone synchronously is still counted. With no preloaders both counts are 0, and
			// loading counts as done at once.
			m_Count = preloaders.Count;
			m_Done = 0;
			foreach (var p in preloaders)
			{
				p.StartPreload();
			}
		}

		public void OnLoadDone()
		{
			m_Done++;
		}

		public bool IsPreloaderDone()
		{
			return m_Done >= m_Count;
		}
	}
}
