/*
 * Fades a renderer's alpha with a tweener advanced in Update, and can spin the object about its
 * forward axis at RotationSpeed degrees per second. A fade time of zero or less sets the alpha at
 * once and stops any running fade.
 */
using UnityEngine;
using EVDAFEN;

public class SimpleSun : MonoBehaviour
{
	public float RotationSpeed;
	
	private float _alpha = 1;
	private ScalarTweener _alphaTweener = new ScalarTweener(ScalarTweener.TimescaleMode.Normal);
	
	private void Update()
	{
		if (_alphaTweener.IsRunning)
		{
			_alphaTweener.Update();
			OnUpdateSunAlpha(_alphaTweener.Value);
		}
		
		if (RotationSpeed != 0)
		{
			transform.Rotate(transform.forward, -RotationSpeed * Time.deltaTime);
		}
	}
	
	private void OnUpdateSunAlpha(float pValue)
	{
		// The renderer is turned off below 0.05 alpha instead of drawing a nearly clear sun.
		renderer.enabled = pValue > 0.05f;
		renderer.material.color = new Color(1, 1, 1, pValue);
		// Kept so the next fade starts from the current alpha, not from a jump.
		_alpha = pValue;
	}
	
	public void FadeOut(float pTime)
	{
		if (pTime > 0)
		{
			_alphaTweener.Start(_alpha, 0, pTime, EaseType.Linear);
		}
		else
		{
			_alphaTweener.Stop();
			OnUpdateSunAlpha(0);
		}
	}
	
	public void FadeIn(float pTime, float pDelay = 0)
	{
		if (pTime > 0)
		{
			_alphaTweener.Start(_alpha, 1, pDelay, pTime, EaseType.Linear);
		}
		else
		{
			_alphaTweener.Stop();
			OnUpdateSunAlpha(1);
		}
	}
}
