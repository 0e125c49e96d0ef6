using UnityEngine;

/// <summary>
/// The active stunts ("ActiveStunts"), one list item each; an item's buy-out button enters
/// "BuyoutStunt" with its stunt, unless the stunt is already completed.
/// </summary>
public class ActiveStuntsMenuState : MenuState
{
	public StuntManager StuntManager;
	public StuntListItem[] Items;

	private void Awake()
	{
		foreach (StuntListItem item in Items)
		{
			item.BuyoutPressed += OnBuyoutPressed;
		}
	}

	protected override void EnterState(object pExtraParameter)
	{
		int i = 0;
		foreach (Stunt stunt in StuntManager.ActiveStunts)
		{
			if (i == Items.Length)
			{
				break;
			}
			Items[i].gameObject.SetActive(true);
			Items[i].Stunt = stunt;
			i++;
		}
		for (; i < Items.Length; i++)
		{
			Items[i].gameObject.SetActive(false);
		}

		Invoke("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		StuntManager.ClearNewStatus();
		Invoke("OnLeftState", TweenOutBistates());
	}

	private void OnBuyoutPressed(StuntListItem pItem)
	{
		if (!pItem.Stunt.IsCompleted)
		{
			MenuStateCollection.SwitchToState("BuyoutStunt", pItem.Stunt);
		}
	}

	private void OnBackButton()
	{
		MenuStateCollection.SwitchToState("Start");
	}

	protected override void OnBack()
	{
		OnBackButton();
	}
}
