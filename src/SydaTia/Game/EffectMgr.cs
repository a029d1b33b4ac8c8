/*
 * Spawns pooled effect instances from prefabs that EffectLoader has already loaded. SpawnEffect
 * looks up the loader item by name, takes an instance from the pool or instantiates the prefab
 * when the pool gives none, places it, and passes it to a callback. The tree harvest effect uses
 * that callback to schedule recycling through GameplayMgr's CallWithDelay with a delay of 2.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class EffectMgr : TSingleton<EffectMgr>, IMgr
    {
        public void Init()
        {
        }

        public void Update()
        {

        }

        public GameObject SpawnTreeHarvestEffect(Vector3 pos, Transform parent)
        {
            string treeEffect = "TreeEffect";
            SpawnEffect(treeEffect, pos, parent, (go) =>
            {
                TMonoSingleton<GameplayMgr>.S.Mono.CallWithDelay(() => {
                    RecycleEffect(go);
                }, 2);
            });
            return null;
        }

        public void RecycleEffect(GameObject go)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(go);
        }

        private void SpawnEffect(string name, Vector3 pos, Transform parent,System.Action<GameObject>callback)
        {
            
            var result = TSingleton<EffectLoader>.S.GetLoaderItemByPrefabName(name);
            if (result != null)
            {
                // This depends on the preload having finished, because the handle's Result is set
                // only after the Addressables load completes.
                GameObject prefab = result.m_LoadHandler.Result;
                GameObject go = InstantiateEffect(name, prefab, pos, parent);
                if (callback != null)
                {
                    callback(go);
                }
            }
            else
            {
                Debug.Log("未预加载特效");
            }
        }

        private GameObject InstantiateEffect(string name, GameObject prefab, Vector3 pos, Transform parent)
        {
            GameObject particle = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(name);
            if (particle == null)
            {
                Log.e("Instantiate effect but pool is null： " + name);
                particle = GameObject.Instantiate(prefab, TMonoSingleton<GameplayMgr>.S.EntityRoot);
            }
            // The instance is reparented before its world position is set, so it lands at pos
            // whatever the parent's transform is.
            particle.transform.parent = parent;
            particle.transform.position = pos;
            return particle;
        }
    }
}
