// Stand-in for the credit module's remote config service: the values come from Resources/CreditRemoteConf.txt.
using System.Collections.Generic;

namespace Ixberex
{
	public class CreditRemoteConfMgr : TSingleton<CreditRemoteConfMgr>
	{
		public class FullCtrHandler
		{
			public int ctrUpDuration;
			public int ctrUpStart;
		}

		public class FullAdHandler
		{
			public float adCD;
		}

		public class InvitationHandler
		{
			public int inviteCountNeed;
			public int inviteCoinNeed;
		}

		public FullCtrHandler fullCtrHandler = new FullCtrHandler();
		public FullAdHandler fullAdHandler = new FullAdHandler();
		public InvitationHandler invitationHandler = new InvitationHandler();

		public override void OnSingletonInit()
		{
			Dictionary<string, string> conf = CreditUtils.ReadSettings("CreditRemoteConf.txt");
			fullCtrHandler.ctrUpDuration = Helper.String2Int(conf.GetValueOrDefault("ctrUpDuration"));
			fullCtrHandler.ctrUpStart = Helper.String2Int(conf.GetValueOrDefault("ctrUpStart"));
			fullAdHandler.adCD = Helper.String2Int(conf.GetValueOrDefault("adCD"));
			invitationHandler.inviteCountNeed = Helper.String2Int(conf.GetValueOrDefault("inviteCountNeed"));
			invitationHandler.inviteCoinNeed = Helper.String2Int(conf.GetValueOrDefault("inviteCoinNeed"));
		}

		/// <summary>The config is there at once; listeners are told it arrived.</summary>
		public void FetchConf()
		{
			TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditRemoteConfFetched_CoinDamp);
		}
	}
}
