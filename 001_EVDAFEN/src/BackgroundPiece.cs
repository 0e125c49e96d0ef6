/*
 * Stores a background piece's kind and a Transform reference to its prefab.
 */
using UnityEngine;

public class BackgroundPiece : MonoBehaviour
{
	public enum BackgroundType
	{
		Normal, TransitionUpwards, TransitionDownwards, TwoPiece
	}
	
	public BackgroundType Type;
	public Transform OriginalPrefab;
}
