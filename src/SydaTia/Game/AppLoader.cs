/*
 * Starts up the app: Awake reaches TMonoSingleton<ApplicationMgr>.S and logs its type name, and
 * Start then destroys this loader's own game object.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	
	public class AppLoader : MonoBehaviour
	{
		/// <summary>
        /// 函数作用：初始化应用程序管理器
        /// 创建时间：2022-5-16
        /// </summary>
		private void Awake()
		{
			Log.i("Init[{0}]", TMonoSingleton<ApplicationMgr>.S.GetType().Name);
		}

        /// <summary>
        /// 函数作用：销毁挂载脚本的游戏对象
        /// 创建时间：2022-5-16
        /// </summary>
		private void Start()
		{
			Destroy(gameObject);
		}
	}
}
