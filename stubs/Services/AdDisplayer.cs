// Stand-in for the ad network's interstitial displayer: logs the request, shows nothing.
using UnityEngine;

namespace Ixberex
{
	public class AdDisplayer
	{
		private string m_PlacementID;

		public static AdDisplayer Builder()
		{
			return new AdDisplayer();
		}

		public AdDisplayer SetPlacementID(string id)
		{
			m_PlacementID = id;
			return this;
		}

		public void Show(string tag)
		{
			Debug.Log("[Ad] interstitial " + m_PlacementID + " " + tag);
		}
	}
}
