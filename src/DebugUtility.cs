/*
 * Static wrappers that send asserts and each log level to UnityEngine.Debug. Several levels share
 * one Debug call, so the level is chosen only by which method is called.
 */
using System;
using UnityEngine;

/// <summary>
/// Logging through UnityEngine.Debug. A failed assert logs an error and execution goes on.
/// </summary>
public static class DebugUtility
{
	public static void Assert(bool condition)
	{
		Assert(condition, "Assertion failed");
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			Debug.LogError(message);
		}
	}

	public static void LogDebug(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Gives the same output as LogDebug; only the name differs.
	/// </summary>
	public static void LogMessage(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogException(Exception exception)
	{
		Debug.LogException(exception);
	}

	public static void LogException(string message, Exception exception)
	{
		// The message goes out as its own error entry before the exception entry.
		Debug.LogError(message);
		Debug.LogException(exception);
	}
}
