// Stand-in for the ad network's mix view readiness check: no ad is ever loaded.
namespace SydaTia.Game
{
	public static partial class GameExtensions
	{
		public static bool IsMixViewAdReady(string adName)
		{
			return false;
		}
	}
}
