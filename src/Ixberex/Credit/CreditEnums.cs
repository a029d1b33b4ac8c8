namespace Ixberex
{
	/// <summary>Credit module events; values start at 1000 so they never clash with EventID.</summary>
	public enum CreditEventID
	{
		OnCreditPtUpdate = 1000,
		OnCreditMissionInfoFetched,
		OnCreditRemoteConfFetched_CoinDamp,
		OnCreditMissionVerified,
		OnCreditRequestTimeout,
		OnCreditTaskTrigger,
		OnCreditTaskChecked,
		OnCreditTaskRewardVerified,
		OnCreditDoSign,
		OnCreditInviteInfoFetched,
		OnCreditWithdrawInfoFetched,
		OnCreditUserInfoFetched,
		OnCreditSettingBack,
		OnCreditAddGameToken,
		OnJackPotActDone,
		CreditRefreshDrawTestDatas,
	}

	/// <summary>Credit module panels; a panel's prefab is named after its ID.</summary>
	public enum CreditUI
	{
		GetPropertyPanel = 1000,
		CreditCommonPopPanel,
		CreditJackpotPopPanel,
		CreditMixAdDisplayPanel,
		CreditPopRecordPanel,
		CreditPrizeAddressPanel,
		CreditServerConnectPanel,
		CreditWithdrawPanel,
		CreditWithdrawConfirmPanel,
	}

	public enum PropertyType
	{
		Coin,
		CoinBagPiece,
		GameToken,
		IphonePiece,
		IphoneSuperPiece,
		Item,
		TvPiece,
		TvSuperPiece,
	}

	public enum CreditTaskType
	{
		CheckMaxLvlUp,
	}

	/// <summary>Failure codes of the credit server.</summary>
	public enum CreditResponseDataCode
	{
		CODE_MISSION_DAILY_COUNT = 4001,
		CODE_MISSION_GLOBAL_COUNT = 4002,
	}
}
