using System;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// The character's head with a speech bubble. Speak tweens it in and reveals the text a few
/// letters at a time on real time, then raises FinishedSpeaking; Hide tweens it out and stops
/// speaking without raising it.
/// </summary>
[RequireComponent(typeof(TransformBistate))]
public class TutorialTalkingHead : MonoBehaviour
{
	public tk2dTextMesh Text;
	public float WordWrapWidth = 0;
	public float CharactersPerSecond = 60;

	public event Action FinishedSpeaking;

	private TransformBistate _bistate;
	private string _message = string.Empty;
	private float _startTime;
	private bool _isSpeaking;

	private void Awake()
	{
		_bistate = GetComponent<TransformBistate>();
	}

	public void Speak(string pMessage)
	{
		// Wrapped once in full, so the lines do not move while the letters appear.
		Text.text = pMessage;
		if (WordWrapWidth > 0)
		{
			Text.WordWrap(WordWrapWidth);
		}
		_message = Text.text;

		_startTime = Time.realtimeSinceStartup;
		_isSpeaking = true;
		ShowCharacters(0);
		_bistate.TweenIn();
	}

	public void Hide()
	{
		_isSpeaking = false;
		_bistate.TweenOut();
	}

	private void Update()
	{
		if (!_isSpeaking)
		{
			return;
		}

		int count = Mathf.Min(_message.Length, (int)((Time.realtimeSinceStartup - _startTime) * CharactersPerSecond));
		ShowCharacters(count);
		if (count == _message.Length)
		{
			_isSpeaking = false;
			if (FinishedSpeaking != null)
			{
				FinishedSpeaking();
			}
		}
	}

	private void ShowCharacters(int pCount)
	{
		Text.text = _message.Substring(0, pCount);
		Text.Commit();
	}
}
