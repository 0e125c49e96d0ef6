using System;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// One stunt in a list: icon, name, and marks for new and completed. Its buy-out button sends
/// OnBuyoutButton, which raises BuyoutPressed.
/// </summary>
public class StuntListItem : MonoBehaviour
{
	public tk2dSprite Icon;
	public tk2dTextMesh NameText;
	public float NameWordWrapWidth = 0;
	public GameObject NewMark;
	public GameObject CompletedMark;

	public event Action<StuntListItem> BuyoutPressed;

	private Stunt _stunt;

	public Stunt Stunt
	{
		get { return _stunt; }
		set
		{
			_stunt = value;
			Icon.spriteId = Icon.GetSpriteIdByName(_stunt.GetRealIconId());
			NameText.text = _stunt.GetFormattedName();
			if (NameWordWrapWidth > 0)
			{
				NameText.WordWrap(NameWordWrapWidth);
			}
			else
			{
				NameText.Commit();
			}
			NewMark.SetActive(_stunt.IsNew);
			CompletedMark.SetActive(_stunt.IsCompleted);
		}
	}

	private void OnBuyoutButton()
	{
		if (BuyoutPressed != null)
		{
			BuyoutPressed(this);
		}
	}
}
