using Ixberex;

namespace SydaTia.Game
{
	/// <summary>
	/// The start of the game: tables, UI root, logo panel, gameplay and the daily refresh.
	/// </summary>
	public class GameMgr : TSingleton<GameMgr>
	{
		public void InitGameMgr()
		{
			TableLoader.LoadAll();
			TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LogoPanel);
			TMonoSingleton<GameplayMgr>.S.InitGameplay();
			TSingleton<DailyRefreshMgr>.S.Init();
		}

		public void StartGuide()
		{
			TMonoSingleton<GuideMgr>.S.StartGuide();
		}
	}
}
