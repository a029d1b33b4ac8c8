/*
 * Plays the farm through the main panel with clicks, drags and simulated time, then checks the
 * rules beneath on the data objects. Harness.Start gives a fresh save and Harness.Restart reloads
 * the saved state. Scene objects are reached by paths built by PathOf, and plots, seeds and orders
 * are read anew on each access, so they follow changes in the scene. Plant, ClickTree and Child
 * wrap the steps most tests share.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Farm play (plant, grow, cure, harvest, shovel, warehouse, orders, level up, tools, double
	/// yield) driven through the main panel, then the rules they rest on.
	/// </summary>
	public class FarmTests
	{
		static MainGamePanel Main => (MainGamePanel)UIMgr.S.FindPanel(UIID.MainPanel);
		static List<IGroundView> Plots => GameplayMgr.S.GetAllGroundList();
		static PlayerInfoData Player => GameDataMgr.S.GetPlayerInfoData();
		static ToolsData Tools => GameDataMgr.S.GetToolsData();
		static FruitData Fruit => GameDataMgr.S.GetFruitData();

		// Scene path of an object, "#n" for the n-th same-named sibling.
		static string PathOf(Transform t)
		{
			var parts = new List<string>();
			for (; t != null; t = t.parent)
			{
				string n = t.name;
				if (t.parent != null)
				{
					int k = 0;
					// Stops at t's own index, so only earlier siblings are counted.
					for (int i = 0; i < t.parent.childCount && t.parent.GetChild(i) != t; i++)
					{
						if (t.parent.GetChild(i).name == n) k++;
					}
					if (k > 0) n += "#" + k;
				}
				parts.Insert(0, n);
			}
			return string.Join("/", parts);
		}

		static string Child(Component c, string name) => PathOf(c.transform) + "/" + name;
		static SeedItem[] Seeds => Main.GetComponentsInChildren<SeedItem>();
		static TaskPaneItem[] Orders => Main.GetComponentsInChildren<TaskPaneItem>();
		static int GrowthTime => TDFruitTreeListTable.GetData((int)TreeType.Apple).growthTime;

		static ITreeController Plant(int plot)
		{
			// Each click plants the next free plot, so Plant(1) on an empty farm takes two clicks;
			// the loop stops once the plot is taken or after Plots.Count clicks.
			for (int i = 0; i < Plots.Count && Plots[plot].IsCanPlant(); i++)
			{
				Assert.True(PlayerLoop.Click(PathOf(Seeds[0].transform)));
			}
			return Plots[plot].GetTreeController();
		}

		/// <summary>
		/// selfBtn is the tree view's own button, used both to cure and to harvest.
		/// </summary>
		static void ClickTree(ITreeController tree) => Assert.True(PlayerLoop.Click(Child(tree.GetView(), "selfBtn")));

		[Fact]
		public void PlantFillsFreePlotsAndLockedSeedIgnoresClicks()
		{
			Harness.Start();
			var locked = Seeds.Last();
			// The last seed starts locked and its label shows the unlock level.
			Assert.Contains("级解锁", PlayerLoop.Show(PathOf(locked.transform)));
			PlayerLoop.Click(PathOf(locked.transform));
			Assert.Equal(0, TreeMgr.S.GetTreeCount());

			// One click beyond the plot count checks that a full farm plants nothing more.
			for (int i = 0; i < Plots.Count + 1; i++)
			{
				PlayerLoop.Click(PathOf(Seeds[0].transform));
			}
			Assert.Equal(Plots.Count, TreeMgr.S.GetTreeCount());
			Assert.All(Plots, p => Assert.Equal(TreeType.Apple, p.GetTreeController().GetTreeType()));
		}

		[Fact]
		public void GrowthIsSavedAndResumesAfterRestart()
		{
			Harness.Start();
			Plant(0);	// the first plot takes the guided sickness, so plot 1 grows undisturbed
			var tree = Plant(1);
			PlayerLoop.RunSeconds(5);
			// A range allows for frame steps around the five seconds.
			Assert.InRange(tree.GetGrowWay().GetGrowTime(), 4, 5);

			Harness.Restart();	// saved every 2 s: at most 2 s are lost
			tree = Plots[1].GetTreeController();
			Assert.NotNull(tree);
			// The lower bound 3 allows the up to 2 s lost since the last save.
			Assert.InRange(tree.GetGrowWay().GetGrowTime(), 3, 5);
			PlayerLoop.RunSeconds(GrowthTime);
			Assert.True(tree.GetGrowWay().IsCanHarvest());
			Assert.True(tree.GetView().m_FruitObj.activeSelf);
		}

		[Fact]
		public void SickTreeIsCuredWithItsToolOrAsksForMore()
		{
			Harness.Start();
			var tree = Plant(0);
			// By 3.2 s the first plot's tree has its guided water shortage.
			PlayerLoop.RunSeconds(3.2f);
			Assert.Equal(TreeState.LackWater, tree.GetTreeState());
			Assert.True(tree.GetView().m_LackWater.activeSelf);

			double exp = Player.GetExperience();
			ClickTree(tree);
			Assert.Equal(TreeState.Normal, tree.GetTreeState());
			// Curing uses one kettle, leaving 9, and gives 1 to 3 experience.
			Assert.Equal(9, Tools.GetToolCountByType(ToolsData.ToolsType.Kettle));
			Assert.InRange(Player.GetExperience() - exp, 1, 3);

			while (Tools.UseToolByType(ToolsData.ToolsType.Kettle)) { }
			PlayerLoop.RunSeconds(3.2f);
			ClickTree(tree);
			Assert.Equal(TreeState.LackWater, tree.GetTreeState());
			// With no kettles the click leaves the tree thirsty and opens the refill panel
			// instead.
			Assert.NotNull(UIMgr.S.FindPanel(UIID.AddToolsPanel));
		}

		[Fact]
		public void HarvestAddsFruitPlaysEffectAndFreesPlot()
		{
			Harness.Start();
			Plant(0);
			var tree = Plant(1);
			string harvest = Child(tree.GetView(), "m_FruitObj/m_HarvestBtn");
			PlayerLoop.RunSeconds(1);
			// Before the tree is grown the harvest button cannot be clicked.
			Assert.False(PlayerLoop.Click(harvest));
			ClickTree(tree);
			// Clicking the tree at this stage does not free the plot.
			Assert.False(Plots[1].IsCanPlant());
			PlayerLoop.RunSeconds(GrowthTime + 1);
			Assert.True(PlayerLoop.Click(harvest));
			// A short step lets the harvest add its fruit before the count is read.
			PlayerLoop.Step(0.1f);
			Assert.Equal(TDFruitTreeListTable.GetData(1).fruitNumber, Fruit.GetFruitCountByType(TreeType.Apple));
			Assert.True(Plots[1].IsCanPlant());
			var plot = Plots[1].MyTransform();
			// An active child named TreeEffect... on the plot shows the harvest effect played.
			Assert.Contains(Enumerable.Range(0, plot.childCount).Select(plot.GetChild), t => t.name.StartsWith("TreeEffect") && t.gameObject.activeSelf);
		}

		[Fact]
		public void ShovelRemovesTreeFromPlotOrTree()
		{
			Harness.Start();
			var shovel = PathOf(Main.GetComponentInChildren<ShovelItem>().transform);
			Plant(0);
			// The shovel works when dropped on the plot.
			Assert.True(PlayerLoop.Drag(shovel, PathOf(Plots[0].MyTransform())));
			Assert.True(Plots[0].IsCanPlant());

			var tree = Plant(0);
			// It works as well when dropped on the tree itself, and the tree's save entry goes
			// with it.
			Assert.True(PlayerLoop.Drag(shovel, PathOf(tree.GetView().transform)));
			Assert.True(Plots[0].IsCanPlant());
			Assert.Equal(0, TreeMgr.S.GetTreeCount());
			Assert.Empty(GameDataMgr.S.GetTreeData().treeItemDataList);
		}

		[Fact]
		public void DebugKeyFillsWarehouseListingEachFruit()
		{
			Harness.Start();
			// U is a debug key that sets 20 of each fruit.
			PlayerLoop.PressKey(KeyCode.U);
			PlayerLoop.Step(0.1f);
			Assert.Equal(20, Fruit.GetFruitCountByType(TreeType.Apple));
			Assert.True(PlayerLoop.Click(Child(Main, "m_WareHouseBtn")));
			var panel = UIMgr.S.FindPanel(UIID.WareHousePanle);
			Assert.IsType<WareHousePanel>(panel);
			Assert.Contains(panel.GetComponentsInChildren<Text>(), t => t.text == "20");
		}

		[Fact]
		public void OrderInStockCompletesOnClickAndIsReplaced()
		{
			Harness.Start();
			Assert.Equal(3, Orders.Length);
			// 100 apples is enough for at least one order to be completable.
			Fruit.AddFruitByType(TreeType.Apple, 100);
			var order = Orders.First(o => o.IsCompleteTask());
			var row = TDOrderFormTable.GetData(order.m_TaskID);
			double coins = Player.GetCoinNum(), exp = Player.GetExperience();
			// The order's counts are split on '|' and summed: "4|2" takes 6 apples.
			int taken = row.orderFruitType.Split('|').Sum(int.Parse);

			Assert.True(PlayerLoop.Click(Child(order, "selfBtn")));
			PlayerLoop.Step(0.1f);
			Assert.Equal(100 - taken, Fruit.GetFruitCountByType(TreeType.Apple));
			Assert.Equal(coins + row.orderReward, Player.GetCoinNum());
			Assert.Equal(row.orderReward, Player.GetCompleteTaskCoinNum());
			// Experience may be spent on a level-up, so either a rise in experience or a higher
			// level counts.
			Assert.True(Player.GetExperience() > exp || Player.GetLevel() > 1);
			// The replacement takes the freed ID: all three still differ.
			Assert.Equal(new[] { 1, 2, 3 }, Orders.Select(o => o.m_TaskID).OrderBy(x => x));
		}

		[Fact]
		public void LevelUpPanelLeadsToUnlockedSeed()
		{
			Harness.Start();
			int seeds = Seeds.Length;
			int level = 1;
			while (TDPlayerLevelTable.GetData(level).unlockFruit == 0) level++;
			double need = 0;
			// Summing upgradeExperience of levels 1 to level−1 reaches that level exactly: for
			// level 3 it is the sum of levels 1 and 2.
			for (int i = 1; i < level; i++) need += TDPlayerLevelTable.GetData(i).upgradeExperience;

			Player.AddExperience(need);
			PlayerLoop.RunSeconds(1);
			Assert.Equal(level, Player.GetLevel());
			Assert.Equal(seeds + 1, Seeds.Length);
			var levelUp = UIMgr.S.FindPanel(UIID.LevelUpPanel);
			Assert.NotNull(levelUp);
			// Closing the level-up panel leads on to the unlocked seed's panel.
			Assert.True(PlayerLoop.Click(Child(levelUp, "m_CloseBtn")));
			PlayerLoop.RunSeconds(1);
			Assert.NotNull(UIMgr.S.FindPanel(UIID.UnLockSeedPanel));
		}

		[Fact]
		public void EmptyToolButtonOpensRefillThatAddsTen()
		{
			Harness.Start();
			var kettle = Main.transform.Find("m_KettleBtn").GetComponent<Button>();
			// The add button is disabled while kettles are in stock and enabled once they run out.
			Assert.False(kettle.interactable);
			while (Tools.UseToolByType(ToolsData.ToolsType.Kettle)) { }
			Assert.True(kettle.interactable);

			Assert.True(PlayerLoop.Click(PathOf(kettle.transform)));
			var panel = UIMgr.S.FindPanel(UIID.AddToolsPanel);
			var close = panel.transform.Find("m_CloseBtn").GetComponent<Button>();
			// The refill panel's close button stays off for about three seconds.
			Assert.False(close.interactable);
			PlayerLoop.RunSeconds(3.2f);
			Assert.True(close.interactable);
			Assert.True(PlayerLoop.Click(Child(panel, "m_AddToolBtn")));
			// The refill brings the count from 0 to 10 and turns the add button off again.
			Assert.Equal(10, Tools.GetToolCountByType(ToolsData.ToolsType.Kettle));
			Assert.False(kettle.interactable);
		}

		[Fact]
		public void DoubleYieldLastsThreeHundredSecondsPerVideo()
		{
			Harness.Start();
			for (int i = 0; i < 2; i++)
			{
				Assert.True(PlayerLoop.Click(Child(Main, "m_HarvestBtn")));
				Assert.True(PlayerLoop.Click(Child(UIMgr.S.FindPanel(UIID.HarvestPanel), "m_HarvestBtn")));
			}
			Assert.True(TreeMgr.S.IsDoubleGet);
			// Two videos give 600 s, 300 s each.
			Assert.Equal(600, AdEffectHandleMgr.S.m_DoubleGetFruit.GetLeftTime());
			PlayerLoop.RunSeconds(2);
			// After 2 s the button counts down from 10:00 into 09:5x.
			Assert.StartsWith("09:5", Main.transform.Find("m_HarvestBtnText").GetComponent<Text>().text);

			Plant(0);
			var tree = Plant(1);
			PlayerLoop.RunSeconds(GrowthTime + 1);
			ClickTree(tree);
			int yield = TDFruitTreeListTable.GetData(1).fruitNumber;
			Assert.Equal(2 * yield, Fruit.GetFruitCountByType(TreeType.Apple));

			// Running past the 600 s ends double yield and restores the button text.
			PlayerLoop.RunSeconds(600);
			Assert.False(TreeMgr.S.IsDoubleGet);
			Assert.Equal(TDLanguageTable.Get("UI_Double_Get"), Main.transform.Find("m_HarvestBtnText").GetComponent<Text>().text);
			tree = Plant(1);
			PlayerLoop.RunSeconds(GrowthTime + 1);
			ClickTree(tree);
			// The second harvest is single, so apples reach three times one yield.
			Assert.Equal(3 * yield, Fruit.GetFruitCountByType(TreeType.Apple));
		}

		// Rules

		[Fact]
		public void SicknessPicksGuidedPlotFirstAndSkipsGrownTrees()
		{
			Harness.Start();
			var shovel = PathOf(Main.GetComponentInChildren<ShovelItem>().transform);
			var first = Plant(0);
			var grown = Plant(1);
			PlayerLoop.RunSeconds(GrowthTime + 1);
			// The guided plot falls sick even though it had time to grow.
			Assert.Equal(TreeState.LackWater, first.GetTreeState());
			Assert.Equal(TreeState.Normal, grown.GetTreeState());
			Assert.True(grown.GetGrowWay().IsCanHarvest());

			// With the first plot empty a random normal tree gets a sickness; grown ones are skipped.
			Plant(0);
			var fresh = Plant(2);
			// Removing the guided plot's tree leaves the random sickness to pick among the rest.
			PlayerLoop.Drag(shovel, PathOf(Plots[0].MyTransform()));
			PlayerLoop.RunSeconds(8.5f);
			// 8.5 s is enough for the fresh tree to fall sick while the grown one is skipped.
			Assert.NotEqual(TreeState.Normal, fresh.GetTreeState());
			Assert.Equal(TreeState.Normal, grown.GetTreeState());
		}

		[Fact]
		public void OrderIdsStartWithGuideOrderAndStayInUnlockedRange()
		{
			Harness.Start();
			var ids = Orders.Select(o => o.m_TaskID).ToArray();
			// Order 2 comes first while the order guide is unfinished.
			Assert.Equal(2, ids[0]);
			Assert.All(ids, id => Assert.InRange(id, 1, 3));

			// An order asking for more fruits than are unlocked keeps one count per fruit.
			var item = Object.Instantiate(Resources.Load<GameObject>("TaskItem")).GetComponent<TaskPaneItem>();
			item.Init();
			// Order 7 asks for more fruits than are unlocked, so only one fruit line is shown.
			item.SetInfo(7, TDOrderFormTable.GetData(7).orderFruitType);
			Assert.Single(item.GetComponentsInChildren<TaskItemChild>());
		}

		[Fact]
		public void OrdersStopAtTheDailyCoinCap()
		{
			Harness.Start();
			// 599 earned today, so completing one order leaves no orders shown, even after a
			// restart.
			Player.m_TodayGetCoinFromTask = 599;
			Fruit.AddFruitByType(TreeType.Apple, 100);
			PlayerLoop.Click(Child(Orders.First(o => o.IsCompleteTask()), "selfBtn"));
			PlayerLoop.Step(0.1f);
			Assert.Empty(Orders);

			Harness.Restart();
			Assert.Empty(Orders);
		}

		[Fact]
		public void ExperienceCrossesSeveralLevelsAndKeepsTheRest()
		{
			Harness.Start();
			var l1 = TDPlayerLevelTable.GetData(1);
			var l2 = TDPlayerLevelTable.GetData(2);
			// Five past the first two thresholds: level 3 with 5 left over, and both level rewards
			// in coins.
			Player.AddExperience(l1.upgradeExperience + l2.upgradeExperience + 5);
			Assert.Equal(3, Player.GetLevel());
			Assert.Equal(5, Player.GetExperience());
			Assert.Equal(l1.rewardValue + l2.rewardValue, Player.GetCoinNum());
		}

		[Fact]
		public void FruitReducedToZeroIsRemovedAndCannotGoBelow()
		{
			Harness.Start();
			Fruit.AddFruitByType(TreeType.Apple, 3);
			// Taking more than held fails and changes nothing.
			Assert.False(Fruit.ReduceFruitByType(TreeType.Apple, 4));
			Assert.Equal(3, Fruit.GetFruitCountByType(TreeType.Apple));
			Assert.True(Fruit.ReduceFruitByType(TreeType.Apple, 3));
			// Reaching zero removes the fruit's entry, so a further take fails.
			Assert.Empty(Fruit.GetAllFruitData());
			Assert.False(Fruit.ReduceFruitByType(TreeType.Apple, 1));
		}
	}
}
