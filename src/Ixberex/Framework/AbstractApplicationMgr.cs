using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// Starts the app when the singleton is made and turns the engine's pause/focus/quit callbacks into EngineEventID
	/// events; dirty save data is written after them on pause, focus loss and quit.
	/// </summary>
	public abstract class AbstractApplicationMgr<T> : TMonoSingleton<T> where T : TMonoSingleton<T>
	{
		public override void OnSingletonInit()
		{
			base.OnSingletonInit();
			InitThirdLibConfig();
			InitAppEnvironment();
			StartGame();
		}

		protected virtual void InitThirdLibConfig()
		{
		}

		protected virtual void InitAppEnvironment()
		{
		}

		protected abstract void StartGame();

		protected void OnApplicationPause(bool pause)
		{
			TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pause);
			if (pause)
			{
				DataClassHandler.SaveAll();
			}
		}

		protected void OnApplicationFocus(bool focus)
		{
			TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationFocusChange, focus);
			if (!focus)
			{
				DataClassHandler.SaveAll();
			}
		}

		protected void OnApplicationQuit()
		{
			TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationQuit, true);
			DataClassHandler.SaveAll();
		}
	}
}
