/*
 * Checks the guides of a fresh save and the triggers that start them. ClickHighlight waits two
 * frames, expects the highlight panel with the given step id and text naming the highlighted node,
 * clicks that node and expects the panel gone. Guide progress is read from GuideMgr; guide 3 is
 * marked finished through PlayerPrefs before a restart. The last test builds triggers by hand and
 * fires their events directly.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The guides (first guide, sick tree and order guides, main panel hints), then the trigger rules.
	/// </summary>
	public class GuideTests
	{
		static MainGamePanel Main => (MainGamePanel)UIMgr.S.FindPanel(UIID.MainPanel);
		static AbstractPanel Highlight => UIMgr.S.FindPanel(UIID.MyGuidePanel);
		static ToolsData Tools => GameDataMgr.S.GetToolsData();

		static string PathOf(Transform t)
		{
			var parts = new List<string>();
			for (; t != null; t = t.parent)
			{
				string n = t.name;
				int k = 0;
				// A root gets no suffix because the loop condition fails at once; for other nodes
				// the loop stops at t's own index.
				for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
				{
					if (t.parent.GetChild(i).name == n) k++;
				}
				parts.Insert(0, k > 0 ? n + "#" + k : n);
			}
			return string.Join("/", parts);
		}

		// Checks the highlighted step, clicks its node and lets the guide end.
		static Transform ClickHighlight(int stepID)
		{
			PlayerLoop.RunFrames(2);
			Assert.NotNull(Highlight);
			// openArgs[0] is the highlighted node and openArgs[1] the step id.
			Assert.Equal(stepID, (int)Highlight.openArgs[1]);
			var node = (RectTransform)Highlight.openArgs[0];
			Assert.Contains(node.name, Highlight.GetComponentInChildren<Text>().text);
			Assert.True(PlayerLoop.Click(PathOf(node)));
			PlayerLoop.RunFrames(2);
			Assert.Null(Highlight);
			return node;
		}

		/// <summary>
		/// The hints are children named m_GuidePanels0 to m_GuidePanels3.
		/// </summary>
		static GameObject Hint(int i) => Main.transform.Find("m_GuidePanels" + i).gameObject;

		[Fact]
		public void NewSaveGuideHighlightsFirstSeedAndIsNotShownAfterRestart()
		{
			Harness.Start();
			Assert.False(GuideMgr.S.IsGuideFinish(4));
			Transform seed = ClickHighlight(401);
			Assert.NotNull(seed.GetComponent<SeedItem>());
			// Clicking the highlighted seed plants the first plot.
			Assert.False(GameplayMgr.S.GetAllGroundList()[0].IsCanPlant());
			Assert.True(GuideMgr.S.IsGuideFinish(4));

			Harness.Restart();
			PlayerLoop.RunFrames(5);
			// Guide 4 was saved finished, so no highlight appears after restart.
			Assert.Null(Highlight);
		}

		[Fact]
		public void SickTreeAndOrderGuidesRunWhenTheirTriggersFire()
		{
			Harness.Start();
			// While the order guide is unfinished the first order is order 2.
			Assert.Equal(2, Main.GetComponentsInChildren<TaskPaneItem>()[0].m_TaskID);
			ClickHighlight(401);
			ITreeController tree = GameplayMgr.S.GetAllGroundList()[0].GetTreeController();

			// While guide 2 is unfinished the first plot's tree falls sick.
			PlayerLoop.RunSeconds(3.5f);
			Assert.Equal(TreeState.LackWater, tree.GetTreeState());
			Transform cure = ClickHighlight(201);
			// The cure step highlights the tree's m_NegativeBtn.
			Assert.Equal("m_NegativeBtn", cure.name);
			Assert.Equal(TreeState.Normal, tree.GetTreeState());
			Assert.True(GuideMgr.S.IsGuideFinish(2));

			foreach (var type in Enum.GetValues(typeof(TreeType)))
			{
				// 50 of every fruit makes the first order completable, which readies the order
				// guide.
				GameDataMgr.S.GetFruitData().AddFruitByType((TreeType)type, 50);
			}
			TaskPaneItem order = Main.GetComponentsInChildren<TaskPaneItem>()[0];
			Assert.Equal("selfBtn", ClickHighlight(1).name);
			PlayerLoop.RunFrames(1);
			// Uses Unity's null comparison: the completed order's object is destroyed.
			Assert.True(order == null);
			Assert.True(GuideMgr.S.IsGuideFinish((int)GuideParamKey.CompleteTask));
		}

		[Fact]
		public void GuideWithTwoTriggersStartsOnlyWhenBothAreReady()
		{
			Harness.Start();
			ClickHighlight(401);
			// The order guide: its first trigger alone does not start it.
			TSingleton<EventSystem>.S.Send(EventID.OnTaskComleShow);
			PlayerLoop.RunFrames(2);
			Assert.Null(Highlight);
			TSingleton<EventSystem>.S.Send(EventID.OnFruitChange);
			PlayerLoop.RunFrames(2);
			// Step 1 of the order guide shows once both triggers are ready.
			Assert.Equal(1, (int)Highlight.openArgs[1]);
		}

		static void DoubleYield()
		{
			Assert.True(PlayerLoop.Click(PathOf(Main.transform) + "/m_HarvestBtn"));
			Assert.True(PlayerLoop.Click(PathOf(UIMgr.S.FindPanel(UIID.HarvestPanel).transform) + "/m_HarvestBtn"));
		}

		[Fact]
		public void MainPanelHintsPointAtRefillThenDoubleYield()
		{
			Harness.Start();
			Assert.False(Hint(1).activeSelf);
			while (Tools.UseToolByType(ToolsData.ToolsType.Kettle)) { }
			// Kettle alone empty: its hint.
			Assert.True(Hint(1).activeSelf);
			// The kettle hint shows the language table's refill text.
			Assert.Equal(TDLanguageTable.Get("Guide_Click_Add_Tool_Str"), Hint(1).GetComponentInChildren<Text>().text);
			// Fertilizer comes first when both are empty.
			while (Tools.UseToolByType(ToolsData.ToolsType.Fertilizer)) { }
			Assert.True(Hint(0).activeSelf);
			Assert.True(PlayerLoop.Click(PathOf(Main.transform) + "/m_FertilizerBtn"));
			// Clicking the fertilizer button hides the hint.
			Assert.False(Hint(0).activeSelf);
			// Clicked once: no more tool hints, though fertilizer is still empty.
			while (Tools.UseToolByType(ToolsData.ToolsType.Potion)) { }
			Assert.False(Hint(0).activeSelf);

			Assert.False(Hint(3).activeSelf);
			DoubleYield();
			// Starting double yield shows hint 3 while guide 3 is unfinished.
			Assert.True(Hint(3).activeSelf);

			// Not once guide 3 is finished.
			PlayerPrefs.SetInt("guide_finish_3", 1);
			PlayerPrefs.Save();
			Harness.Restart();
			DoubleYield();
			Assert.False(Hint(3).activeSelf);
		}

		[Fact]
		public void TriggersAreReadyOnlyAfterTheirEventAndStopUnhooks()
		{
			Harness.Start();
			var reports = new List<bool>();
			// Each trigger is paired by index with the event that readies it.
			var triggers = new ITrigger[] { new MyEventTrigger(), new FirstTaskTrigger(), new ToosCountIsNullTrigger() };
			var events = new Action[]
			{
				() => TSingleton<EventSystem>.S.Send(EventID.GuideEventTrigger, 1),
				() => TSingleton<EventSystem>.S.Send(EventID.OnTaskComleShow),
				() => Tools.AddToolByType(ToolsData.ToolsType.Potion, 0),
			};
			// Potions are emptied first, so adding zero leaves the count at zero.
			while (Tools.UseToolByType(ToolsData.ToolsType.Potion)) { }
			for (int i = 0; i < triggers.Length; i++)
			{
				triggers[i].SetParam(new object[0]);
				triggers[i].Start((ready, t) => reports.Add(ready));
				Assert.False(triggers[i].isReady);
				events[i]();
				Assert.True(triggers[i].isReady);
				triggers[i].Stop();
				Assert.False(triggers[i].isReady);
				int count = reports.Count;
				events[i]();
				// After Stop the same event adds no report.
				Assert.Equal(count, reports.Count);
			}

			// A guide event without arguments does not make MyEventTrigger ready.
			var my = new MyEventTrigger();
			my.Start((ready, t) => { });
			TSingleton<EventSystem>.S.Send(EventID.GuideEventTrigger);
			Assert.False(my.isReady);

			// Their event alone is not enough: guide 4 unfinished, no sick tree, no tree on the first plot.
			var pending = new ITrigger[] { new TaskProgressTrigger(), new TreeSickTrigger(), new HarvestFirstTreeTrigger() };
			var pendingEvents = new[] { EventID.OnFruitChange, EventID.OnTreeSick, EventID.OnTreeHarvest };
			for (int i = 0; i < pending.Length; i++)
			{
				pending[i].Start((ready, t) => reports.Add(ready));
				TSingleton<EventSystem>.S.Send(pendingEvents[i]);
				Assert.False(pending[i].isReady);
				// The callback runs but reports not ready.
				Assert.False(reports[reports.Count - 1]);
				pending[i].Stop();
			}
		}
	}
}
