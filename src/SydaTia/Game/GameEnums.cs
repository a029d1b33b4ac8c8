namespace SydaTia.Game
{
	// Normal stays last: TreeMgr draws a sickness from every name but the last one.
	// The sickness values match ToolsData.ToolsType (Kettle, Fertilizer, Potion).
	public enum TreeState
	{
		LackWater = 0,
		LackFertilizer = 1,
		Pests = 2,
		Normal = 3,
	}

	// Fruit ids of the FruitTreeList table (0 = none); SHUMIAO (sapling) comes after the fruits.
	public enum TreeType
	{
		Apple = 1,
		Pear = 2,
		Peach = 3,
		Orange = 4,
		Cherry = 5,
		Grape = 6,
		SHUMIAO = 100,
	}

	public enum TreeLockType
	{
		Lock,
		UnLock,
	}

	public enum WheelType
	{
	}

	public enum GuideMethod
	{
		NoMessage,
	}

	public enum GuideParamKey
	{
		CompleteTask,
	}

	// FirstGuide and FruitInfo are one guide under two names.
	public enum GuideType
	{
		FirstGuide = 0,
		FruitInfo = 0,
		SecondType = 1,
	}

	public enum EventID
	{
		GuideDelayStart = 0,
		GuideEventTrigger,
		OnAddCoinNum,
		OnCompleteTask,
		OnDayRefresh,
		OnDoubleGetEffectBegin,
		OnDoubleGetEffectEnd,
		OnDoubleGetFruit,
		OnExperienceChange,
		OnFruitChange,
		OnGetTaskCoinUpdate,
		OnLevelUp,
		OnTaskComleShow,
		OnTimeRefresh,
		OnToolsCountUpdate,
		OnTreeHarvest,
		OnTreeSick,
		OnUnLockSeed,
		OnUpdateLoadProgress,
	}

	// Two names of one panel share a value; the prefab is named by Enum.GetName.
	public enum UIID
	{
		LogoPanel = 0,
		MainPanel = 1,
		MainGamePanel = 1,
		AddToolsPanel,
		HarvestPanel,
		WareHousePanle,
		OfflinePanel,
		LevelUpPanel,
		UnLockSeedPanel,
		SettingPanel,
		WheelPanel,
		ToolsPanel,
		InfoPanel,
		LoginPanel,
		DailyAttendancePanel,
		RewardYpeSelectPanel,
		CreditCoinBarPanel,
		FloatMessagePanel,
		DarkBackground,
		MyGuidePanel,
		MyGuideTipsPanel,
		WorldGuideClickPanel,
		AdDynamicShowPanel,
		AdStaticShowPanel,
	}

	public enum AdType
	{
		DoubleGetFruit,
		AutoDoubleSummon,
		DoubleIncome,
	}
}
