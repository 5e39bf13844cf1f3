/*
 * The game's logger: every message goes to Debug with its level, and SetLoggingLevel hides the
 * levels below the chosen one. Errors and exceptions are always written; a context object, when
 * given, adds its name to the line.
 */
using System;
using UnityEngine;

public static class WelrinorLog
{
	/// <summary>
	/// Lowest level that is written; All writes everything.
	/// </summary>
	public enum LoggingLevel
	{
		All,
		Info,
		Warning,
		Error,
	}

	private static LoggingLevel level = LoggingLevel.All;

	/// <summary>
	/// Sets the lowest level that is written.
	/// </summary>
	public static void SetLoggingLevel(LoggingLevel value)
	{
		level = value;
	}

	/// <summary>
	/// Debug message, written only at level All.
	/// </summary>
	public static void Dbg(string message)
	{
		if (level <= LoggingLevel.All)
		{
			Debug.Log(message);
		}
	}

	public static void Info(string message)
	{
		if (level <= LoggingLevel.Info)
		{
			Debug.Log(message);
		}
	}

	public static void Warn(string message)
	{
		if (level <= LoggingLevel.Warning)
		{
			Debug.LogWarning(message);
		}
	}

	/// <summary>
	/// One overload with an optional context, so Error(msg, null) stays unambiguous.
	/// </summary>
	public static void Error(string message, UnityEngine.Object context = null)
	{
		Debug.LogError(WithContext(message, context));
	}

	public static void Exception(Exception ex, UnityEngine.Object context = null)
	{
		Debug.LogError(WithContext(ex == null ? "null exception" : ex.ToString(), context));
	}

	private static string WithContext(string message, UnityEngine.Object context)
	{
		return context == null ? message : message + " (" + context.name + ")";
	}
}
