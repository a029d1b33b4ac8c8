using Ixberex;

namespace SydaTia.Game
{
	/// <summary>The farm game's answers to the credit tasks (registered by CreditMgr).</summary>
	public class GameCreditParamValidator : CreditGameParamValidator
	{
		/// <summary>The level report is due once the player has reached that level.</summary>
		public override bool IsLevelReportEvt(int level)
		{
			return TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetLevel() >= level;
		}

		/// <summary>The farm gives no game items through credit missions: every mission is a credit task.</summary>
		public override bool HandleGameItemMission(CreditHttpPortData.Mission_Submit.SubData data)
		{
			return false;
		}
	}
}
