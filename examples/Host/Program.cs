// The start: does the Unity player's part (first scene object with AppLoader, the player loop) and reads typed commands from stdin.
using System;
using System.Globalization;
using UnityEngine;

// Reset, then the AppLoader object, then one 0.1 s frame, so the loader has had a frame before the
// first command is read.
PlayerLoop.Reset();
new GameObject("AppLoader").AddComponent<SydaTia.Game.AppLoader>();
PlayerLoop.Step(0.1f);

const string usage = "commands: wait S | frames N | click PATH | drag PATH TARGET | key CODE | pause on|off | focus on|off | show [PATH] | quit";
string line;
// Commands are read until end of input. End of input falls through to Quit just as "quit" does.
while ((line = Console.ReadLine()) != null)
{
	// A null separator array splits on any whitespace, and empty entries are dropped.
	string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0 || words[0].StartsWith("#")) continue;
	Console.WriteLine("> " + line.Trim());
	// Only the command word is lowercased. Paths and key names keep their case.
	string cmd = words[0].ToLowerInvariant(), arg = words.Length > 1 ? words[1] : null;
	// An exception from any command is printed, and reading carries on with the next line.
	try
	{
		// The break skips the catch and goes straight to Quit below.
		if (cmd == "quit") break;
		else if (cmd == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) { PlayerLoop.RunSeconds(s); Console.WriteLine($"time {Time.time:0.0}"); }
		else if (cmd == "frames" && int.TryParse(arg, out int n)) { PlayerLoop.RunFrames(n); Console.WriteLine($"time {Time.time:0.0}"); }
		else if (cmd == "click" && arg != null) Act(PlayerLoop.Find(arg) == null ? "click: not found" : PlayerLoop.Click(arg) ? "click: ok" : "click: inactive, not interactable or no handler");
		else if (cmd == "drag" && words.Length > 2) Act(PlayerLoop.Find(arg) == null || PlayerLoop.Find(words[2]) == null ? "drag: not found" : PlayerLoop.Drag(arg, words[2]) ? "drag: ok" : "drag: no drag handler");
		else if (cmd == "key" && Enum.TryParse(arg, true, out KeyCode k)) { PlayerLoop.PressKey(k); Act("key: " + k); }
		else if (cmd == "pause" && (arg == "on" || arg == "off")) { PlayerLoop.Pause(arg == "on"); Act("pause: " + arg); }
		else if (cmd == "focus" && (arg == "on" || arg == "off")) { PlayerLoop.Focus(arg == "on"); Act("focus: " + arg); }
		else if (cmd == "show") Console.WriteLine(PlayerLoop.Show(arg));
		else Console.WriteLine(usage);
	}
	catch (Exception e) { Console.WriteLine("Exception: " + e); }
}
PlayerLoop.Quit();
Console.WriteLine("quit");

// Prints the result, then runs one zero-time frame so the effects (destroys, key reads, Start) take place.
static void Act(string result)
{
	Console.WriteLine(result);
	PlayerLoop.Step(0f);
}
