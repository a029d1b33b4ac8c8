/*
 * Holds shared constants: ad placement names, starting coin and diamond counts, sound names, the
 * script namespace prefix, offline-earning parameters, daily limits, and string keys used for
 * saved counters and analytics events.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class Define
    {
		/// <summary>
		/// 常规插屏广告
		/// </summary>
		public const string AD_PLACEMENT_INTER = "MainInter";
		/// <summary>
		/// Mission key string. Nothing shown here reads it.
		/// </summary>
		public const string MISSION_EGG = "egg";
		/// <summary>
		/// 常规激励视频广告
		/// </summary>
		public const string AD_PLACEMENT_REWARD = "MainReward";
		public const int DEFAULT_COIN_NUM		    = 0;			// 玩家初始金币，设置为 0
		public const int DEFAULT_DIAMOND_NUM		= 0;			// 玩家初始钻石，设置为 0


		//所有的音效资源名
		public const string SOUND_BUTTON_CLICK		= "Sound_ButtonClick";
		/// <summary>
		/// Sound resource names are referenced by these constants instead of being typed inline.
		/// </summary>
		public const string SOUND_BLOCK_UPGRADE     = "Sound_LevelUp";
		public const string SOUND_PANEL_CLOSE		= "Sound_Close";
		public const string SOUND_POSITIVE_EFFECT	= "Sound_Positive";
		public const string SOUND_EVOLVE			= "Sound_Evolve";

		//脚本地址前缀
		public const string NAME_SPACE_PREFIX		= "SydaTia.Game.";


		/// <summary>
        /// 函数作用：离线产金的相关参数的定义
        /// 创建时间：2022-5-16
        /// </summary>
		public const int OFFLINE_MAX_TIME			= 120;
		/// <summary>
        /// 函数作用：离线产金的相关参数的定义
        /// 创建时间：2022-5-16
        /// </summary>
		public const int OFFLINE_MIN_TIME			= 1800;
		/// <summary>
        /// 函数作用：离线产金的相关参数的定义
        /// 函数细节：最小的产金率
        /// 创建时间：2022-5-16
        /// </summary>
		public const int OFFLINE_RATE_MIN			= 2;
		/// <summary>
        /// 函数作用：离线产金的相关参数的定义
        /// 函数细节：最大的产金率
        /// 创建时间：2022-5-16
        /// </summary>
		public const int OFFLINE_RATE_MAX			= 6;

		/// <summary>
		/// AD参数
		/// </summary>
		public const string AD_MAIN_INTER = "MainInter";

		/// <summary>
		/// Same string as AD_PLACEMENT_REWARD, just as AD_MAIN_INTER matches AD_PLACEMENT_INTER, so
		/// the two names select the same placement.
		/// </summary>
		public const string AD_BONUS_REWARD = "MainReward";

		/// <summary>
		/// Evaluates to 10800.
		/// </summary>
		public const float AD_MAX_TIME = 3600 * 3;

		public const string DEFAULT_SOUND			= "default_UIBtn";

		/// <summary>
		/// 函数作用：UI界面存储类
		/// 函数细节：UINID用于解决UIID有用是字符串形式，方便管理
		/// 创建时间：2022-5-17
		/// </summary>
		public const string UI_TREE_ITEM = "TreeItem";
		public const string UI_SEED_ITEM = "";
		/// <summary>
		/// 函数作用：玩家对应物种的初始化等级
		/// 函数细节：默认定义为0级，但是我们要求等级位置为1级
		/// 创建时间：2022-5-17
		/// </summary>
		public const int DEFAULT_LEVEL_VALUE = 1;

		/// <summary>
		/// The next three values are shared caps used elsewhere in the game. Their units are not
		/// stated here.
		/// </summary>
		public const int TASK_MAX_LIMIT_COIN_COUNT = 600;

		public const int Max_Experience_For_EveryDay = 3000;

		public const float Max_Sick_Time = 3f;


		public const string EFFECT_HARVEST_TREE = "TreeEffect";

		/// <summary>
		/// Prefix to which further text is appended to form a key.
		/// </summary>
		public const string Server_Level_Up = "newcar_";

		/// <summary>
		/// Three separate daily wheel keys.
		/// </summary>
		public const string Wheel_Daily_1 = "daily_wheel1";
		public const string Wheel_Daily_3 = "daily_wheel3";
		public const string Wheel_Daily_5 = "daily_wheel5";

		public const string Daily_Task = "daily_Task";


		/// <summary>
		/// Keys for the first-guide and double-reward guide flags.
		/// </summary>
		public const string ShowFirstGuide = "FirstGuide";
		public const string ShowSecondGuide_DoubleGet = "SecondGuide";


		/// <summary>
		/// Key strings for counters and actions, kept in one place so that writers and readers use
		/// the same text.
		/// </summary>
		public const string LifetimeAdCount = "LifetimeAdCount";
		public const string Upgrade = "Upgrade";
		public const string OrderReward = "OrderReward";
		public const string OrderTime = "OrderTime";
		public const string ShareFriend = "ShareFriend";
		public const string ActivationCode = "ActivationCode";
		public const string SignCount = "Sign";
		public const string WheelTime = "WheelTime";
		public const string UseTool = "UseTool";
		public const string WatchDoubleAd = "WatchDoubleAd";
		public const string OpenWarehouse = "OpenWarehouse";
		public const string OpenUserInterface = "OpenUserInterface";
		public const string OpenRewardWheel = "OpenRewardWheel";

		public const string ADShow = "ADShow";

		/// <summary>
		/// AddToolsPanel sends this event name with "4" or "6" as its value.
		/// </summary>
		public const string ShowAD = "ShowAD";
	}

}
