// Stand-in for Unity's Debug: log lines go to Application.logMessageReceived, as in Unity.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Only LogException passes a stack trace, so every other line reaches logMessageReceived
		/// with an empty one, where Unity hands over the caller's trace.
		/// </summary>
		static void Write(LogType type, object message, string stackTrace = "")
		{
			Application.RaiseLog(message?.ToString() ?? "Null", stackTrace, type);
		}

		public static void Log(object message) => Write(LogType.Log, message);

		public static void Log(object message, Object context) => Write(LogType.Log, message);

		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

		public static void LogWarning(object message) => Write(LogType.Warning, message);

		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);

		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));

		public static void LogError(object message) => Write(LogType.Error, message);

		public static void LogError(object message, Object context) => Write(LogType.Error, message);

		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

		public static void LogException(Exception exception, Object context) => LogException(exception);
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
