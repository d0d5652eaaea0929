// A replacement of the level manager: the levels, in order, are the configuration that the host
// sets; the current one is Application.loadedLevelName. The profile keeps its values in
// PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager {

	public class MadLevel {
		public enum Type { Level }

		public static List<string> levels = new List<string>();

		public static bool HasNext(Type levelType) {
			return levels.IndexOf(Application.loadedLevelName) + 1 < levels.Count;
		}

		public static void LoadNext(Type levelType) {
			Application.LoadLevel(levels[levels.IndexOf(Application.loadedLevelName) + 1]);
		}

		public static void LoadLevelByName(string levelName) {
			Application.LoadLevel(levelName);
		}
	}

	public class MadLevelProfile {
		public static void SetCompleted(string levelName, bool completed) {
			PlayerPrefs.SetInt(levelName + "_completed", completed ? 1 : 0);
		}

		public static void SetLevelBoolean(string levelName, string property, bool val) {
			PlayerPrefs.SetInt(levelName + "_" + property, val ? 1 : 0);
		}
	}
}
