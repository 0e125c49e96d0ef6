using UnityEngine;

/// <summary>
/// interface that all custom properties should use
/// </summary>
public interface IGenericProperty
{
	/// <summary>
	/// Read-only through the interface; implementers only need to supply a getter.
	/// </summary>
	string propertyName { get; }
}
