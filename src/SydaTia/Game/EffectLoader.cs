/*
 * Loads effect prefabs through Addressables and gives each loaded prefab to the object pool under
 * its prefab name. StartPreload queues the preload names and starts one load per name. Each
 * completion bumps a counter, and when the counter reaches the list size the asset preloader
 * manager is told this loader is done. Items are kept by name, so each name is requested from
 * Addressables once.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace SydaTia.Game
{
    public class EffectLoader : TSingleton<EffectLoader>, IAssetPreloader
    {
        /// <summary>
        /// Holds one Addressables load for a prefab key; the handle is set only when the load
        /// completes, so until then m_LoadHandler holds its default value.
        /// </summary>
        public class EffectLoaderItem
        {
            public string m_PrefabName;
            public AsyncOperationHandle<GameObject> m_LoadHandler;

            private System.Action<string, GameObject> m_Callback;

            public EffectLoaderItem(string prefabName, System.Action<string, GameObject> callback)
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

            void OnLoadDone(AsyncOperationHandle<GameObject> obj)
            {
                // Pool setup runs before the caller's callback, so the pool for this name exists
                // by the time any callback fires.
                m_LoadHandler = obj;
                TSingleton<EffectLoader>.S.InitPrefabPool(m_PrefabName, obj.Result);
                if (m_Callback != null)
                    m_Callback(m_PrefabName, m_LoadHandler.Result);
            }
        }

        private List<EffectLoaderItem> m_EffectLoaderList = new List<EffectLoaderItem>();

        private List<string> m_PreloadEffectList = new List<string>();
        private int m_PreloadCount;

        public void StartPreload()
        {
            m_PreloadEffectList.Add("TreeEffect");

            for (int i = 0; i < m_PreloadEffectList.Count; i++)
            {
                LoadEffect(m_PreloadEffectList[i], OnLoadDone);
            }
        }

        void OnLoadDone(string prefabName, GameObject go)
        {
            m_PreloadCount++;
            if (m_PreloadCount >= m_PreloadEffectList.Count)
            {
                Debug.Log("特效加载完成");
                TSingleton<AssetPreloaderMgr>.S.OnLoadDone();
            }
        }

        public void LoadEffect(string prefabName, System.Action<string, GameObject> callback)
        {
            EffectLoaderItem item = GetLoaderItemByPrefabName(prefabName);
            // A later call for a name already in the list does nothing, so its callback is never
            // run; the item is listed before its load finishes.
            if (item == null)
            {
                item = new EffectLoaderItem(prefabName, callback);
                item.StartLoad();
                m_EffectLoaderList.Add(item);
            }
        }

        public EffectLoaderItem GetLoaderItemByPrefabName(string prefabName)
        {
            for (int i = 0; i < m_EffectLoaderList.Count; i++)
            {
                if (m_EffectLoaderList[i].m_PrefabName.Equals(prefabName))
                {
                    return m_EffectLoaderList[i];
                }
            }
            return null;
        }

        public void InitPrefabPool(string prefabName, GameObject prefab)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool(prefabName, prefab, 9, 5);
        }
    }

}
