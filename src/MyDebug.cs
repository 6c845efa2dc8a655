/*
 * Wraps Unity's Debug.Log so that calls, including evaluation of their arguments, are compiled
 * only where UNITY_EDITOR is defined.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;


public static class MyDebug
{
	
	//コンパイラディレクティブ
	[Conditional("UNITY_EDITOR")]
    public static void Log(object message)
    {
		Debug.Log(message);
    }
    
	//コンパイラディレクティブ
	[Conditional("UNITY_EDITOR")]
    public static void Log(object message, UnityEngine.Object context)
    {
		// Context names the object tied to the message.
		Debug.Log(message, context);
    }
}
