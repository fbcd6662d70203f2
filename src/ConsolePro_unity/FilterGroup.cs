/*
 * Describes one filter rule: logType and stringType decide which entries it matches in
 * ConsolePro.GetFilterGroupForEntry, and the remaining fields control its toolbar appearance.
 */
using UnityEngine;


[System.Serializable]
public class FilterGroup {
	public bool enabled = true;
	public bool showInToolbar = true;
	public string toolbarTitle = "";
	public Texture2D toolIconTex;
	public FilterGroupLogType logType;
	public FilterGroupStringType stringType;
	public string filterString = "";
	public Color color = Color.white;
	public bool hide = false;
	public int lastCount = 0;
		
	public FilterGroup() {
	}

}
[System.Serializable]
public enum FilterGroupLogType {
	All, Log, Warning, Error
}
[System.Serializable]
public enum FilterGroupStringType {
	All,File,Class,Log,None
}
