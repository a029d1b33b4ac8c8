// Stand-in for the remote config service: no server, the local settings stay; the callback is told at once.
using System;
using UnityEngine;

namespace Ixberex
{
	public class RemoteConfigMgr : TSingleton<RemoteConfigMgr>
	{
		public void StartChecker(Action callback)
		{
			Debug.Log("[RemoteConfig] no remote config, local settings kept");
			callback?.Invoke();
		}
	}
}
