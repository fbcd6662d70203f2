/*
 * Stores captured log entries, filter groups and console display settings as a ScriptableObject.
 * LogCallback receives each message from Unity, skips some messages, records it as a ConsoleEntry,
 * trims the list to maxLogEntries and then parses the entry. Clear removes entries while keeping
 * compiler errors, and GetFilterGroupForEntry picks the filter group that matches an entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class ConsolePro : ScriptableObject {
	public List<FilterGroup> filterGroups = new List<FilterGroup>();

	public List<ConsoleEntry> entries = new List<ConsoleEntry>();
	public List<Rect> rects = new List<Rect>();

	public bool showLogs = true;
	public bool showWarnings = true;
	public bool showErrors = true;
	
	public bool showIcons = true;
	public bool showColors = true;
	
	public bool showFiles = true;
	public bool showMethods = true;
	
	public bool showStack = true;
	public bool showSource = true;
	public bool showTime = true;
	
	public bool autoScroll = true;
	public bool clearOnPlay = true;
	
	public bool collapseEntries = false;
	public bool errorPause = false;
	
	public bool ignoreWarnings = false;
	
	public int maxLogEntries = 200;
	
	public bool wasModified = true;
	
	[System.NonSerialized]
	public int didResetSelectionOnError = 0;
	
	[HideInInspector]
	public bool wasCleared = true;
	
	[HideInInspector]
	public static string cCategory;
	
	/// <summary>
	/// The callback is registered both at construction and in Awake, so it is attached again when
	/// Unity reloads the asset.
	/// </summary>
	ConsolePro() {
		Application.RegisterLogCallback(LogCallback);
	}
	
	void Awake() {
		Application.RegisterLogCallback(LogCallback);
	}

	public void LogCallback(string inText, string inStackTrace, LogType inType) {
		
		// Pauses the editor for LogType.Error only; exceptions do not trigger it.
		if(errorPause && inType == LogType.Error){
			Debug.Break();
		}
		
		if(inText.StartsWith("Material doesn't")){
			return;
		}

		if(inText.StartsWith("Cleaning up")){
			return;
		}

		if(inType == LogType.Warning && ignoreWarnings){
			return;
		}

		ConsoleEntry newEntry = new ConsoleEntry();
		newEntry.stackTrace = inStackTrace;
		newEntry.logType = inType;
		newEntry.originalText = inText;
		newEntry.text = inText;

		// Uses a 12-hour clock with four fractional digits, e.g. "03:14:07.1234".
		newEntry.timeStamp = string.Format("{0:hh:mm:ss.ffff}",System.DateTime.Now);
		
		entries.Add(newEntry);

		// Drops the oldest entries from the front, e.g. 203 entries with a limit of 200 removes
		// three.
		if(entries.Count > maxLogEntries){
			int excess = entries.Count-maxLogEntries;
			for(int i=0;i<excess;i++){
				entries.RemoveAt(0);
			}
		}

		wasModified = true;

		// Parsing runs after the entry is stored, so primaryMethod and primaryFile are filled in
		// before the callback returns.
		newEntry.Process();

	}

	public void Clear(){
		List<ConsoleEntry> entriesToRemove = new List<ConsoleEntry>();
		// Compiler errors are kept. Removal happens in a second loop because changing the list
		// during foreach would throw.
		foreach(ConsoleEntry entry in entries){
			if(entry.logType == LogType.Error && entry.primaryMethod == "Compiler"){
				
			}else{
				entriesToRemove.Add(entry);
			}
		}
		foreach(ConsoleEntry entry in entriesToRemove){
			entries.Remove(entry);
		}
	}

	public FilterGroup GetFilterGroupForEntry(ConsoleEntry inEntry){
		if(inEntry == null){
			return null;
		}
		// The first enabled group in list order that matches wins.
		foreach(FilterGroup filterGroup in filterGroups){
			if(filterGroup == null){
				continue;
			}
			if(!filterGroup.enabled){
				continue;
			}
			// Exception and Assert entries match only a group whose type is All.
			if(
				filterGroup.logType == FilterGroupLogType.All || 
				(
					(filterGroup.logType == FilterGroupLogType.Log && inEntry.logType == LogType.Log) ||
					(filterGroup.logType == FilterGroupLogType.Warning && inEntry.logType == LogType.Warning) ||
					(filterGroup.logType == FilterGroupLogType.Error && inEntry.logType == LogType.Error)
				)
			){
				string filterString = filterGroup.filterString;
				if(filterString == null){
					continue;
				}
				// None or an empty filter matches every entry. Otherwise the check is a
				// case-insensitive substring match on the file, on the primary method (Class) or
				// on the text, and All tests all three.
				if(
					filterGroup.stringType == FilterGroupStringType.None ||
					filterString == "" ||
					(
						(filterGroup.stringType == FilterGroupStringType.All || filterGroup.stringType == FilterGroupStringType.File) && inEntry.primaryFile.ToUpper().Contains(filterString.ToUpper())
					) ||
					(
						(filterGroup.stringType == FilterGroupStringType.All || filterGroup.stringType == FilterGroupStringType.Class) && inEntry.primaryMethod.ToUpper().Contains(filterString.ToUpper())
					) ||
					(
						(filterGroup.stringType == FilterGroupStringType.All || filterGroup.stringType == FilterGroupStringType.Log) && inEntry.text.ToUpper().Contains(filterString.ToUpper())
					)
				){
					return filterGroup;
				}
			}
		}
		return null;
	}


}
