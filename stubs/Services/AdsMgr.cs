// Stand-in for the ad network manager (splash and fullscreen ads): logs the request, shows nothing.
using UnityEngine;

namespace Ixberex
{
	public class AdsMgr : TSingleton<AdsMgr>
	{
		public void Init()
		{
			Debug.Log("[Ad] init");
		}

		public void ShowSplashAD(string tag)
		{
			Debug.Log("[Ad] splash " + tag);
		}

		public void ShowMixFullscreenAd(string tag)
		{
			Debug.Log("[Ad] fullscreen " + tag);
		}
	}
}
