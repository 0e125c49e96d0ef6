using System;
using System.Collections;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// uFuga behavior: A "safe" C# class to perform common tasks. 
/// </summary>
public class uFugaBehavior : MonoBehaviour
{	
	#region Unity Messages - Only boilerplate code allowed here

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
	}
		
	/// <summary>
	/// Pause.
	/// </summary>
	/// <param name='pOnPause'>
	/// Whether or not the application is paused.
	/// </param>
	private void OnApplicationPause(bool pOnPause)
	{
		// Unity passes true when the app pauses and false when it resumes.
		uFuga.SignalApplicationPause(pOnPause);
	}
		
	/// <summary>
	/// Invoked when the application is quit.
	/// </summary>
	private void OnApplicationQuit()
	{
		uFuga.SignalApplicationQuit();
	}
	#endregion
	
	#region Methods
		
	/// <summary>
	/// Delays a function until a later time.
	/// </summary>
	/// <param name='pDelay'>
	/// Amount of time (in seconds) to wait before calling the function.
	/// </param>
	/// <param name='pFunction'>
	/// The function to call.
	/// </param>
	public void Delay(float pDelay, Action pFunction)
	{
		// Runs on this behaviour, so the delay ends if this object is destroyed or deactivated.
		Delay(pDelay, this, pFunction);
	}
	
	/// <summary>
	/// Delays a function until a later time.
	/// </summary>
	/// <param name='pDelay'>
	/// Amount of time (in seconds) to wait before calling the function.
	/// </param>
	/// <param name='pSurrogateObject'>
	/// The surrogate object which will call the delay. When a GameObject is destroyed, it may not be able to invoke
	/// new coroutines, so surrogateObject = another object that will survive.
	/// </param>
	/// <param name='pFunction'>
	/// The function to call.
	/// </param>
	public void Delay(float pDelay, MonoBehaviour pSurrogateObject, Action pFunction)
	{
		// The coroutine belongs to the surrogate, so the delay lasts only as long as that object
		// does.
		pSurrogateObject.StartCoroutine(DelayCoroutine(pDelay, pFunction));
	}
	
	/// <summary>
	/// Creates a coroutine to perform the actual delay.
	/// </summary>
	/// <returns>
	/// Enumerator that iterates over the coroutine's yields.
	/// </returns>
	/// <param name='pDelay'>
	/// Amount of time (in seconds) to wait before calling the function.
	/// </param>
	/// <param name='pFunction'>
	/// The function to call.
	/// </param>
	private IEnumerator DelayCoroutine(float pDelay, Action pFunction)
	{
		// Note that we rely on the fact that a coroutine invoked by another coroutine is run immediately.
		float timeToCall = Time.realtimeSinceStartup + pDelay;
		// Real time is used, so timeScale does not stretch the delay. A delay of zero or less
		// calls the function before Delay returns.
		while (timeToCall > Time.realtimeSinceStartup) {
			yield return 0;
		}
		
		pFunction();
	}
	
	/// <summary>
	/// Delays a function until the next frame.
	/// </summary>
	/// <param name='pFunction'>
	/// Function.
	/// </param>
	public void DelayToNextFrame(Action pFunction)
	{
		StartCoroutine(DelayToNextFrameCoroutine(pFunction));
	}
	
	/// <summary>
	/// Creates a coroutine to perform the actual frame delay.
	/// </summary>
	/// <returns>
	/// Enumerator that iterates over the coroutine's yields.
	/// </returns>
	/// <param name='pFunction'>
	/// Function.
	/// </param>
	private IEnumerator DelayToNextFrameCoroutine(Action pFunction)
	{
		// WaitForEndOfFrame resumes after this frame renders, not at the start of the next frame.
		yield return new WaitForEndOfFrame();
		
		pFunction();
	}
	/// <summary>
	/// Does an HTTP GET request with a WWW object.
	/// </summary>
	public void HTTPRequest(string pURL, Action<WWW> pOnComplete = null)
	{
		StartCoroutine(HTTPRequestCoroutine(new WWW(pURL), pOnComplete));
	}
	
	/// <summary>
	/// Does an HTTP POST request with a WWW object.
	/// </summary>
	public void HTTPRequest(string pURL, WWWForm pFormData, Action<WWW> pOnComplete = null)
	{
		StartCoroutine(HTTPRequestCoroutine(new WWW(pURL, pFormData), pOnComplete));
	}
		
	/// <summary>
	/// Executes an HTTP request with a WWW object.
	/// </summary>
	/// <returns>
	/// Enumerator that iterates over the coroutine's yields.
	/// </returns>
	private IEnumerator HTTPRequestCoroutine(WWW pWWW, Action<WWW> pOnComplete)
	{
		// There is no error check; the callback gets the WWW even on failure and must inspect its
		// error.
		yield return pWWW;
		
		if (pOnComplete != null) {
			pOnComplete(pWWW);
		}
	}


	#endregion
}
