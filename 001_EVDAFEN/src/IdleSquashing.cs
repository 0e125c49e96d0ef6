using UnityEngine;

/// <summary>
/// Lets a resting pickup breathe: its scale squashes and stretches around one.
/// </summary>
public class IdleSquashing : MonoBehaviour
{
	public float Amount = 0.08f;
	public float Period = 1.0f;

	protected void Update()
	{
		float squash = Mathf.Sin( Time.time * 2.0f * Mathf.PI / Period ) * Amount;
		transform.localScale = new Vector3( 1.0f + squash, 1.0f - squash, 1.0f );
	}
}
