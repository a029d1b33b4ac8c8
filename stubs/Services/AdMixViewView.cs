// Stand-in for the ad network's native (mix view) ad view: logs each show and hide request, shows nothing.
using TaurusXAdSdk.Api;
using UnityEngine;

namespace Ixberex
{
	public class AdMixViewView : MonoBehaviour
	{
		private string m_AdName;

		public void BindAdInterface(string adName)
		{
			m_AdName = adName;
		}

		public void ShowAd(int x, int y, AdPosition position)
		{
			Debug.Log("[Ad] mix view " + m_AdName + " at " + x + "," + y + " " + position);
		}

		public void HideAd()
		{
			Debug.Log("[Ad] mix view " + m_AdName + " hidden");
		}
	}
}
