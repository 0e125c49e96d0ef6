/*
 * Assigns a chosen render queue to this object's material: Start maps the inspector enum to a
 * number from SpecialRenderQueues, and every LateUpdate writes it to the shared or per-renderer
 * material.
 */
using UnityEngine;

public class RenderQueueOverrider : MonoBehaviour
{
public enum SpecialRenderQueue
{
	PlayerBody,
	PlayerBodyStatic,
	PlayerHat,
	PlayerOverlay,
	InFrontOfPlayer,
	BehindPlayer,
	BehindFloors
}

public SpecialRenderQueue TargetQueue;
public bool UseSharedMaterial;
protected int _targetNumber;


protected void Start()
{
	switch(TargetQueue)
	{
		case SpecialRenderQueue.PlayerBody:
			_targetNumber = SpecialRenderQueues.PlayerBody;
		break;
		case SpecialRenderQueue.PlayerBodyStatic:
			_targetNumber = SpecialRenderQueues.PlayerBodyStatic;
		break;
		case SpecialRenderQueue.PlayerHat:
			_targetNumber = SpecialRenderQueues.PlayerHat;
		break;
		case SpecialRenderQueue.PlayerOverlay:
			_targetNumber = SpecialRenderQueues.PlayerOverlay;
		break;
		case SpecialRenderQueue.InFrontOfPlayer:
			_targetNumber = SpecialRenderQueues.InFrontOfPlayer;
		break;
		case SpecialRenderQueue.BehindPlayer:
			_targetNumber = SpecialRenderQueues.BehindPlayer;
		break;
		case SpecialRenderQueue.BehindFloors:
			_targetNumber = SpecialRenderQueues.BehindFloors;
		break;
	}
}

/// <summary>
/// Rewriting every frame reasserts the queue after anything else changes it.
/// </summary>
protected void LateUpdate()
{
	if (_targetNumber > 0 && renderer != null)
	{
		if (UseSharedMaterial && renderer.sharedMaterial != null)
		{
			// Changes the queue for every renderer sharing this material.
			renderer.sharedMaterial.renderQueue = _targetNumber;
		}
		else if (!UseSharedMaterial && renderer.material != null)
		{
			// Accessing renderer.material gives this renderer its own material copy, so other
			// renderers are unaffected.
			renderer.material.renderQueue = _targetNumber;
		}
	}
}
}
