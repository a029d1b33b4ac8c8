/*
 * Tests that drive the whole game through Harness: most tests call Harness.Start for a fresh
 * launch with its own save directory, act through the data managers, simulated clicks, keys and
 * focus changes, and advance time with PlayerLoop. They check panel fields read by reflection, the
 * JSON save file and PlayerPrefs. Harness.Restart quits and relaunches on the same save directory,
 * so the save, offline and daily tests rely on the order of writes before it. The table tests feed
 * text straight to a table parser and reload the real data in finally, so later tests see the full
 * table.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Start and main screen: start, save/load, offline reward, daily refresh, settings, debug keys, tables.</summary>
	public class StartTests
	{
		/// <summary>
		/// Reads a field by name, public or not, through reflection on the object's runtime type; a
		/// wrong name makes GetField return null and the test fail with an exception.
		/// </summary>
		static T Field<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		/// <summary>
		/// Evaluated on every access, so no test holds on to a manager from before a Restart.
		/// </summary>
		static GameDataMgr Data => TSingleton<GameDataMgr>.S;

		/// <summary>
		/// Harness keeps SaveDir across Restart, so this path is the same file before and after a
		/// relaunch.
		/// </summary>
		static string SaveFile => Path.Combine(Harness.SaveDir, "GameData.json");

		[Fact]
		public void Start_MainPanelShowsLevelToolsSeedsAndOrders()
		{
			Harness.Start();
			var panel = UIMgr.S.FindPanel(UIID.MainPanel);
			Assert.Null(UIMgr.S.FindPanel(UIID.LogoPanel));
			Assert.Equal("1", Field<Text>(panel, "m_LevelText").text);
			Assert.Equal("0/" + TDPlayerLevelTable.GetData(1).upgradeExperience, Field<Text>(panel, "m_ExperienceText").text);
			Assert.Equal("0", Field<Text>(panel, "m_CoinText").text);
			foreach (var field in new[] { "m_KettleText", "m_FertilizerText", "m_PesticidesText" })
			{
				// Only the suffix is checked: every tool starts at 10, whatever the label in front
				// of the count.
				Assert.EndsWith("x10", Field<Text>(panel, field).text);
			}
			var seeds = Field<SeedGridPanel>(panel, "m_SeedGridPanel").GetComponentsInChildren<SeedItem>();
			Assert.True(seeds.Length >= 2);
			// One seed allows three different orders.
			var ids = Field<TaskPanel>(panel, "m_TaskPanel").GetComponentsInChildren<TaskPaneItem>().Select(o => o.m_TaskID);
			// Sorted because the order of the order items is not part of the check.
			Assert.Equal(new[] { 1, 2, 3 }, ids.OrderBy(x => x));

			// Hidden and opened again, the panel still follows the data and its buttons.
			((AbstractAnimPanel)panel).HideSelfWithAnim();
			// Gives the hide animation time to finish before the panel is opened again.
			PlayerLoop.RunSeconds(1);
			UIMgr.S.OpenPanel(UIID.MainPanel);
			Data.GetPlayerInfoData().AddExperience(30);
			// panel is the instance found before hiding, so this shows that reopening reuses it
			// and that it still follows data changes.
			Assert.StartsWith("30/", Field<Text>(panel, "m_ExperienceText").text);
			Assert.True(PlayerLoop.Click("UIRoot/Canvas/MainPanel/m_WareHouseBtn"));
			Assert.NotNull(UIMgr.S.FindPanel(UIID.WareHousePanle));
		}

		[Fact]
		public void SaveLoad_WrittenOnFocusLossPauseAndQuit()
		{
			Harness.Start();
			Data.GetPlayerInfoData().AddExperience(30);
			PlayerLoop.Focus(false);
			// The file is read without stepping, so the save must be written during the focus-loss
			// call itself.
			Assert.Contains("\"m_ExperienceStr\":\"30\"", File.ReadAllText(SaveFile));

			Data.GetToolsData().UseToolByType(ToolsData.ToolsType.Kettle);
			PlayerLoop.Pause(true);
			// The kettle count went from 10 to 9, and the pause wrote it.
			Assert.Equal(9, JsonToolCount(ToolsData.ToolsType.Kettle));

			Data.GetFruitData().AddFruitByType(TreeType.Apple, 7);
			// Nothing saves the fruit explicitly; Restart calls PlayerLoop.Quit first, so the quit
			// is what must write it.
			Harness.Restart();
			Assert.Equal(30, Data.GetPlayerInfoData().GetExperience());
			Assert.Equal(9, Data.GetToolsData().GetToolCountByType(ToolsData.ToolsType.Kettle));
			Assert.Equal(7, Data.GetFruitData().GetFruitCountByType(TreeType.Apple));
		}

		/// <summary>
		/// Parses the file on disk and takes the first dataList entry whose toolsType number
		/// matches the enum value; First throws if there is none.
		/// </summary>
		static int JsonToolCount(ToolsData.ToolsType type)
		{
			var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(SaveFile));
			return doc.RootElement.GetProperty("toolData").GetProperty("dataList").EnumerateArray()
				.First(x => x.GetProperty("toolsType").GetInt32() == (int)type).GetProperty("count").GetInt32();
		}

		[Fact]
		public void Offline_RestartAfterHalfAnHourOpensOfflinePanelAndAddsTools()
		{
			// The time stamped in one device language is read in another.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// The game runs under German date formatting and is restarted under US formatting, so
			// a timestamp written in one culture is parsed in the other.
			Harness.Start();
			PlayerLoop.RunSeconds(11);
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Harness.Restart();
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

			// Quits before editing, so the next launch reads the edited file.
			PlayerLoop.Quit();
			var json = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(SaveFile));
			// Stamps 31 minutes ago in invariant format, past the half hour the test name refers
			// to.
			json["m_OfflineTime"] = DateTime.Now.AddMinutes(-31).ToString(CultureInfo.InvariantCulture);
			File.WriteAllText(SaveFile, json.ToJsonString());

			Harness.Restart();
			var panel = UIMgr.S.FindPanel(UIID.OfflinePanel);
			Assert.NotNull(panel);
			int drawn = Field<System.Collections.Generic.Dictionary<ToolsData.ToolsType, int>>(panel, "m_ToolDic").Values.Sum();
			Assert.InRange(drawn, Define.OFFLINE_RATE_MIN, Define.OFFLINE_RATE_MAX);
			// 30 is the starting tool total, so a draw of 4 gives 34 here.
			Assert.Equal(30 + drawn, ToolSum());

			Assert.True(PlayerLoop.Click("UIRoot/Canvas/OfflinePanel/m_DoubleBtn"));
			// The doubled reward is only applied after this wait; with a draw of 4 the total
			// becomes 38.
			PlayerLoop.RunSeconds(35);
			Assert.Equal(30 + 2 * drawn, ToolSum());
			// Doubled once only.
			PlayerLoop.Click("UIRoot/Canvas/OfflinePanel/m_DoubleBtn");
			Assert.Equal(30 + 2 * drawn, ToolSum());
		}

		static int ToolSum()
		{
			// Sums the count of every ToolsType value.
			return Enum.GetValues(typeof(ToolsData.ToolsType)).Cast<ToolsData.ToolsType>().Sum(t => Data.GetToolsData().GetToolCountByType(t));
		}

		[Fact]
		public void Offline_RewardGrowsWithTimeUpToTheCap()
		{
			// Needs no launch: the strategy maps offline seconds to a reward on its own.
			var strategy = TSingleton<OfflineRewardMgr>.S.OfflineRewardStrategy;
			Assert.Equal(0, strategy.GetReward(Define.OFFLINE_MIN_TIME - 1));
			Assert.InRange(strategy.GetReward(Define.OFFLINE_MIN_TIME), Define.OFFLINE_RATE_MIN, Define.OFFLINE_RATE_MAX);
			// OFFLINE_MAX_TIME is multiplied by 60 and divided by the period length in seconds, so
			// a 60 cap and an 1800-second period would give 2 periods.
			int periods = Define.OFFLINE_MAX_TIME * 60 / Define.OFFLINE_MIN_TIME;
			// Ten days is beyond any cap, so the reward stops growing at the number of periods.
			Assert.InRange(strategy.GetReward(10 * 24 * 3600), periods * Define.OFFLINE_RATE_MIN, periods * Define.OFFLINE_RATE_MAX);
		}

		[Fact]
		public void DailyRefresh_NewDayClearsDailyCounters()
		{
			Harness.Start();
			PlayerLoop.RunSeconds(11);
			var info = Data.GetPlayerInfoData();
			info.AddCoinNum(50, true);
			Assert.Equal(50, info.GetCompleteTaskCoinNum());
			PlayerLoop.RunSeconds(10);
			// Ten more seconds on the same day leaves the daily counter alone.
			Assert.Equal(50, info.GetCompleteTaskCoinNum());

			int refreshed = 0;
			// Registered on the EventSystem of the first launch, which Restart clears, so only the
			// later registration can count.
			TSingleton<EventSystem>.S.Register(EventID.OnDayRefresh, (k, a) => refreshed++);
			// Yesterday's day of year; on 1 January this gives 0, which still differs from today.
			PlayerPrefs.SetInt("DailyRefresh_LastDayKey", DateTime.Today.DayOfYear - 1);
			Harness.Restart();
			TSingleton<EventSystem>.S.Register(EventID.OnDayRefresh, (k, a) => refreshed++);
			PlayerLoop.RunSeconds(11);
			Assert.Equal(0, Data.GetPlayerInfoData().GetCompleteTaskCoinNum());
			Assert.Equal(1, refreshed);
			Assert.Equal(DateTime.Today.DayOfYear, PlayerPrefs.GetInt("DailyRefresh_LastDayKey"));
		}

		[Fact]
		public void Settings_ButtonOpensPanelWithVersionAndLinks()
		{
			Harness.Start();
			var main = UIMgr.S.FindPanel(UIID.MainPanel);
			// Invokes the button's handlers directly instead of clicking by hierarchy path.
			Field<Button>(main, "m_SettingBtn").onClick.Invoke();
			var panel = UIMgr.S.FindPanel(UIID.SettingPanel);
			Assert.IsType<WangZhuan_SettingPanel>(panel);
			Assert.Equal(Application.version, Field<Text>(panel, "m_TxtVer").text);

			// The links are not opened here; the game prints an OpenURL line for each, which is
			// captured.
			string output = Harness.Output(() =>
			{
				Field<Button>(panel, "m_BtnQA").onClick.Invoke();
				Field<Button>(panel, "m_BtnUA").onClick.Invoke();
			});
			Assert.Contains("OpenURL: " + CreditHttpConfig.FAQ, output);
			Assert.Contains("OpenURL: " + CreditHttpConfig.userAgreement, output);

			Field<Button>(panel, "m_BtnClose").onClick.Invoke();
			Assert.Null(UIMgr.S.FindPanel(UIID.SettingPanel));
		}

		[Fact]
		public void DebugKeys_GAddsExperienceRAddsCoinsAndOPlaysTheAnimation()
		{
			Harness.Start();
			double coins = Data.GetPlayerInfoData().GetCoinNum();
			PlayerLoop.PressKey(KeyCode.G);
			PlayerLoop.Step(0.1f);
			PlayerLoop.PressKey(KeyCode.R);
			PlayerLoop.Step(0.1f);
			PlayerLoop.PressKey(KeyCode.O);
			PlayerLoop.Step(0.1f);
			Assert.Equal("animation", UnityEngine.Object.FindObjectOfType<SpineAnimationTest>().ani.AnimationState.current.animationName);
			var info = Data.GetPlayerInfoData();
			Assert.Equal(2, info.GetLevel());
			Assert.Equal(coins + 100 + TDPlayerLevelTable.GetData(1).rewardValue, info.GetCoinNum());
		}

		[Fact]
		public void SaveLoad_UnreadableSaveStartsEmpty()
		{
			Harness.Start();
			PlayerLoop.Quit();
			File.WriteAllText(SaveFile, "{not json");
			Harness.Restart();
			Assert.Equal(Define.DEFAULT_LEVEL_VALUE, Data.GetPlayerInfoData().GetLevel());
			Assert.Equal(10, Data.GetToolsData().GetToolCountByType(ToolsData.ToolsType.Potion));
		}

		[Fact]
		public void Panels_DependPanelsAndEventsEndWithTheirOwner()
		{
			Harness.Start();
			var offline = UIMgr.S.OpenTopPanel(UIID.OfflinePanel, null, 0, 0.0);
			UIMgr.S.OpenPanel(UIID.SettingPanel);
			// a prefab without a panel script opens as a placeholder keeping its args
			var mask = UIMgr.S.OpenPanel(EngineUI.MaskPanel, 7);
			Assert.IsType<PlaceholderPanel>(mask);
			Assert.Equal(7, mask.openArgs[0]);
			// The reward-type panel opened together with the offline panel, as a placeholder
			// because its prefab has no panel script.
			Assert.IsType<PlaceholderPanel>(UIMgr.S.FindPanel(UIID.RewardYpeSelectPanel));
			// top panels stay above panels opened later
			var canvas = UIMgr.S.uiRoot.rootCanvas.transform;
			// The last child of the canvas is drawn on top, so the top panel stays there after the
			// later opens.
			Assert.Equal(offline.transform, canvas.GetChild(canvas.childCount - 1));
			// its handler is registered while open (the click closes it, so it is opened again)
			Assert.True(TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked));
			offline = UIMgr.S.OpenTopPanel(UIID.OfflinePanel, null, 0, 0.0);
			offline.CloseSelfPanel();
			Assert.Null(UIMgr.S.FindPanel(UIID.OfflinePanel));
			Assert.Null(UIMgr.S.FindPanel(UIID.RewardYpeSelectPanel));
			// Closing the offline panel removed its handler and its depend panel but left the
			// settings panel open.
			Assert.False(TSingleton<EventSystem>.S.Send(SDKEventID.OnMixViewViewClicked));
			Assert.NotNull(UIMgr.S.FindPanel(UIID.SettingPanel));
			// The order list's handlers go with the main panel.
			UIMgr.S.ClosePanelAsUIID(UIID.MainPanel);
			// One step lets the closed main panel finish going away before its handlers are
			// checked.
			PlayerLoop.Step(0.1f);
			Assert.False(TSingleton<EventSystem>.S.Send(EventID.OnCompleteTask, 1));
		}

		static void Parse(string text)
		{
			// Parses UTF-8 text as the table's data and replaces its current rows.
			TDFruitTreeListTable.Parse(Encoding.UTF8.GetBytes(text));
		}

		[Fact]
		public void Table_ColumnsByNameInAnyOrderUnknownAndMissingSkipped()
		{
			try
			{
				// The columns are named in any order, Note is unknown and skipped, the blank line
				// is skipped, and the second row lacks GrowthTime, so its growth time is 0; the
				// lines end in both CRLF and LF.
				Parse("Note\tFruitName\tID\tGrowthTime\r\nx\t苹果\t1\t60\n\nyy\t梨\t2\n");
				Assert.Equal(2, TDFruitTreeListTable.count);
				var apple = TDFruitTreeListTable.GetData(1);
				Assert.Equal(("苹果", 60, 0), (apple.fruitName, apple.growthTime, apple.fruitNumber));
				Assert.Equal(("梨", 0), (TDFruitTreeListTable.GetData(2).fruitName, TDFruitTreeListTable.GetData(2).growthTime));
			}
			finally
			{
				// Restores the real table data so later tests see all of its rows.
				TableLoader.Load(TDFruitTreeListTable.metaData);
			}
		}

		[Fact]
		public void Table_DuplicateIdKeepsFirstRow()
		{
			try
			{
				// Both rows have ID 3; only the first is kept, so the count is 1 and the name is
				// A.
				Parse("ID\tFruitName\n3\tA\n3\tB\n");
				Assert.Equal(1, TDFruitTreeListTable.count);
				Assert.Equal("A", TDFruitTreeListTable.GetData(3).fruitName);
			}
			finally
			{
				TableLoader.Load(TDFruitTreeListTable.metaData);
			}
		}

		[Fact]
		public void Table_EveryTableClassHasItsDataFile()
		{
			TableLoader.LoadAll();
			// An exact count for the fruit-tree table; the other tables only need enough rows for
			// the tests above.
			Assert.Equal(6, TDFruitTreeListTable.count);
			Assert.True(TDPlayerLevelTable.count > 10);
			Assert.True(TDOrderFormTable.count >= 3);
			Assert.True(TDRewardWheelTable.count > 0);
			Assert.True(TDGuideSpeedTable.count > 0);
			Assert.Equal("水壶x{0}", TDLanguageTable.Get("UI_Tools_Kettle_Str"));
		}
	}
}
