using UnityEngine;

/// <summary>
/// Keeps this material on the renderer, which the sprite puts its collection's material back on
/// whenever it rebuilds.
/// </summary>
public class MaterialOverride : MonoBehaviour
{
	public Material Material;

	protected void LateUpdate()
	{
		if (Material != null && renderer != null && renderer.sharedMaterial != Material)
			renderer.sharedMaterial = Material;
	}
}
