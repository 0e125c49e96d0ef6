using System;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Scrolls its children by dragging along one axis. The offset stays within 0..MaximumOffset; a
/// larger offset moves the content up (Vertical) or left (Horizontal), towards the later items.
/// </summary>
public class DraggableContainer : MonoBehaviour
{
	public enum DragAxis
	{
		Horizontal,
		Vertical
	}

	public DragAxis Axis = DragAxis.Vertical;
	public Camera ViewCamera;

	/// <summary>
	/// Raised each time the offset comes to MaximumOffset, e.g. the end of the credits.
	/// </summary>
	public event Action HitMaximumOffset;

	public float MaximumOffset { get; set; }

	private Vector3 _basePosition;
	private float _offset;
	private bool _isDragging;
	private Vector3 _lastPointerPosition;

	private void Awake()
	{
		_basePosition = transform.localPosition;
	}

	public void MoveTo(float pOffset)
	{
		bool wasAtMaximum = _offset >= MaximumOffset;
		_offset = Mathf.Clamp(pOffset, 0, Mathf.Max(0, MaximumOffset));
		if (Axis == DragAxis.Vertical)
		{
			transform.localPosition = _basePosition + new Vector3(0, _offset, 0);
		}
		else
		{
			transform.localPosition = _basePosition - new Vector3(_offset, 0, 0);
		}

		if (!wasAtMaximum && _offset >= MaximumOffset && HitMaximumOffset != null)
		{
			HitMaximumOffset();
		}
	}

	public void ResetOffset()
	{
		MoveTo(0);
	}

	private void OnDisable()
	{
		_isDragging = false;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_isDragging = true;
			_lastPointerPosition = GetPointerPosition();
		}
		else if (_isDragging && Input.GetMouseButton(0))
		{
			Vector3 position = GetPointerPosition();
			Vector3 delta = position - _lastPointerPosition;
			_lastPointerPosition = position;
			MoveTo(_offset + (Axis == DragAxis.Vertical ? delta.y : -delta.x));
		}
		else
		{
			_isDragging = false;
		}
	}

	private Vector3 GetPointerPosition()
	{
		if (ViewCamera == null)
		{
			ViewCamera = CameraUtility.GetFirstCameraFor(gameObject);
		}
		return ViewCamera.ScreenToWorldPoint(Input.mousePosition);
	}
}
