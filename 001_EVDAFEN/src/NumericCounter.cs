using UnityEngine;
using EVDAFEN;

/// <summary>
/// Base of the in-round counters: shows Value on the text mesh of the same object whenever it
/// changes.
/// </summary>
public abstract class NumericCounter : MonoBehaviour
{
	protected tk2dTextMesh _text;
	/// <summary>
	/// Starts at -1 so the first Update always draws.
	/// </summary>
	protected int _lastShownValue = -1;

	protected abstract int Value { get; }

	protected void Awake()
	{
		_text = GetComponent<tk2dTextMesh>();
	}

	protected void Update()
	{
		int value = Value;
		if (value != _lastShownValue)
		{
			_lastShownValue = value;
			_text.text = TextUtility.FormatInteger(value);
			_text.Commit();
		}
	}
}
