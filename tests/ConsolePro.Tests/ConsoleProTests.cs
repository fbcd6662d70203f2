/*
 * Exercises ConsolePro through xUnit: each test builds a console with
 * ScriptableObject.CreateInstance, which also runs its Awake, then pushes messages through
 * Application.DeliverLog to the one registered log handler. Each test then asserts on the
 * console's entries, its parsed file, method and stack labels, or the filter group it picks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the stand-in's log handler is static, so these tests must not run in parallel.
public class ConsoleProTests {
	/// <summary>
	/// Two frames in the engine's format; the first theory row expects just one stack entry,
	/// Player.Update(), from it, so the Debug:Log frame yields none.
	/// </summary>
	const string Trace = "UnityEngine.Debug:Log(Object)\nPlayer:Update() (at Assets/Scripts/Player.cs:12)\n";

	[Fact]
	public void CaptureSkipsIgnoresTrimsAndPauses() {
		ConsolePro console = ScriptableObject.CreateInstance<ConsolePro>();
		// Six messages go in but only "second" and "third" must remain: the warning falls to
		// ignoreWarnings, and the cap of two keeps the newest.
		console.maxLogEntries = 2;
		console.ignoreWarnings = true;
		console.errorPause = true;
		StringWriter output = new StringWriter();
		TextWriter stdout = Console.Out;
		// Capture stdout so the pause line that Debug.Break writes can be checked; the finally
		// restores it even if a delivery throws.
		Console.SetOut(output);
		try {
			Application.DeliverLog("Material doesn't have a color property", Trace, LogType.Log);
			Application.DeliverLog("Cleaning up leaked objects", Trace, LogType.Log);
			Application.DeliverLog("Health is low", Trace, LogType.Warning);
			Application.DeliverLog("first", Trace, LogType.Log);
			Application.DeliverLog("second", Trace, LogType.Log);
			Application.DeliverLog("third", Trace, LogType.Error);
		} finally {
			Console.SetOut(stdout);
		}
		Assert.Equal(new[] { "second", "third" }, console.entries.Select(e => e.text));
		Assert.Equal(LogType.Error, console.entries[1].logType);
		// A time of day with four fractional digits, such as 14:03:07.1234.
		Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{4}$", console.entries[1].timeStamp);
		Assert.Contains("paused", output.ToString());
	}

	/// <summary>
	/// The rows cover a logged message, an exception whose frame has a space before "()", a
	/// compiler error of the form path(line,col) and a shader error; each expects the shortened
	/// text and derived labels.
	/// </summary>
	[Theory]
	[InlineData(LogType.Log, "Player spawned", Trace, "Player.cs", "Player.Update()", "Player spawned", "Player.Update()", "    Scripts/Player.cs line 12")]
	[InlineData(LogType.Exception, "NullReferenceException: boom", "Player.Update () (at Assets/Scripts/Player.cs:30)\n", "Player.cs", "Player.Update()", "NullReferenceException: boom", "Player.Update()", "    Scripts/Player.cs line 30")]
	[InlineData(LogType.Error, "Assets/Scripts/Player.cs(12,5): error CS1002: ; expected", "", "Player.cs", "Compiler", "; expected", "Compiler Error", "    Scripts/Player.cs line 12 column 5")]
	[InlineData(LogType.Error, "Shader error in 'Custom/Water': undeclared identifier 'foo' at line 25", "", "Water", "Shader", "undeclared identifier 'foo' at line 25", "Shader Error", "    Custom/Water line 25")]
	public void ParsesEachKindOfMessage(LogType type, string text, string stackTrace, string file, string method, string shownText, string label, string label2) {
		ConsolePro console = ScriptableObject.CreateInstance<ConsolePro>();
		Application.DeliverLog(text, stackTrace, type);
		ConsoleEntry entry = Assert.Single(console.entries);
		Assert.Equal(file, entry.primaryFile);
		Assert.Equal(method, entry.primaryMethod);
		Assert.Equal(shownText, entry.text);
		StackEntry stackEntry = Assert.Single(entry.stackEntries);
		Assert.Equal(label, stackEntry.stackLabel);
		Assert.Equal(label2, stackEntry.stackLabel2);
	}

	[Fact]
	public void ClearKeepsOnlyCompilerErrors() {
		ConsolePro console = ScriptableObject.CreateInstance<ConsolePro>();
		Application.DeliverLog("Player spawned", Trace, LogType.Log);
		Application.DeliverLog("NullReferenceException: boom", "Player.Update () (at Assets/Scripts/Player.cs:30)\n", LogType.Exception);
		Application.DeliverLog("Assets/Scripts/Player.cs(3,9): warning CS0168: unused", "", LogType.Warning);
		Application.DeliverLog("Assets/Scripts/Player.cs(12,5): error CS1002: ; expected", "", LogType.Error);
		// Of the four entries, the log, the exception and the compiler warning must go, and only
		// the compiler error survives.
		console.Clear();
		Assert.Equal("; expected", Assert.Single(console.entries).text);
	}

	[Fact]
	public void FilterGroupMatchesTypeAndString() {
		ConsolePro console = ScriptableObject.CreateInstance<ConsolePro>();
		FilterGroup disabled = Group(FilterGroupLogType.All, FilterGroupStringType.None, "");
		disabled.enabled = false;
		FilterGroup warnings = Group(FilterGroupLogType.Warning, FilterGroupStringType.None, "");
		FilterGroup enemyFile = Group(FilterGroupLogType.Log, FilterGroupStringType.File, "enemy");
		FilterGroup playerClass = Group(FilterGroupLogType.Log, FilterGroupStringType.Class, "player.update");
		FilterGroup bossText = Group(FilterGroupLogType.Error, FilterGroupStringType.Log, "BOSS");
		// For "Player spawned", the disabled catch-all, the warnings group and the enemy file
		// group must not match, so playerClass wins with case-insensitive text. "Boss spawned"
		// matches "BOSS" as an Error. "Boss left" is an Exception, which the Error-only group must
		// not take.
		console.filterGroups.AddRange(new[] { disabled, warnings, enemyFile, playerClass, bossText });
		Application.DeliverLog("Player spawned", Trace, LogType.Log);
		Application.DeliverLog("Boss spawned", "Enemy:Spawn() (at Assets/Scripts/Enemy.cs:4)\n", LogType.Error);
		Application.DeliverLog("Boss left", "Enemy:Leave() (at Assets/Scripts/Enemy.cs:8)\n", LogType.Exception);
		Assert.Same(playerClass, console.GetFilterGroupForEntry(console.entries[0]));
		Assert.Same(bossText, console.GetFilterGroupForEntry(console.entries[1]));
		Assert.Null(console.GetFilterGroupForEntry(console.entries[2]));
	}

	/// <summary>
	/// Leaves enabled at its default, which must be true for the groups above to match.
	/// </summary>
	static FilterGroup Group(FilterGroupLogType logType, FilterGroupStringType stringType, string filterString) {
		FilterGroup group = new FilterGroup();
		group.logType = logType;
		group.stringType = stringType;
		group.filterString = filterString;
		return group;
	}
}
