/*
 * Base floor description holding a width in segments and an optional horizontal position, which
 * PostCreate applies while keeping the floor's original height.
 */
using UnityEngine;

namespace EVDAFEN
{
public class NormalFloorDescription : IFloorDescription
{
	protected int _width;
	protected float _positionOverride;

	public NormalFloorDescription(int pWidth)
	{
		_width = pWidth;
		// Negative infinity means no position was given, so PostCreate leaves the floor where it
		// is.
		_positionOverride = float.NegativeInfinity;
	}

	public NormalFloorDescription(int pWidth, float pHorizontalPosition)
		: this(pWidth)
	{
		_positionOverride = pHorizontalPosition;
	}

	public virtual int WidthInSegments { get { return _width; } }
	public virtual bool AllowWidthExtension { get { return true; } }
	public virtual string Skin { get { return string.Empty; } }

	public virtual void PostCreate(global::Floor pFloor)
	{
		if(!float.IsNegativeInfinity(_positionOverride))
		{
			pFloor.MoveTo(new Vector2(_positionOverride, pFloor.OriginalHeight));
		}
	}
}
}
