/*
 * Holds one parsed frame built by ConsoleEntry.Process; stackLabel and stackLabel2 are its display
 * lines.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StackEntry {
	public string fileName;
	public string className;
	public string methodName;
	public int lineNumber;
	public int charNumber;
	public string stackLabel;
	public string stackLabel2;
	public List<string> sourceCode;

	public StackEntry() {
		
	}
	
}
