/*
 * Drives the credit features (wheel, level-up coins, withdrawal, jackpot draw, task lists, prizes,
 * reward holders, weighted picks, failure codes and mission info) on a fresh game through Harness
 * and PlayerLoop. Each test starts with Harness.Start, then acts by UI clicks, direct manager
 * calls or EventSystem sends. It checks the arguments panels were opened with, label text and the
 * CreditLocalData save. Click and Submit each run the loop for one second, so queued replies and
 * panel openings settle before the asserts. Host puts a group prefab under a blank panel, so a
 * group can be tested on its own.
 */
using System.Linq;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CreditTests
	{
		/// <summary>
		/// Every UI path in these tests is relative to this canvas root.
		/// </summary>
		const string CanvasPath = "UIRoot/Canvas/";
		/// <summary>
		/// Expression-bodied, so the save data is read again on each access rather than cached.
		/// </summary>
		static CreditLocalData Local => DataClassHandler<CreditLocalData>.data;

		static void Click(string path)
		{
			// On a missed click the path is the failure message; the second of loop time lets the
			// click's effects finish.
			Assert.True(PlayerLoop.Click(CanvasPath + path), path);
			PlayerLoop.RunSeconds(1);
		}

		static string Text(string path) => PlayerLoop.Find(CanvasPath + path).GetComponent<Text>().text;

		/// <summary>
		/// openArgs are the values the panel was opened with; null when the panel is not open,
		/// which the wheel test uses to tell a tool slice from a coin slice.
		/// </summary>
		static object[] Args<T>(T id) => UIMgr.S.FindPanel(id)?.openArgs;

		/// <summary>A credit group (its prefab) hosted by a blank panel, as a caller's panel would host it.</summary>
		static T Host<T>(out AbstractPanel panel) where T : Component
		{
			// The prefab is loaded from Resources by the type's name, so T must match a prefab of
			// that name.
			panel = UIMgr.S.OpenPanel(CreditUI.CreditMixAdDisplayPanel);
			var go = Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), panel.transform);
			// Dropping the "(Clone)" suffix lets scene paths such as
			// "CreditMixAdDisplayPanel/CreditDailyTaskGroup/..." resolve.
			go.name = typeof(T).Name;
			return go.GetComponent<T>();
		}

		static void Submit(string missionId)
		{
			// The one second after submitting lets the verified or failed events run before the
			// caller asserts.
			CreditServerMgr.S.MissionSubmit(missionId, 0, 0, 1);
			PlayerLoop.RunSeconds(1);
		}

		[Fact]
		public void WheelSpinSpendsAChanceAndGivesTheSliceReward()
		{
			Harness.Start();
			Click("MainPanel/m_RotaryTableBtn");
			// A fresh save starts with five spins.
			Assert.Equal("5", Text("WheelPanel/m_TxtWheelCount"));
			var tools = GameDataMgr.S.GetToolsData();
			int[] before = { tools.GetToolCountByType(ToolsData.ToolsType.Fertilizer), tools.GetToolCountByType(ToolsData.ToolsType.Kettle), tools.GetToolCountByType(ToolsData.ToolsType.Potion) };
			Click("WheelPanel/m_BtnWheel");
			// Six seconds cover the spin, after which the wheel panel has closed by itself.
			PlayerLoop.RunSeconds(6);
			Assert.Null(UIMgr.S.FindPanel(UIID.WheelPanel));
			Assert.Equal(4, Local.wheelData.chance);
			// A tool slice opens AddToolsPanel with the tool type first and 1 second; a coin slice
			// opens no such panel.
			object[] tool = Args(UIID.AddToolsPanel);
			if (tool != null)
			{
				// Ids 1, 3, 5: fertilizer, kettle or potion, in accept mode.
				var type = (ToolsData.ToolsType)(int)tool[0];
				// Maps the tool type to its index in before[]: fertilizer 0, kettle 1, potion 2.
				int slot = type == ToolsData.ToolsType.Fertilizer ? 0 : type == ToolsData.ToolsType.Kettle ? 1 : 2;
				Assert.Equal(1, tool[1]);
				// The tool slice adds five of that tool at once and gives no points.
				Assert.Equal(before[slot] + 5, tools.GetToolCountByType(type));
				Assert.Equal(0, Local.GetPts());
			}
			else
			{
				var rewards = new[] { 50, 100, 300 };
				// A coin slice credits one of these sums and shows the coin GetPropertyPanel.
				Assert.Contains((int)Local.GetPts(), rewards);
				Assert.Equal(PropertyType.Coin, Args(CreditUI.GetPropertyPanel)[0]);
				Assert.Equal(Local.strPt, Text("MainPanel/m_CoinText"));
			}
			// The accept panel's ad gives the doubled figure its button shows.
			UIMgr.S.OpenTopPanel(UIID.AddToolsPanel, null, (int)ToolsData.ToolsType.Kettle, 1, 1);
			// With arguments (kettle, 1, 1) the button promises ten kettles, and the click must
			// add exactly ten.
			Assert.Equal("领取水壶x10", Text("AddToolsPanel/m_AddToolBtnText"));
			int kettles = tools.GetToolCountByType(ToolsData.ToolsType.Kettle);
			Click("AddToolsPanel/m_AddToolBtn");
			Assert.Equal(kettles + 10, tools.GetToolCountByType(ToolsData.ToolsType.Kettle));
		}

		[Fact]
		public void WheelWithoutChanceDoesNotSpin()
		{
			Harness.Start();
			// Set before the panel opens so it reads zero chances.
			Local.wheelData.chance = 0;
			Click("MainPanel/m_RotaryTableBtn");
			Click("WheelPanel/m_BtnWheel");
			PlayerLoop.RunSeconds(6);
			Assert.NotNull(UIMgr.S.FindPanel(UIID.WheelPanel));
			// totalWheelCount still 0 shows the click counted no spin.
			Assert.Equal(0, Local.wheelData.totalWheelCount);

			// Leaving by the back button hides the wheel's ad.
			string output = Harness.Output(() => Click("WheelPanel/m_BtnBack"));
			// Output captures the log text written during the click.
			Assert.Null(UIMgr.S.FindPanel(UIID.WheelPanel));
			Assert.Contains("[Ad] mix view MainMixView hidden", output);
		}

		[Fact]
		public void LevelUpCoinsAreCreditedShownDoubledAndSaved()
		{
			Harness.Start();
			// G is a debug key that raises the player one level.
			PlayerLoop.PressKey(KeyCode.G);
			PlayerLoop.RunSeconds(1);
			object[] args = Args(UIID.LevelUpPanel);
			Assert.Equal("newcar_2", args[0]);
			// The level-up credits 60 coins; the double button adds another 60.
			Assert.Equal("60", Text("MainPanel/m_CoinText"));
			Click("LevelUpPanel/m_DoubleGetBtn");
			Assert.Equal("120", Text("MainPanel/m_CoinText"));
			// Restart reloads from the save, so 120 must have been stored.
			Harness.Restart();
			Assert.Equal("120", Text("MainPanel/m_CoinText"));
		}

		[Fact]
		public void WithdrawNeedsPointsThenInvitesThenSubmits()
		{
			Harness.Start();
			UIMgr.S.OpenPanel(CreditUI.CreditWithdrawPanel);
			Assert.Equal("所需金币 300", Text("CreditWithdrawPanel/m_TxtNeed"));
			Click("CreditWithdrawPanel/m_BtnWithdraw");
			// With too few points the withdraw button opens no confirm panel.
			Assert.Null(UIMgr.S.FindPanel(CreditUI.CreditWithdrawConfirmPanel));
			// The invite achievement brings the 300 points the panel asked for.
			Submit("achv_invite");
			Assert.Equal("300", Text("CreditWithdrawPanel/m_TxtTokens"));
			Click("CreditWithdrawPanel/m_BtnWithdraw");
			Assert.Equal("立即提现", Text("CreditWithdrawConfirmPanel/m_TxtButton"));
			Click("CreditWithdrawConfirmPanel/m_BtnWithdraw");
			// Confirming spends all 300 points.
			Assert.Equal(0, Local.GetPts());
		}

		[Theory]
		[InlineData(3, 2)]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		public void WithdrawConfirmClosesBothPanelsUnlessEveryInviteIsValid(int total, int valid)
		{
			Harness.Start();
			UIMgr.S.OpenPanel(CreditUI.CreditWithdrawPanel);
			// The record is sent right after the confirm panel opens, so the panel shows it.
			UIMgr.S.OpenTopPanel(CreditUI.CreditWithdrawConfirmPanel, null, 0);
			// This invite record comes before the server's own answer.
			EventSystem.S.Send(CreditEventID.OnCreditInviteInfoFetched, new CreditHttpPortData.Get_Invitation_Record.SubData { total = total, valid = valid });
			// In every case the button switches to the invite label, and clicking it closes both
			// panels without spending points.
			Assert.Equal("去邀请", Text("CreditWithdrawConfirmPanel/m_TxtButton"));
			Click("CreditWithdrawConfirmPanel/m_BtnWithdraw");
			Assert.Null(UIMgr.S.FindPanel(CreditUI.CreditWithdrawConfirmPanel));
			Assert.Null(UIMgr.S.FindPanel(CreditUI.CreditWithdrawPanel));
			Assert.Equal(0, Local.GetPts());
		}

		[Fact]
		public void JackpotDrawGivesTheItemAndOpensThePopPanel()
		{
			Harness.Start();
			var draw = Host<CreditDrawGroup>(out var panel);
			draw.Init(panel, true);
			var jp = DataClassHandler<CreditJackpotData>.data;
			for (int i = 0; i < 10; i++)
			{
				int id = -1;
				// Each round registers a new listener with its own id; earlier listeners still
				// fire but only write their own old variables.
				EventSystem.S.Register(CreditEventID.CreditRefreshDrawTestDatas, (k, a) => id = (int)a[0]);
				bool called = false;
				// Non-coin items are counted by the rise of this sum, coin items by the rise in
				// points.
				double pieces = jp.phoneChips + jp.superPhoneChips + jp.coinBagPieces;
				long pts = Local.GetPts();
				draw.StartDraw(() => called = true);
				PlayerLoop.RunSeconds(1);
				var item = TDCreditJackpotItemTable.GetData(id);
				Assert.True(called);
				Assert.Equal(id, int.Parse(Args(CreditUI.CreditJackpotPopPanel)[0].ToString()));
				// Example: a Coin item with amount 100 needs points to rise by exactly 100; any
				// other type needs the piece sum to rise by its amount.
				Assert.Equal(item.amount, item.type == "Coin" ? Local.GetPts() - pts : jp.phoneChips + jp.superPhoneChips + jp.coinBagPieces - pieces);
				// Closed so the next round's pop panel is checked afresh.
				UIMgr.S.ClosePanelAsUIID(CreditUI.CreditJackpotPopPanel);
			}

			// A game token item goes to the game and ends the draw like the others.
			TDCreditJackpotItemTable.Parse(Encoding.UTF8.GetBytes("Id\tType\tPortId\tAmount\n" + string.Join("\n", Enumerable.Range(0, 8).Select(i => i + "\tGameToken\t\t7"))));
			string token = null;
			EventSystem.S.Register(CreditEventID.OnCreditAddGameToken, (k, a) => token = (string)a[0]);
			bool done = false;
			draw.StartDraw(() => done = true);
			TableLoader.Load(TDCreditJackpotItemTable.metaData);
			Assert.True(done);
			// The token event passes the Amount column as text.
			Assert.Equal("7", token);
			Assert.NotNull(UIMgr.S.FindPanel(CreditUI.CreditJackpotPopPanel));
		}

		[Fact]
		public void TasksListRecordsAndVerifiedMissionsMarkRewardAndSign()
		{
			Harness.Start();
			var daily = Host<CreditDailyTaskGroup>(out var panel);
			daily.InitItems(panel);
			var achieve = Object.Instantiate(Resources.Load<GameObject>("CreditAchievementGroup"), panel.transform).GetComponent<CreditAchievementGroup>();
			achieve.InitItems(panel);
			// Only the item clones are counted: one per task table row.
			var items = daily.GetComponentsInChildren<CreditTaskItemBase>(true).Where(x => x.name == "m_ItemBase(Clone)").ToArray();
			Assert.Equal(TDCreditTaskTable.count, items.Length);
			Assert.Equal(TDCreditAchievementTable.count, achieve.GetComponentsInChildren<CreditTaskItemBase>(true).Count(x => x.name == "m_ItemBase(Clone)"));
			// Sign: the staged daily mission id comes back in the mission info and updates the record.
			PlayerLoop.Click(CanvasPath + "CreditMixAdDisplayPanel/CreditDailyTaskGroup/m_Scroll/content/m_ItemBase(Clone)#0/m_BtnClaim");
			PlayerLoop.RunSeconds(1);
			Assert.True(Local.signData.isSignedToday);
			// Daily record 1 takes the 50 points returned for the sign mission.
			Assert.Equal(50, Local.taskData.GetDailyMap()[1].pt);
			Assert.Equal("50", items[0].transform.Find("m_TxtPt").GetComponent<Text>().text);
			// Another task: the reward is marked and GetPropertyPanel offers the double.
			PlayerLoop.Click(CanvasPath + "CreditMixAdDisplayPanel/CreditDailyTaskGroup/m_Scroll/content/m_ItemBase(Clone)#1/m_BtnClaim");
			PlayerLoop.RunSeconds(1);
			Assert.True(Local.taskData.GetDailyMap()[2].rewarded);
			// The second task is marked rewarded and its claim button turns off.
			Assert.False(items[1].GetComponentInChildren<Button>().interactable);
			// Only the first four open arguments are compared: coin type, 30, doubling allowed and
			// the staged mission id.
			Assert.Equal(new object[] { PropertyType.Coin, 30, true, "task_video_s1" }, Args(CreditUI.GetPropertyPanel).Take(4));
		}

		[Fact]
		public void MyPrizesShowEachPrizeAndTheAddressButtonOpensItsPanel()
		{
			Harness.Start();
			var prizes = Host<CreditMyPrizeGroup>(out _);
			prizes.Init();
			// One item per prize, in table order, each showing its name.
			Assert.Equal(new[] { "iPhone", "电视", "金币礼包" }, prizes.m_PrizeItemArray.Select(p => p.GetComponentInChildren<Text>().text));
			prizes.m_BtnAddress.onClick.Invoke();
			Assert.NotNull(UIMgr.S.FindPanel(CreditUI.CreditPrizeAddressPanel));
		}

		[Fact]
		public void HolderShowsAndSubmitsItsRewardOnceAfterTheAd()
		{
			Harness.Start();
			CreditHttpPortData.Mission_Submit.Record rec = null;
			// Keeps the server record of the verified mission so the holder can carry its bonus,
			// mission id and record id.
			EventSystem.S.Register(CreditEventID.OnCreditMissionVerified, (k, a) => rec = ((CreditHttpPortData.Mission_Submit.SubData)a[0]).record);
			Submit("daily_Task");
			// Closes the panel the submission opened, so the panel checked below is the holder's.
			UIMgr.S.ClosePanelAsUIID(CreditUI.GetPropertyPanel);
			GetPropertyMgr.S.SetHolder(new GetCoinPropertyHolder { reward = rec.bonus, canDouble = true, missionId = rec.mission_id, recordId = rec.id });
			GetPropertyMgr.S.SetHolderDouble(new GetCoinBagPiecePropertyHolder { reward = 2 });
			// Two rounds of both ad callbacks.
			for (int i = 0; i < 2; i++)
			{
				ADShowControl.S.ShowIncentiveAD(() => GetPropertyMgr.S.OnPropertyAdFinishSuccess(false), "Reward", null, "Reward0");
				GetPropertyMgr.S.OnDoublePropertyAdFinishSuccess(false);
				PlayerLoop.RunSeconds(1);
			}
			// After both rounds points are twice the bonus and the bag pieces two, and the last
			// panel shown is for the bag piece.
			Assert.Equal(2 * rec.bonus, Local.GetPts());
			Assert.Equal(2, DataClassHandler<CreditJackpotData>.data.coinBagPieces);
			Assert.Equal(PropertyType.CoinBagPiece, Args(CreditUI.GetPropertyPanel)[0]);
		}

		[Fact]
		public void WeightedPicksFollowTheWeightsAndSkipUsedUpItems()
		{
			Harness.Start();
			// One counter per slice, indexed by the id GetRandomTarId returns.
			var hitsPerSlice = new int[TDCreditWheelTable.count];
			for (int i = 0; i < 10000; i++)
			{
				hitsPerSlice[CreditWheelMgr.S.GetRandomTarId()]++;
			}
			for (int i = 0; i < hitsPerSlice.Length; i++)
			{
				// Allows ±30% around weight × 100 hits out of 10000 draws, which holds when the
				// weights sum to 100; weight 10 must land in 700..1300.
				Assert.InRange(hitsPerSlice[i], TDCreditWheelTable.dataList[i].weight * 70, TDCreditWheelTable.dataList[i].weight * 130);
			}
			var jp = DataClassHandler<CreditJackpotData>.data;
			for (int i = 0; i < 3; i++)
			{
				// Three uses leave item 5 out of every later draw.
				jp.GetSingleDrawItemData(5).AddOneTime();
			}
			var drawn = Enumerable.Range(0, 4000).Select(_ => CreditJackpotMgr.S.GetRandomDrawId()).ToList();
			Assert.DoesNotContain(5, drawn);
			// Every other id of 0..7 still comes up in 4000 draws.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 6, 7 }, drawn.Distinct().OrderBy(x => x));
		}

		[Fact]
		public void FailureCodesMarkTheRewardAndTellThePlayer()
		{
			Harness.Start();
			Submit("sign_day_s1");
			// The second submission of the same daily mission fails with the daily cap code; its
			// record is still marked rewarded.
			Submit("sign_day_s1");
			Assert.True(Local.taskData.GetDailyMap()[1].rewarded);
			Assert.Equal("当前奖励超出每日领取次数上限", Args(CreditUI.CreditCommonPopPanel)[0]);
			UIMgr.S.ClosePanelAsUIID(CreditUI.CreditCommonPopPanel);
			Submit("achv_invite");
			// Unmarks the achievement so the repeat submission's already-claimed code must mark it
			// again.
			Local.achievementData.GetAchieveRecorder("achv_invite").rewarded = false;
			Submit("achv_invite");
			Assert.True(Local.achievementData.GetAchieveRecorder("achv_invite").rewarded);
			Assert.Equal("这个任务奖励已经领取过啦", Args(CreditUI.CreditCommonPopPanel)[0]);
			// 300 from the invite and 50 from the sign; neither repeat added anything.
			Assert.Equal(300 + 50, Local.GetPts());
			CreditTaskMgr.S.HandleMissionFailed((int)CreditResponseDataCode.CODE_MISSION_DAILY_COUNT, "act_chancevideo");
			// The daily count code for the ad chance mission sets the ad task's current count to
			// 10.
			Assert.Equal(10, DataClassHandler<CreditJackpotData>.data.m_ADTask.current);
		}

		[Fact]
		public void DailyMissionInfoMatchesTasksByTheirStagedIdOnly()
		{
			Harness.Start();
			PlayerLoop.RunSeconds(1);
			var info = new CreditHttpPortData.Get_Mission_Info.DataReceive();
			// An id without its stage suffix matches no task, so record 2 keeps 0 points.
			info.data.Add(new CreditHttpPortData.Get_Mission_Info.MissionInfo { limit_type = "daily", id = "task_video", bonus = 7 });
			info.data.Add(new CreditHttpPortData.Get_Mission_Info.MissionInfo { limit_type = "daily", id = CreditUtils.GetStagedMissionId("task_share"), bonus = 9 });
			EventSystem.S.Send(CreditEventID.OnCreditMissionInfoFetched, info);
			Assert.Equal(0, Local.taskData.GetDailyMap()[2].pt);
			Assert.Equal(9, Local.taskData.GetDailyMap()[3].pt);
		}
	}
}
