using System;
using UnityEngine;

/// <summary>
/// A row of a foldout list: the header is always shown, FoldoutContent only while the panel is
/// open. A press on the header (message OnHeaderClicked) opens or closes it.
/// </summary>
public class FoldoutListPanel : MonoBehaviour
{
	public GameObject FoldoutContent;
	public float ClosedHeight = 1.6f;
	public float OpenHeight = 3.2f;

	/// <summary>
	/// Raised after the panel opened or closed, so the list can lay its panels out again.
	/// </summary>
	public event Action<FoldoutListPanel> OpenChanged;

	public object Extra { get; set; }

	public bool IsOpen { get; private set; }

	public float Height
	{
		get { return IsOpen ? OpenHeight : ClosedHeight; }
	}

	protected void Awake()
	{
	}

	protected void Start()
	{
		FoldoutContent.SetActive(IsOpen);
	}

	public virtual void OnShow()
	{
	}

	public virtual void OnHide()
	{
		if (IsOpen)
		{
			Close();
		}
	}

	public void Open()
	{
		IsOpen = true;
		FoldoutContent.SetActive(true);
		OnOpened();
		if (OpenChanged != null)
		{
			OpenChanged(this);
		}
	}

	protected virtual void OnOpened()
	{
	}

	public virtual void Close()
	{
		IsOpen = false;
		FoldoutContent.SetActive(false);
		if (OpenChanged != null)
		{
			OpenChanged(this);
		}
	}

	protected void OnHeaderClicked()
	{
		if (IsOpen)
		{
			Close();
		}
		else
		{
			Open();
		}
	}
}
