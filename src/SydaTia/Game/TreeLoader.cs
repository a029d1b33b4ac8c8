/*
 * Loads tree prefabs through Addressables and registers an object pool for each one, so TreeMgr
 * can allocate instances. StartPreload requests every name in the preload list, and each finished
 * load bumps a counter. When the counter reaches the list size, the preloader manager is told that
 * preloading is done. Each request is tracked by a TreeLoaderItem that keeps the load handle,
 * which TreeMgr checks before spawning.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace SydaTia.Game
{
    public class TreeLoader : TSingleton<TreeLoader>, IAssetPreloader
    {
        /// <summary>
        /// Counts finished preload callbacks; OnLoadDone compares it with the preload list length.
        /// </summary>
        private int m_preloadCount = 0;
        private List<TreeLoaderItem> m_TreeLoaderList = new List<TreeLoaderItem>();
        private List<string> m_PreloadTreePrefabList = new List<string>();
        public void StartPreload()
        {
            m_PreloadTreePrefabList.Add("TreeItem");
            for (int i = 0; i < m_PreloadTreePrefabList.Count; i++)
            {
                LoadTree(m_PreloadTreePrefabList[i], OnLoadDone);
            }
        }

        private void OnLoadDone(string prefabName ,GameObject go)
        {
            m_preloadCount++;
            if (m_preloadCount >= m_PreloadTreePrefabList.Count)
            {
                Debug.Log("预加载完成");
                AssetPreloaderMgr.S.OnLoadDone();
            }
        }
        public void LoadTree(string prefabName, Action<string, GameObject> callback)
        {
            var loaderItem = GetLoaderItemByPrefabName(prefabName);
            // Requests are deduplicated by name, so a repeat request for a name already in the
            // list starts no load and its callback is never invoked.
            if (loaderItem == null)
            {
                loaderItem = new TreeLoaderItem(prefabName, callback);
                loaderItem.StartLoad();
                // The item is listed before its load completes, so until then its handle is the
                // default value and fails IsValid.
                m_TreeLoaderList.Add(loaderItem);
            }
        }
        
        public class TreeLoaderItem
        {
            public string m_PrefabName;
            public AsyncOperationHandle<GameObject> m_LoadHandler;
            private Action<string, GameObject> m_Callback;
            public TreeLoaderItem(string prefabName, Action<string,GameObject> callback)
            {
                m_PrefabName = prefabName;
                m_Callback = callback;
            }

            public void StartLoad()
            {
                Addressables.LoadAssetAsync<GameObject>(m_PrefabName).Completed += OnLoadDone;
            }

            public void Release()
            {
                Addressables.Release(m_LoadHandler);
            }

            private void OnLoadDone(AsyncOperationHandle<GameObject> obj)
            {
                // The handle is stored before the pool is built and before the callback runs, so
                // by the time preload completion is reported the pool already exists.
                m_LoadHandler = obj;
                TreeLoader.S.InitPrefabPool(m_PrefabName, obj.Result);
                if (m_Callback != null)
                {
                    m_Callback.Invoke(m_PrefabName, m_LoadHandler.Result);
                }
            }
        }
        public TreeLoaderItem GetLoaderItemByPrefabName(string prefabName)
        {
            for (int i = 0;i < m_TreeLoaderList.Count;i++)
            {
                if (m_TreeLoaderList[i].m_PrefabName.Equals(prefabName))
                {
                    return m_TreeLoaderList[i];
                }
            }
            return null;
        }

        public void InitPrefabPool(string prefabName,GameObject prefab)
        {
            GameObjectPoolMgr.S.AddPool(prefabName, prefab, 9, 5);
        }
    }
}
