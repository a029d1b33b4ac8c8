// Stand-in for WeChat sign-in: the request is logged; no account is ever linked.
using UnityEngine;

namespace Ixberex
{
	public class WeShareMgr : TSingleton<WeShareMgr>
	{
		public void Login(LoginType type)
		{
			Debug.Log("[WeShare] login " + type + " not available");
		}
	}
}
