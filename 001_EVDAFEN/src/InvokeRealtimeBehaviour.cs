/*
 * Sends a named message to a target script after a delay in real time, which ignores
 * Time.timeScale; a coroutine polls each frame until the deadline, then sends it if the target
 * exists and removes this component.
 */
using UnityEngine;

public class InvokeRealtimeBehaviour : MonoBehaviour
{
public string Message;
public MonoBehaviour TargetScript;


public void InvokeRealtime(MonoBehaviour pTargetScript, string pMessage, float pSeconds)
{
	this.Message = pMessage;
	this.TargetScript = pTargetScript;
	StopCoroutine("InvokeCooroutine");
	StartCoroutine(InvokeCooroutine(pMessage, pSeconds));
}

System.Collections.IEnumerator InvokeCooroutine(string pMessage, float pSeconds)
{
	var timeToCall = Time.realtimeSinceStartup + pSeconds;
	
	while (timeToCall > Time.realtimeSinceStartup)
	{
		yield return true;
	}
	
	if (TargetScript != null)
	{
		TargetScript.SendMessage(pMessage);
	}
	
	Dispose();
}

public void CancelInvokeRealtime()
{
	StopCoroutine("InvokeCooroutine");
	Dispose();
}

void Dispose()
{
	TargetScript = null;
	Destroy(this);
}
}
