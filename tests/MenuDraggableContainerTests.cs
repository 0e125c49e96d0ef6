/*
 * Drags a DraggableContainer upward with touches and checks that its offset follows the finger and
 * stops at MaximumOffset.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuDraggableContainerTests
{
	public MenuDraggableContainerTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void DraggingUpScrollsWithinTheRangeAndSignalsTheEndOnce()
	{
		var container = new GameObject("List").AddComponent<DraggableContainer>();
		container.ViewCamera = new GameObject("Camera").AddComponent<Camera>();
		container.MaximumOffset = 3;
		int hits = 0;
		container.HitMaximumOffset += () => hits++;

		Input.SetTouch(320, 100);
		Engine.Step(0.02f);
		// World units per screen pixel along y, so a drag of n units is a touch moved n /
		// unitsPerPixel pixels.
		float unitsPerPixel = (container.ViewCamera.ScreenToWorldPoint(new Vector3(0, 1, 0)) - container.ViewCamera.ScreenToWorldPoint(Vector3.zero)).y;
		Input.SetTouch(320, 100 + 2 / unitsPerPixel);
		Engine.Step(0.02f);
		// A 2-unit drag moves the list by 2.
		Assert.Equal(2f, container.transform.localPosition.y, 3);

		Input.SetTouch(320, 100 + 6 / unitsPerPixel);
		Engine.Step(0.02f);
		Input.SetTouch(320, 100 + 7 / unitsPerPixel);
		Engine.Step(0.02f);
		// Drags of 6 and then 7 units are both clamped to 3, and HitMaximumOffset fires only once
		// across the two frames.
		Assert.Equal(3f, container.transform.localPosition.y, 3);
		Assert.Equal(1, hits);

		Input.ReleaseTouch();
		Engine.Step(0.02f);
		container.ResetOffset();
		Assert.Equal(0f, container.transform.localPosition.y, 3);
	}
}
