// A stand-in for the Unity engine, the host that ConsolePro runs in; Unity itself is not rebuilt.
// It holds only the members that src/ConsolePro_unity uses, plus the editor's side that hands it log messages.
using System;
using System.Reflection;

namespace UnityEngine {
	public enum LogType {
		Error, Warning, Log, Exception
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class HideInInspector : Attribute {
	}

	public struct Rect {
	}

	public class Texture2D {
	}

	public struct Color {
		/// <summary>
		/// Here white is the default all-zero Color, unlike Unity's opaque white.
		/// </summary>
		public static readonly Color white = new Color();
	}

	public static class Debug {
		// Stands for the editor's pause.
		public static void Break() {
			Console.WriteLine("Debug.Break: the editor paused");
		}
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback handler;

		// Keeps one handler: a later call replaces the earlier one.
		public static void RegisterLogCallback(LogCallback inHandler) {
			handler = inHandler;
		}

		// The editor's side: hands one logged message to the registered handler.
		public static void DeliverLog(string text, string stackTrace, LogType type) {
			if(handler != null){
				handler(text, stackTrace, type);
			}
		}
	}

	public class ScriptableObject {
		// Creates the object as the editor does: through its non-public constructor, then its Awake.
		public static T CreateInstance<T>() where T : ScriptableObject {
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(awake != null){
				awake.Invoke(instance, null);
			}
			return instance;
		}
	}
}
