/// <summary>
/// Three members with implicit values 0, 1 and 2, so None is what an unset field of this type
/// holds.
/// </summary>
public enum DuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}
