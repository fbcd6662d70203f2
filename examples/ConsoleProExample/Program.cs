// Plays the Unity editor's part: creates ConsolePro, hands it each record of a log file as the editor hands
// it each message, prints the entries, then clears the console and prints what remains.
using UnityEngine;

if(args.Length < 1){
	Console.Error.WriteLine("usage: ConsoleProExample <log file> [filter string]");
	return 1;
}

// CreateInstance also runs the console's Awake, as the editor would.
ConsolePro console = ScriptableObject.CreateInstance<ConsolePro>();
FilterGroup group = new FilterGroup();
group.logType = FilterGroupLogType.All;
group.stringType = FilterGroupStringType.All;
group.filterString = args.Length > 1 ? args[1] : "";
group.toolbarTitle = "filter '" + group.filterString + "'";
console.filterGroups.Add(group);

// Records are separated by a blank line: the LogType name, the message, then the stack trace, if any.
string log = File.ReadAllText(args[0]).Replace("\r\n", "\n");
foreach(string record in log.Split("\n\n", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)){
	string[] lines = record.Split('\n');
	// TrimEntries stripped the record's final newline, so it is put back to end the trace as the
	// tests' Trace strings do.
	string stackTrace = lines.Length > 2 ? string.Join("\n", lines.Skip(2)) + "\n" : "";
	// A one-line record throws on lines[1], and a first line that is not a LogType name makes
	// Enum.Parse throw.
	Application.DeliverLog(lines[1], stackTrace, Enum.Parse<LogType>(lines[0]));
}

void Print(string heading){
	Console.WriteLine(heading);
	foreach(ConsoleEntry entry in console.entries){
		FilterGroup match = console.GetFilterGroupForEntry(entry);
		Console.WriteLine(entry.logType + " " + entry.timeStamp + " " + entry.text);
		Console.WriteLine("  file: " + entry.primaryFile + "  method: " + entry.primaryMethod);
		foreach(StackEntry stackEntry in entry.stackEntries){
			Console.WriteLine("  " + stackEntry.stackLabel + stackEntry.stackLabel2);
		}
		Console.WriteLine("  filter group: " + (match == null ? "-" : match.toolbarTitle));
	}
}

Print("Entries:");
console.Clear();
Print("After Clear:");
return 0;
