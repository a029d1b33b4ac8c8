/*
 * Reads guides from a config text file, drops those PlayerPrefs marks finished and starts the
 * triggers of the rest. It does this once, since later StartGuide calls see m_Guides set and
 * return. Each frame Update starts the first guide in list order whose TakeReady is true, or
 * advances the running one. When that guide's Update returns false, it is saved as finished and
 * removed, so at most one guide runs at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SydaTia.Game;
using UnityEngine;

namespace Ixberex
{
	/// <summary>
	/// Builds the guides from Resources/GuideConfig.txt, runs one at a time and keeps the
	/// finished ones in PlayerPrefs.
	/// </summary>
	[TMonoSingletonAttribute("[App]/GuideMgr")]
	public class GuideMgr : TMonoSingleton<GuideMgr>
	{
		private List<Guide> m_Guides;
		private Guide m_CurGuide;

		private static string FinishKey(int guideID)
		{
			return "guide_finish_" + guideID;
		}

		public bool IsGuideFinish(int guideID)
		{
			return PlayerPrefs.GetInt(FinishKey(guideID), 0) == 1;
		}

		public void StartGuide()
		{
			if (m_Guides != null)
			{
				return;
			}
			// If the file is missing, ReadAllLines throws before the assignment, so m_Guides stays
			// null and Update keeps doing nothing.
			m_Guides = LoadConfig(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "GuideConfig.txt")));
			m_Guides.RemoveAll(g => IsGuideFinish(g.guideID));
			foreach (var g in m_Guides)
			{
				g.StartTrack();
			}
		}

		private void Update()
		{
			if (m_Guides == null)
			{
				return;
			}
			if (m_CurGuide == null)
			{
				// Find stops at the first match, so guides after it are not asked this frame and
				// their reported flag waits for a later frame.
				m_CurGuide = m_Guides.Find(g => g.TakeReady());
				if (m_CurGuide != null)
				{
					Log.i("Guide {0} starts", m_CurGuide.guideID);
					m_CurGuide.Start();
				}
			}
			else if (!m_CurGuide.Update())
			{
				Log.i("Guide {0} finished", m_CurGuide.guideID);
				PlayerPrefs.SetInt(FinishKey(m_CurGuide.guideID), 1);
				PlayerPrefs.Save();
				m_Guides.Remove(m_CurGuide);
				m_CurGuide = null;
			}
		}

		/// <summary>
		/// Lines: "guide ID" (a number or a GuideParamKey name), then its "trigger Class [param...]"
		/// and "step ID Command [param...]" lines; a param "UINode:path" becomes a UINodeFinder.
		/// </summary>
		public static List<Guide> LoadConfig(string[] lines)
		{
			var guides = new List<Guide>();
			foreach (string line in lines)
			{
				string[] cells = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (cells.Length < 2 || cells[0].StartsWith("#"))
				{
					continue;
				}
				// Trigger and step lines go to the guide of the nearest guide line above them.
				Guide guide = guides.Count > 0 ? guides[guides.Count - 1] : null;
				switch (cells[0])
				{
					case "guide":
						int id;
						if (!int.TryParse(cells[1], out id))
						{
							id = (int)cells[1].GetStringEnum<GuideParamKey>();
						}
						guides.Add(new Guide(id));
						break;
					case "trigger":
						ITrigger trigger = cells[1].CreateHandler<ITrigger>();
						trigger.SetParam(Params(cells, 2));
						guide.triggers.Add(trigger);
						break;
					case "step":
						// Each step line is its own step with one command: "step 2 Tap x
						// UINode:MainPanel/Btn" gives step 2, command Tap, and params x and a
						// finder for MainPanel/Btn.
						var step = new GuideStep(int.Parse(cells[1]));
						AbstractGuideCommand command = cells[2].CreateHandler<AbstractGuideCommand>();
						command.SetParam(Params(cells, 3));
						step.commands.Add(command);
						guide.steps.Add(step);
						break;
				}
			}
			return guides;
		}

		private static object[] Params(string[] cells, int from)
		{
			var param = new object[Math.Max(0, cells.Length - from)];
			for (int i = 0; i < param.Length; i++)
			{
				string cell = cells[from + i];
				// Substring(7) drops the seven characters of "UINode:".
				param[i] = cell.StartsWith("UINode:") ? new UINodeFinder(cell.Substring(7)) : cell;
			}
			return param;
		}
	}
}
