/*
 * Logging facade whose methods all have empty bodies, so every call to it, including those in
 * ConditionProcedure, does nothing.
 */
using System;
using UnityEngine;

public class DebugLath
{
	public  static void Log(object message)
	{
	}
	
	public static void LogWarning(object message)
	{
	}
	
	public static void LogWarning(object message, UnityEngine.Object obj)
	{
	}
	
	public static void LogError(object message)
	{
	}
	
	public static void LogError(object message, UnityEngine.Object obj)
	{
	}
	
	public static void LogException(Exception e)
	{
	}
}
