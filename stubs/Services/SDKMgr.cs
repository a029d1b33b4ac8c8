// Stand-in for the third-party SDK manager: nothing to set up.
using UnityEngine;

namespace Ixberex
{
	public class SDKMgr : TMonoSingleton<SDKMgr>
	{
		public void Init()
		{
			Debug.Log("[SDK] init");
		}
	}
}
