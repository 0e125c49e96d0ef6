/// <summary>
/// tells which update loop a tween should be updated in
/// </summary>
public enum UpdateType
{
	/// <summary>
	/// Update is 0 and therefore the enum's default value.
	/// </summary>
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
