/// <summary>
/// Level of logging.
/// </summary>
public enum GoLogLevel
{
	/// <summary>
	/// None is 0 and the default; the levels follow in declared order.
	/// </summary>
	None,
	Info,
	Warn,
	Error
}
