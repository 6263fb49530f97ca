using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test starts from an empty world, new saved data in a folder of its own, and the game's
	/// singletons forgotten, as on a fresh start of the game.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		private readonly string prefsDir = Path.Combine(Path.GetTempPath(), "snail-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", prefsDir);
			EngineHost.Reset();
			foreach (Type t in typeof(MenuHandler).Assembly.GetTypes()) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsInitOnly && !f.IsLiteral && f.FieldType == t && t != typeof(GameConfiguration)) f.SetValue(null, null);
				}
			}
			Static("AssemblyCSharp.DBObj.NewSkillsDB", "pending", null);
			Static("ScreenFader", "fader", null);
			TouchHandler.CurrentCamera = null;
			InitGame2.raceStartMode = RACE_START_MODE.DEBUG;
			PluginManager.activePlugins = null;
		}

		private static void Static(string type, string field, object value)
		{
			typeof(MenuHandler).Assembly.GetType(type).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}

		public void Dispose()
		{
			EngineHost.Reset();
			if (Directory.Exists(prefsDir)) Directory.Delete(prefsDir, true);
		}

		/// <summary>An inactive object, so its components wake only when it is activated (as a scene loads).</summary>
		protected static GameObject Inactive(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			go.SetActive(false);
			return go;
		}

		protected static void Frames(int count, float dt = 0.02f)
		{
			for (int i = 0; i < count; i++) EngineHost.Step(dt);
		}

		protected static void Click(GameObject go)
		{
			EngineHost.Mouse(go, "OnMouseDown");
			EngineHost.Mouse(go, "OnMouseUp");
		}

		protected static T Private<T>(object target, string field)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(target);
			}
			throw new MissingFieldException(field);
		}

	}
}
