/*
 * Owns every live tree controller, splits them between a normal list and a sick list, and ticks
 * them each frame. StartSpawnTree takes a pooled or freshly instantiated object under a ground,
 * wraps it in a factory-made controller and plants it. On a timer it picks a random healthy,
 * not-yet-harvestable tree and gives it a problem state, with a guide override early on.
 * ChangeTreeState keeps list membership in step with state, RecycleTree returns a tree to the
 * pool, and an event toggles the double-income flag.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TreeMgr : TSingleton<TreeMgr>, IMgr
    {
	    private bool m_IsDoubleGet = false;
        public bool IsDoubleGet
        {
	        get
	        {
		        return m_IsDoubleGet;
            }
        }
        List<ITreeController> m_SickTreeList = new List<ITreeController>();
        List<ITreeController> m_NormalTreeList = new List<ITreeController>();
        private TreeSpawnFactory m_TreeSpawnFactory = new TreeSpawnFactory();
        private float m_SickTimer = 0.0f;
        /// <summary>
        /// Seconds between attempts to make a tree sick; the timer only advances while at least one
        /// normal tree exists.
        /// </summary>
        private float m_SickTime = Define.Max_Sick_Time;
        private int m_MaxSickCount = 20;
        public ITreeController StartSpawnTree(TreeType treeType, IGroundView ground, int remainTime = 0, TreeState treeState = TreeState.Normal)
        {
            var prefabName = GetTreePrefabNameByTreeType(treeType);
            var loaderItem = TreeLoader.S.GetLoaderItemByPrefabName(prefabName);
            // Spawning needs the prefab's load to have completed; otherwise this returns null and
            // nothing is planted.
            if (loaderItem != null && loaderItem.m_LoadHandler.IsValid())
            {
                var prefab = loaderItem.m_LoadHandler.Result;
                var go = GameObjectPoolMgr.S.Allocate(prefabName);
                if (go == null)
                {
                    go = GameObject.Instantiate(prefab, ground.MyTransform());
                }
                else
                {
                    go.transform.SetParent(ground.MyTransform());
                }
                // A pooled object can keep an old position and scale, so both are reset after
                // reparenting.
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                var controller = m_TreeSpawnFactory.CreateTree(treeType, go.GetComponent<TreeItem>(), ground, remainTime);
                if (treeState == TreeState.Normal)
                {
	                m_NormalTreeList.Add(controller);
                }
                else
                {
	                m_SickTreeList.Add(controller);
                }
                ground.PlantTree(controller, treeState);
                return controller;
            }

            return null;
        }

        public string GetTreePrefabNameByTreeType(TreeType treeType)
        {
            // Every tree type maps to the same name, the one TreeLoader preloads and pools.
            return "TreeItem";
        }

        public int GetTreeCount()
        {
	        return m_NormalTreeList.Count + m_SickTreeList.Count;
        }

        public void RecycleTree(ITreeController controller)
        {
	        // Reset runs before the state is read, so the list this tree is removed from depends
	        // on the state Reset leaves.
	        controller.Reset();
	        if (controller.GetTreeState() == TreeState.Normal)
	        {
		        if (m_NormalTreeList.Contains(controller))
		        {
			        m_NormalTreeList.Remove(controller);
		        }
	        }
	        else
	        {
		        if (m_SickTreeList.Contains(controller))
		        {
			        m_SickTreeList.Remove(controller);
		        }
	        }
	        GameObjectPoolMgr.S.Recycle(controller.GetView().gameObject);
        }

        public List<ITreeController> GetSickTreeList ()
        {
	        return m_SickTreeList;
        }
		//树木的管理类
		//管理树木创建，销毁等
        public void Init()
        {
	        Ixberex.TSingleton<Ixberex.EventSystem>.S.Register<EventID>(EventID.OnDoubleGetFruit, OnDoubleGetFruitMethod);
        }

        private void OnDoubleGetFruitMethod (int key, object[] param)
        {
	        // The event's first parameter must be a boxed bool; any other type throws on the cast.
	        m_IsDoubleGet = (bool) param[0];
	        if (IsDoubleGet)
	        {
		        Debug.Log("双倍收入-------");
            }
	        else
	        {
		        Debug.Log("正常收入--------");
            }
        }

        public void Update()
        {
	        
	        for (var i = 0; i < m_NormalTreeList.Count; i++)
	        {
		        m_NormalTreeList[i].Update();
	        }
	        
	        for (var i = 0; i < m_SickTreeList.Count; i++)
	        {
		        m_SickTreeList[i].Update();
	        }
	        ChoiceTreeAddNegativeBuffer();
	        
	        // Pressing T logs how many trees are in each list and each tree's transform, for
	        // inspecting the lists at runtime.
	        if (Input.GetKeyDown(KeyCode.T))
	        {
		        Debug.Log("正常树："+m_NormalTreeList.Count);
		        for (var i = 0; i < m_NormalTreeList.Count; i++)
		        {
			        Debug.Log("树：", m_NormalTreeList[i].GetView().transform);
		        }

		        Debug.Log("生病树：" + m_SickTreeList.Count);
		        for (var i = 0; i < m_SickTreeList.Count; i++)
		        {
			        Debug.Log("树：", m_SickTreeList[i].GetView().transform);
		        }
	        }
        }

        private void ChoiceTreeAddNegativeBuffer()
        {
	        if (m_NormalTreeList.Count > 0)
	        {
		        m_SickTimer += Time.deltaTime;
		        if (m_SickTimer >= m_SickTime)
		        {
			        m_SickTimer = 0.0f;
                    // Until guide step 2 is finished, each timer expiry makes the first ground
                    // tree lack water and calls SetAlwaysNotSick(true) on its grow way, skipping
                    // the random pick.
                    if (!GuideMgr.S.IsGuideFinish(2))
                    {
                        var firstTree = GroundMgr.S.GetFirstGroundTree();
                        if (firstTree != null)
                        {
                            firstTree.SetTreeState(TreeState.LackWater);
                            firstTree.GetGrowWay().SetAlwaysNotSick(true);
                            return;
                        }
                    }
			        // Integer Random.Range excludes the upper bound, so with n names in TreeState
			        // the index runs from 0 to n-2 and is cast straight to a state.
			        var stateIndex = UnityEngine.Random.Range(0, Enum.GetNames(typeof(TreeState)).Length-1);
			        var findFailCount = 0;
			        // The search starts at a random index and walks forward with wraparound,
			        // skipping trees that can be harvested or cannot sicken, and gives up after
			        // checking every tree once. For example, with 3 trees starting at index 2, it
			        // tries 2, 0 and 1, and a failure on all three leaves controller null.
			        var randomIndex = UnityEngine.Random.Range(0, m_NormalTreeList.Count);
			        var controller = m_NormalTreeList[randomIndex];
			        findFailCount++;
			        //过滤
			        while (controller.GetGrowWay().IsCanHarvest()||!controller.GetGrowWay().IsCanSick())
			        {
				        //如果把所有的都寻找一遍，都没找到，就退出
				        if (findFailCount >= m_NormalTreeList.Count)
				        {
					        controller = null;
					        break;
				        }
                        
				        randomIndex++;
				        if (randomIndex >= m_NormalTreeList.Count)
				        {
					        randomIndex = 0;
				        }
				        controller = m_NormalTreeList[randomIndex];
				        findFailCount++;
			        }
			        if (controller != null)
			        {
				        //控制器的生病了
				        controller.SetTreeState((TreeState)stateIndex);
				        Debug.Log("生病状态");
			        }
		        }
	        }
	        
        }

        /// <summary>
        /// Keeps a controller in exactly one of the two lists; the Contains checks make repeated
        /// calls with the same state harmless.
        /// </summary>
        public void ChangeTreeState(ITreeController controller,TreeState treeState)
        {
	        if (treeState == TreeState.Normal)
	        {
		        if (!m_NormalTreeList.Contains(controller))
		        {
			        m_NormalTreeList.Add(controller);
		        }

		        if (m_SickTreeList.Contains(controller))
		        {
			        m_SickTreeList.Remove(controller);
		        }

	        }
	        else
	        {
		        if (m_NormalTreeList.Contains(controller))
		        {
			        m_NormalTreeList.Remove(controller);
		        }
		        if (!m_SickTreeList.Contains(controller))
		        {
			        m_SickTreeList.Add(controller);
		        }
	        }
	       
        }
        
    }
}
