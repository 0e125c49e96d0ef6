using System;
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// The shop's list of foldout panels, stacked downwards from the list's origin. One panel is open
/// at a time; the list sets its scroller's range to the part below the aperture.
/// </summary>
public class MyStuffFoldoutList : MonoBehaviour
{
	public ShopItemPanel ItemPanelPrefab;
	public InformationPanel InformationPanelPrefab;
	public DraggableContainer DraggableContainer;
	public float ApertureHeight = 10;
	public float Spacing = 0.1f;

	private readonly List<FoldoutListPanel> _panels = new List<FoldoutListPanel>();

	public IEnumerable<FoldoutListPanel> Panels
	{
		get { return _panels; }
	}

	public void Clear()
	{
		foreach (FoldoutListPanel panel in _panels)
		{
			panel.OpenChanged -= OnPanelOpenChanged;
			Destroy(panel.gameObject);
		}
		_panels.Clear();
		Layout();
	}

	public void AddLocalizedInformationPanel(string pBodyStringId, string pHeaderStringId)
	{
		InformationPanel panel = AddPanel(InformationPanelPrefab);
		panel.SetText(LanguageManager.Instance.GetText(pHeaderStringId), LanguageManager.Instance.GetText(pBodyStringId));
	}

	public ShopItemPanel AddLevelItem(string pIconId, string pCaption, string pDescription)
	{
		ShopItemPanel panel = AddPanel(ItemPanelPrefab);
		// Named by its item's icon, so that each row can be found by name.
		panel.name = pIconId;
		panel.IconId = pIconId;
		panel.Caption = pCaption;
		panel.Description = pDescription;
		return panel;
	}

	/// <summary>
	/// An item with a sub-caption in place of the level gauge.
	/// </summary>
	public ShopItemPanel AddItem(string pIconId, string pCaption, string pSubCaption, string pDescription)
	{
		ShopItemPanel panel = AddLevelItem(pIconId, pCaption, pDescription);
		panel.SubCaption = pSubCaption;
		return panel;
	}

	public ShopItemPanel AddIAPItem(IAPDatabase.SpecialUnlock pUnlock, string pButtonTextId, Action<ShopItemPanel> pOnAction)
	{
		LanguageManager l = LanguageManager.Instance;
		ShopItemPanel panel = AddItem(pUnlock.IconId, l.GetText(pUnlock.NameStringId), l.GetText(pUnlock.SubCaptionStringId), l.GetText(pUnlock.DescriptionStringId));
		panel.Extra = pUnlock;
		panel.ActionButtonText = l.GetText(pButtonTextId);
		panel.ActionButtonClicked += pOnAction;
		return panel;
	}

	private T AddPanel<T>(T pPrefab) where T : FoldoutListPanel
	{
		T panel = (T)Instantiate(pPrefab);
		panel.transform.parent = transform;
		panel.transform.localScale = Vector3.one;
		panel.OpenChanged += OnPanelOpenChanged;
		_panels.Add(panel);
		Layout();
		return panel;
	}

	private void OnPanelOpenChanged(FoldoutListPanel pPanel)
	{
		if (pPanel.IsOpen)
		{
			foreach (FoldoutListPanel panel in _panels)
			{
				if (panel != pPanel && panel.IsOpen)
				{
					panel.Close();
				}
			}
		}
		Layout();
	}

	private void Layout()
	{
		float y = 0;
		foreach (FoldoutListPanel panel in _panels)
		{
			panel.transform.localPosition = new Vector3(0, y, 0);
			y -= panel.Height + Spacing;
		}

		if (DraggableContainer != null)
		{
			DraggableContainer.MaximumOffset = Mathf.Max(0, -y - ApertureHeight);
		}
	}
}

/// <summary>
/// A panel of text only: a header, and a body shown when it is open.
/// </summary>
public class InformationPanel : FoldoutListPanel
{
	public tk2dTextMesh HeaderText;
	public tk2dTextMesh BodyText;
	public float WordWrapWidth = 0;

	public void SetText(string pHeader, string pBody)
	{
		HeaderText.text = pHeader.ToUpper();
		HeaderText.Commit();
		BodyText.text = pBody;
		if (WordWrapWidth > 0)
		{
			BodyText.WordWrap(WordWrapWidth);
		}
		else
		{
			BodyText.Commit();
		}
	}
}
