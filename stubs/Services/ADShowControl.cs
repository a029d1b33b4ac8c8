// Stand-in for the ad network's rewarded-video control: the video always plays to its end.
using System;
using UnityEngine;

namespace Ixberex
{
	public class ADShowControl : TSingleton<ADShowControl>
	{
		public void ShowIncentiveAD(Action success, string tag, Action fail, string placement)
		{
			Debug.Log("[Ad] rewarded video " + tag + "/" + placement + " watched");
			success?.Invoke();
		}
	}
}
