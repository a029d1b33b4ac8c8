using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game as the host does (a GameObject with AppLoader on the stand-in player loop), each start on a fresh
	/// engine and fresh singletons, so every test is a new launch of the app.
	/// </summary>
	public static class Harness
	{
		static readonly string[] s_StaticHolders = { "TSingleton`1", "TMonoSingleton`1", "DataClassHandler`1" };

		public static string SaveDir { get; private set; }

		public static void Start()
		{
			SaveDir = Path.Combine(Path.GetTempPath(), "farm-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveDir);
			Launch();
		}

		public static void Restart()
		{
			PlayerLoop.Quit();
			Launch();
		}

		static void Launch()
		{
			Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
			PlayerLoop.Reset();
			ResetSingletons();
			new GameObject("AppLoader").AddComponent<AppLoader>();
			for (int i = 0; i < 200 && UIMgr.S.FindPanel(UIID.MainPanel) == null; i++)
			{
				PlayerLoop.Step(0.1f);
			}
			Assert.NotNull(UIMgr.S.FindPanel(UIID.MainPanel));
			// Lets the main panel's children run their Start.
			PlayerLoop.Step(0.1f);
		}

		/// <summary>What the game prints while act runs.</summary>
		public static string Output(Action act)
		{
			var output = new StringWriter();
			var stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				act();
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return output.ToString();
		}

		/// <summary>Clears the static state of every singleton and save holder, as a new process would have it.</summary>
		static void ResetSingletons()
		{
			var types = typeof(AppLoader).Assembly.GetTypes();
			var dataTypes = types.Where(t => typeof(IDataClass).IsAssignableFrom(t) && !t.IsAbstract);
			var holders = types.SelectMany(t => Bases(t)).Concat(dataTypes.Select(t => typeof(DataClassHandler<>).MakeGenericType(t)))
				.Where(t => t.IsGenericType && !t.ContainsGenericParameters && s_StaticHolders.Contains(t.GetGenericTypeDefinition().Name))
				.Distinct();
			foreach (var holder in holders)
			{
				foreach (var field in holder.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						field.SetValue(null, null);
					}
				}
			}
		}

		static System.Collections.Generic.IEnumerable<Type> Bases(Type t)
		{
			for (var b = t.BaseType; b != null; b = b.BaseType)
			{
				yield return b;
			}
		}
	}
}
