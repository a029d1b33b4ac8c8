// Stand-in for the crash reporting service (Bugly): nothing is reported.
using UnityEngine;

namespace Ixberex
{
	public class BuglyMgr : TSingleton<BuglyMgr>
	{
		public void Init()
		{
			Debug.Log("[Bugly] init");
		}
	}
}
