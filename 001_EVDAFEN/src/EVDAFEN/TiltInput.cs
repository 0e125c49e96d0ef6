/*
 * Reads steering from sideways device tilt, amplified by StandupFudgeFactor while acceleration y
 * is negative, adds the keyboard axis and clamps to -1..1.
 */
using UnityEngine;

namespace EVDAFEN
{ 
	public class TiltInput
	{
		public float StandupFudgeFactor = 0.3f;		
		public virtual float HorizontalAxis
		{
			get
			{
				float rawAxis = Input.acceleration.x;
				if(StandupFudgeFactor < 1.0f)
				{
					if(Input.acceleration.y < 0.0f)
					{
						rawAxis = rawAxis / (1.0f - StandupFudgeFactor * -Input.acceleration.y);
					}
				}
				return Mathf.Clamp(rawAxis + Input.GetAxis("Horizontal"), -1.0f, 1.0f);
			}
		}
	}
}
