/*
 * Holds one captured log message, and its Process method parses the raw stack trace into
 * StackEntry frames plus a primary method and file. If no frames remain after filtering, the
 * message text itself is parsed as a shader or compiler message. Set logType, originalText and
 * stackTrace before calling Process.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ConsoleEntry {
	public LogType logType = LogType.Log;
	public string originalText = "";
	public string text = "";
	public string stackTrace = "";
	public string timeStamp = "";
	public string highestTimeStamp = "";
	public List<StackEntry> stackEntries = new List<StackEntry>();
	public string primaryMethod = "";
	public string primaryFile = "";
	public int logCount = 1;
	public string ownerClassName = "";

	public ConsoleEntry() {
	}

	public void Process() {
		stackEntries = new List<StackEntry>();

		string message = originalText;

		string stackTraceClean = stackTrace;

		//Start By filtering out log related stack entries
		string[] lines = stackTraceClean.Split('\n');

		// Each kept line gets a trailing newline. An empty or fully filtered trace therefore
		// leaves an empty first line, which sends control to the shader/compiler branch.
		stackTraceClean = "";
		foreach(string line in lines){
			if(
				!line.StartsWith("UnityEngine.Debug") &&
				!line.StartsWith("Debug:Log") &&
				!line.StartsWith("UnityEditor.DockArea") && 
				!line.StartsWith("UnityEngine.MonoBehaviour:print")
				){
				stackTraceClean += line + "\n";
			}
		}

		lines = stackTraceClean.Split('\n');
		
		string firstLine = lines[0];

		if(firstLine != ""){
		
			foreach(string line in lines){
				if(line != ""){
				
					string[] parts;
					if(logType == LogType.Exception){
						// For exceptions the class is the text before the first dot, and the
						// method is the next segment up to a dot or parenthesis.
						parts = line.Split('.','(');
					}else{
						// Example: "Player:Update () (at Assets/Player.cs:42)" gives class
						// "Player" and, after trimming, method "Update".
						parts = line.Split(':','(');
					}
					
					string className = parts[0];
					string method = parts[1].Trim();
					
					int pos = line.IndexOf("(at ");
					if(pos > -1){
						pos+=4;
						string file = line.Substring(pos, (line.Length)-pos);
						parts = file.Split(':',')');
		
						file = parts[0];
						int lineNum = int.Parse(parts[1]);
		
						StackEntry newStackEntry = new StackEntry();
						newStackEntry.className = className;
						newStackEntry.methodName = method;
						newStackEntry.fileName = file;
						// Only the first kept frame that has a file sets primaryFile, e.g.
						// "Player.cs".
						if(primaryFile == ""){
							primaryFile = System.IO.Path.GetFileName(newStackEntry.fileName);
						}
						newStackEntry.lineNumber = lineNum;
						stackEntries.Add(newStackEntry);
					}

					if(primaryMethod == ""){
						primaryMethod = className + "." + method + "()";
					}

				}
			}
			
		}else{
			if(message.StartsWith("Shader")){
				primaryMethod = "Shader";
				// Only the first line is parsed: the file is read between the first pair of single
				// quotes, and the line number from after "at line " to the end.
				message = message.Split('\n')[0];
				lines = message.Split(':');
				text = message.Replace(lines[0]+": ","");
				lines = message.Split('\'');
				StackEntry newStackEntry = new StackEntry();
				newStackEntry.fileName = lines[1];
				primaryFile = System.IO.Path.GetFileName(newStackEntry.fileName);
				newStackEntry.className = "Shader";
				int pos = message.IndexOf("at line ");
				if(pos > -1){
					pos+=8;
					int lineNum = int.Parse(message.Substring(pos, (message.Length)-pos));
					newStackEntry.lineNumber = lineNum;
				}
				stackEntries.Add(newStackEntry);
			}else{
				primaryMethod = "Compiler";
				if(message.StartsWith("Cleaning up")){
					primaryFile = "";
				}else{
					lines = message.Split('(',',',')');

					StackEntry newStackEntry = new StackEntry();
					newStackEntry.fileName = lines[0];
					primaryFile = System.IO.Path.GetFileName(newStackEntry.fileName);
					newStackEntry.lineNumber = int.Parse(lines[1]);
					newStackEntry.charNumber = int.Parse(lines[2]);
					lines = message.Split(':');
					text = lines[2].Trim();
					stackEntries.Add(newStackEntry);
				}
			}
		}
		foreach(StackEntry stackEntry in stackEntries){
			if(primaryMethod == "Compiler"){
				stackEntry.stackLabel = "Compiler " + logType.ToString();
			}else if(primaryMethod == "Shader"){
				stackEntry.stackLabel = "Shader " + logType.ToString();
			}else{
				stackEntry.stackLabel = stackEntry.className + "." + stackEntry.methodName + "()";
			}
			stackEntry.stackLabel2 = "    " + stackEntry.fileName.Replace("Assets/","") + " line " + stackEntry.lineNumber;
			if(stackEntry.charNumber != 0){
				stackEntry.stackLabel2 += " column " + stackEntry.charNumber;
			}
		}

	}
}
