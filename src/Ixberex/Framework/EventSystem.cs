using System;
using System.Collections.Generic;

namespace Ixberex
{
	/// <summary>
	/// Event handler: key is the event enum's int value.
	/// </summary>
	public delegate void Run(int key, params object[] param);

	public enum EngineEventID
	{
		OnApplicationQuit = 2000,
		OnApplicationPauseChange,
		OnApplicationFocusChange,
	}

	public enum SDKEventID
	{
		OnMixViewViewClicked = 3000,
	}

	/// <summary>
	/// Global event bus keyed by the int value of any event enum.
	/// </summary>
	public class EventSystem : TSingleton<EventSystem>
	{
		private Dictionary<int, List<Run>> m_Handlers = new Dictionary<int, List<Run>>();

		public bool Register<T>(T key, Run fun)
		{
			int id = Convert.ToInt32(key);
			if (!m_Handlers.TryGetValue(id, out var list))
			{
				list = new List<Run>();
				m_Handlers.Add(id, list);
			}
			if (fun == null || list.Contains(fun))
			{
				return false;
			}
			list.Add(fun);
			return true;
		}

		public void UnRegister<T>(T key, Run fun)
		{
			if (m_Handlers.TryGetValue(Convert.ToInt32(key), out var list))
			{
				list.Remove(fun);
			}
		}

		public bool Send<T>(T key, params object[] args)
		{
			int id = Convert.ToInt32(key);
			if (!m_Handlers.TryGetValue(id, out var list) || list.Count == 0)
			{
				return false;
			}
			// A handler may (un)register while we dispatch.
			foreach (var fun in list.ToArray())
			{
				fun(id, args);
			}
			return true;
		}
	}
}
