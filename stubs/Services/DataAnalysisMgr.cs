// Stand-in for the analytics service: events are logged, not sent.
using UnityEngine;

namespace Ixberex
{
	public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
	{
		public void Init()
		{
			Debug.Log("[Analytics] init");
		}

		public void CustomEvent(string name, string value = null)
		{
			Debug.Log("[Analytics] " + name + (value == null ? "" : " " + value));
		}
	}
}
