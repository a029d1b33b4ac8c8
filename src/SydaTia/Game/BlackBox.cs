/*
 * Serves fruit, tree, tool and wheel-reward sprites through static lookups. Each lookup has its
 * own dictionary cache and ResLoader. On the first request for a key, the loader is allocated if
 * needed, the sprite is found by name in a named sprite data set, and the result is cached. Later
 * requests return the cached value. A null result is cached too, so a missing sprite is not looked
 * up again.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 函数作用：游戏黑盒定义，实现共通功能的调用
    /// 创建时间：2022-5-16
    /// </summary>
    public class BlackBox
    {
        /// <summary>
        /// The four caches are static and never cleared, so entries last as long as the app.
        /// </summary>
        static Dictionary<TreeType, Sprite> m_FruitIconDic = new Dictionary<TreeType, Sprite>();
        static Dictionary<TreeType, Sprite> m_TreeIconDic = new Dictionary<TreeType, Sprite>();
        static Dictionary<ToolsData.ToolsType, Sprite> m_ToolsIconDic = new Dictionary<ToolsData.ToolsType, Sprite>();
        static Dictionary<WheelType, Sprite> m_WheelTypeDic = new Dictionary<WheelType, Sprite>();

        /// <summary>
        /// Each loader is created on the first cache miss of its lookup and then reused for every
        /// later one.
        /// </summary>
        static ResLoader m_FruitIconLoader;
        static ResLoader m_TreeIconLoader;
        static ResLoader m_ToolsIconLoader;
        static ResLoader m_WheelLoader = null;

        public static Sprite GetFruitIconSpriteByType(TreeType tt)
        {
            if (m_FruitIconDic.ContainsKey(tt))
            {
                return m_FruitIconDic[tt];
            }
            if (m_FruitIconLoader == null)
            {
                m_FruitIconLoader = ResLoader.Allocate("FruitIcon", null);
            }
            // The sprite key is the enum's integer value, so a TreeType of 3 looks up "3".
            Sprite sp = TSingleton<UIMgrExtend>.S.FindSprite(m_FruitIconLoader, "SeedPanelSpritesData", ((int)tt).ToString());
            m_FruitIconDic.Add(tt, sp);
            return sp;
        }

        public static Sprite GetTreeIconByType(TreeType tt)
        {
            if (m_TreeIconDic.ContainsKey(tt))
            {
                return m_TreeIconDic[tt];
            }
            if (m_TreeIconLoader == null)
            {
                m_TreeIconLoader = ResLoader.Allocate("TreeIcon", null);
            }
            string str = "Tree_" + (int)tt;
            // SHUMIAO is the one exception to the "Tree_" plus number naming. For example, a
            // TreeType of 2 gives "Tree_2".
            if (tt == TreeType.SHUMIAO)
            {
                str = "shumiao";
            }
            Sprite sp = TSingleton<UIMgrExtend>.S.FindSprite(m_TreeIconLoader, "TreeItemSpritesData", str);
            m_TreeIconDic.Add(tt, sp);
            return sp;
        }

        public static Sprite GetToolIconByType(ToolsData.ToolsType tt)
        {
            if (m_ToolsIconDic.ContainsKey(tt))
            {
                return m_ToolsIconDic[tt];
            }
            if (m_ToolsIconLoader == null)
            {
                m_ToolsIconLoader = ResLoader.Allocate("ToolIcon", null);
            }
            // The key is "Panel_" followed by the enum name, so Kettle gives "Panel_Kettle".
            string str = "Panel_" + tt.ToString();

            Sprite sp = TSingleton<UIMgrExtend>.S.FindSprite(m_ToolsIconLoader, "AllPanelSpritesData", str);
            m_ToolsIconDic.Add(tt, sp);
            return sp;
        }
        
        public static Sprite GetWheelRewardByType(WheelType wt)
        {
            if (m_WheelTypeDic.ContainsKey(wt))
            {
                return m_WheelTypeDic[wt];
            }
            if (m_WheelLoader == null)
            {
                m_WheelLoader = ResLoader.Allocate("WheelReward", null);
            }
            // The key is the WheelType member name as written.
            string str = wt.ToString();
            Sprite sp = TSingleton<UIMgrExtend>.S.FindSprite(m_WheelLoader, "WheelPanelSpritesData", str);
            m_WheelTypeDic.Add(wt, sp);
            return sp;
        }
}
}
