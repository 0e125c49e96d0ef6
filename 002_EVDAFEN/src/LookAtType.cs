/// <summary>
/// None is value 0, so it is what an unset field of this type holds.
/// </summary>
public enum LookAtType
{
	None,
	NextPathNode,
	TargetTransform
}
