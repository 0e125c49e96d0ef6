/*
 * Each setter stores its number and redraws every segment at once.
 */
using UnityEngine;

/// <summary>
/// A row of LevelGaugeSegments: Active below Value, Inactive up to MaxValue, Disabled beyond.
/// </summary>
public class LevelGauge : MonoBehaviour
{
	public LevelGaugeSegment[] Segments;

	private int _value;
	private int _maxValue;

	public int Value
	{
		get { return _value; }
		set
		{
			_value = value;
			Refresh();
		}
	}

	public int MaxValue
	{
		get { return _maxValue; }
		set
		{
			_maxValue = value;
			Refresh();
		}
	}

	private void Refresh()
	{
		for (int i = 0; i < Segments.Length; i++)
		{
			// Active is tested first, so a Value above MaxValue still shows Active; e.g. Value 3,
			// MaxValue 5 over 8 segments gives 0–2 Active, 3–4 Inactive, 5–7 Disabled.
			if (i < _value)
			{
				Segments[i].CurrentState = LevelGaugeSegment.State.Active;
			}
			else if (i < _maxValue)
			{
				Segments[i].CurrentState = LevelGaugeSegment.State.Inactive;
			}
			else
			{
				Segments[i].CurrentState = LevelGaugeSegment.State.Disabled;
			}
		}
	}
}
