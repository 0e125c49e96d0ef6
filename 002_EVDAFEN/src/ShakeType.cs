using System;

/// <summary>
/// Shake type
/// </summary>
[Flags]
public enum ShakeType
{
	/// <summary>
	/// Powers of two so types combine: Position | Eulers is 5.
	/// </summary>
	Position = 1,
	Scale = 2,
	Eulers = 4
}
