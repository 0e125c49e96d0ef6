// Stands in for the Prime31 Android Twitter plug-in's callback host: its static login events, raised by
// the TwitterAndroid stand-in.
using System;
using UnityEngine;

public class TwitterAndroidManager : MonoBehaviour
{
	/// <summary>(reason)</summary>
	public static event Action<string> loginDidFailEvent;
	/// <summary>(user name)</summary>
#pragma warning disable 67 // nobody can log in here
	public static event Action<string> loginDidSucceedEvent;
#pragma warning restore 67

	internal static void RaiseLoginFailed(string pReason)
	{
		if (loginDidFailEvent != null)
			loginDidFailEvent(pReason);
	}
}
