//////////////////////////////////////////////////////////////////////////////////////////////////////////////
#region enums

/// <summary>
/// loop types for tweens
/// </summary>
public enum LoopType
{
	/// <summary>
	/// RestartFromBeginning is 0, the value of an unset field.
	/// </summary>
	RestartFromBeginning,
	PingPong
}

#endregion
