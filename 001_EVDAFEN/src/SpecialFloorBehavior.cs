/*
 * Plays a named clip on each segment of the Floor on the same object that has it, skipping blank
 * spacing segments.
 */
using UnityEngine;

public class SpecialFloorBehavior : MonoBehaviour
{
	protected void Awake()
	{
		_myFloor = GetComponent<Floor>();
	}

	protected void PlayAnimation(string pKey)
	{
		foreach (Floor.SegmentMetadatum md in _myFloor.SegmentMetadata) {
			if (md.Segment != null && md.Segment.animation != null && md.Segment.animation[ pKey ] != null) {
				md.Segment.animation.Play( pKey );
			}
		}
	}

	protected Floor _myFloor;
}
