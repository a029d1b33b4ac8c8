// Example: the caller's part of the credit module's library pieces that no panel of the game hosts (draw group, task and
// achievement groups, prize group, reward holders, withdraw panels), run on the stand-in player loop.
using System;
using Ixberex;
using SydaTia.Game;
using UnityEngine;

// Reset comes before the AppLoader object is created so that it runs on a fresh loop.
PlayerLoop.Reset();
new GameObject("AppLoader").AddComponent<AppLoader>();
while (UIMgr.S.FindPanel(UIID.MainPanel) == null) PlayerLoop.Step(0.1f);
CreditHttpPortData.Mission_Submit.Record last = null;
// The handler reads the event's first argument as SubData and keeps only its record.
EventSystem.S.Register(CreditEventID.OnCreditMissionVerified, (k, a) => last = ((CreditHttpPortData.Mission_Submit.SubData)a[0]).record);
// Every path passed to Show and Click is resolved under this canvas prefix.
const string CanvasPath = "UIRoot/Canvas/";

Step("Open the host panel: one task item per daily record, one per achievement, one prize item per prize row");
UIMgr.S.OpenPanel(ExampleUI.CreditCenterPanel);
PlayerLoop.RunSeconds(1);
Show("CreditCenterPanel");

Step("Claim the sign-in task and an achievement: each marks its record and opens GetPropertyPanel");
// "#0" and "#1" pick a clone by its position among the scroll content's children.
Click("CreditCenterPanel/m_DailyGroup/m_Scroll/content/m_ItemBase(Clone)#0/m_BtnClaim");
Click("CreditCenterPanel/m_AchieveGroup/m_Scroll/content/m_ItemBase(Clone)#1/m_BtnClaim");
Console.WriteLine($"signed today: {DataClassHandler<CreditLocalData>.data.signData.isSignedToday}");
Show("CreditCenterPanel/m_DailyGroup");
Show("CreditCenterPanel/m_AchieveGroup");
Show("GetPropertyPanel");

Step("Jackpot draw");
// The cast works because CreditCenterPanel is opened under the ExampleUI id.
var center = (CreditCenterPanel)UIMgr.S.FindPanel(ExampleUI.CreditCenterPanel);
center.m_DrawGroup.StartDraw(() => Console.WriteLine("draw callback"));
PlayerLoop.RunSeconds(5);
var jp = DataClassHandler<CreditJackpotData>.data;
Console.WriteLine($"jackpot: phone {jp.phoneChips}, super {jp.superPhoneChips}, coin bag {jp.coinBagPieces}; points {DataClassHandler<CreditLocalData>.data.strPt}");
Show("CreditJackpotPopPanel");

Step("Reward holders: shown and submitted once after the ad, however often the ad calls back");
Click("CreditCenterPanel/m_DailyGroup/m_Scroll/content/m_ItemBase(Clone)#1/m_BtnClaim");
GetPropertyMgr.S.SetHolder(new GetCoinPropertyHolder { reward = last.bonus, canDouble = true, missionId = last.mission_id, recordId = last.id });
GetPropertyMgr.S.SetHolderDouble(new GetIphonePiecePropertyHolder { reward = 2 });
// Each ad callback runs twice, two times per holder, to see how often the holders are shown and
// submitted.
for (int i = 0; i < 2; i++)
{
	ADShowControl.S.ShowIncentiveAD(() => GetPropertyMgr.S.OnPropertyAdFinishSuccess(false), "Reward", null, "Reward0");
	ADShowControl.S.ShowIncentiveAD(() => GetPropertyMgr.S.OnDoublePropertyAdFinishSuccess(false), "Reward", null, "Reward0");
}
PlayerLoop.RunSeconds(1);
Console.WriteLine($"points {DataClassHandler<CreditLocalData>.data.strPt}, phone pieces {jp.phoneChips}");

Step("My prizes: the address button");
Click("CreditCenterPanel/m_PrizeGroup/m_BtnAddress");
Console.WriteLine($"address panel open: {UIMgr.S.FindPanel(CreditUI.CreditPrizeAddressPanel) != null}");

Step("Withdraw: too few points for the second choice, enough for the first, then the invite check and the submit");
UIMgr.S.OpenPanel(CreditUI.CreditWithdrawPanel);
// item1 is tried first and item0 second, to match the step's "too few points" case followed by the
// "enough" case.
Click("CreditWithdrawPanel/m_ToggleGroup/item1");
Click("CreditWithdrawPanel/m_BtnWithdraw");
Click("CreditWithdrawPanel/m_ToggleGroup/item0");
Click("CreditWithdrawPanel/m_BtnWithdraw");
PlayerLoop.RunSeconds(1);
Show("CreditWithdrawConfirmPanel");
Click("CreditWithdrawConfirmPanel/m_BtnWithdraw");
PlayerLoop.RunSeconds(1);
Show("CreditWithdrawPanel/m_TxtTokens");
PlayerLoop.Quit();

static void Step(string s) => Console.WriteLine("\n== " + s);
static void Show(string path) => Console.WriteLine(PlayerLoop.Show(CanvasPath + path));
// Each click is followed by half a second of loop time, so panels opened by the click exist before
// the next Show or Click.
static void Click(string path)
{
	Console.WriteLine($"click {path}: {PlayerLoop.Click(CanvasPath + path)}");
	PlayerLoop.RunSeconds(0.5f);
}

/// <summary>
/// 5000 stays clear of the CreditUI values, which start at 1000.
/// </summary>
enum ExampleUI
{
	CreditCenterPanel = 5000,
}

/// <summary>The caller's panel: it makes the credit groups from their prefabs and starts them when it opens.</summary>
class CreditCenterPanel : AbstractPanel
{
	[NonSerialized] public CreditDrawGroup m_DrawGroup;
	CreditDailyTaskGroup m_DailyGroup;
	CreditAchievementGroup m_AchieveGroup;
	CreditMyPrizeGroup m_PrizeGroup;

	/// <summary>
	/// The groups are built once here. OnPanelOpen fills them on every open, so it depends on this
	/// having run first.
	/// </summary>
	protected override void OnUIInit()
	{
		m_DrawGroup = Group<CreditDrawGroup>("m_DrawGroup");
		m_DailyGroup = Group<CreditDailyTaskGroup>("m_DailyGroup");
		m_AchieveGroup = Group<CreditAchievementGroup>("m_AchieveGroup");
		m_PrizeGroup = Group<CreditMyPrizeGroup>("m_PrizeGroup");
	}

	protected override void OnPanelOpen(params object[] args)
	{
		m_DrawGroup.Init(this);
		m_DailyGroup.InitItems(this);
		m_AchieveGroup.InitItems(this);
		m_PrizeGroup.Init();
	}

	/// <summary>
	/// A prefab in Resources must be named exactly like the component type T. Renaming the instance
	/// to the field name is what makes paths such as "CreditCenterPanel/m_DailyGroup" resolve.
	/// </summary>
	T Group<T>(string name) where T : Component
	{
		GameObject go = Instantiate(Resources.Load<GameObject>(typeof(T).Name), transform);
		go.name = name;
		return go.GetComponent<T>();
	}
}
