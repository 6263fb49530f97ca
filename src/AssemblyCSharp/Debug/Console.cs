/*
 * Defines message severities and routes console messages to Unity's error, warning or plain log by
 * severity, with the context in brackets in front when one is given.
 */
namespace AssemblyCSharp.Debug
{
	public enum Severity
	{
		INFO,
		WARNING,
		ERROR
	}

	public static class _DEBUG
	{
		/// <summary>Traces WrapUtility's line wrapping.</summary>
		public static bool logLengthWrapping = false;
	}
}

namespace AssemblyCSharp.Debug.LogInterface
{
	public static class Console
	{
		public static void writeToConsole(string message, Severity severity = Severity.INFO, object context = null)
		{
			// A context of "Race" turns "start" into "[Race] start".
			string text = context != null ? "[" + context + "] " + message : message;
			switch (severity) {
			case Severity.ERROR: UnityEngine.Debug.LogError(text); break;
			case Severity.WARNING: UnityEngine.Debug.LogWarning(text); break;
			default: UnityEngine.Debug.Log(text); break;
			}
		}
	}
}
