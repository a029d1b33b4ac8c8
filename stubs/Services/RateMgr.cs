// Stand-in for the app-store review prompt: the request is logged.
using UnityEngine;

namespace Ixberex
{
	public class RateMgr : TSingleton<RateMgr>
	{
		public void RequestReview()
		{
			Debug.Log("[Rate] review requested");
		}
	}
}
