/*
 * Application singleton, hosted at "[App]/ApplicationMgr", that fills the base class's startup
 * hooks: third-party setup (60 fps, DOTween with errors-only logging, the SDK manager), keeping
 * the screen awake, and starting GameMgr.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	[TMonoSingletonAttribute("[App]/ApplicationMgr")]
	public class ApplicationMgr : AbstractApplicationMgr<ApplicationMgr>
	{
		protected override void InitThirdLibConfig()
		{
			Application.targetFrameRate = 60;
			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
			TMonoSingleton<SDKMgr>.S.Init();
		}

		private void InitSDK()
		{
			TMonoSingleton<DataAnalysisMgr>.S.Init();
			TSingleton<BuglyMgr>.S.Init();
			TSingleton<AdsMgr>.S.Init();
		}

		protected override void InitAppEnvironment()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep; // 游戏时屏幕常亮
		}

		protected override void StartGame()
		{
			GameMgr.S.InitGameMgr();
		}
	}
}
