using System;
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;


public class BoosterSelectMenuState : MenuState
{
	public GameObject BoosterButtonContainer;
	public tk2dTextMesh TotalCostText;
	public InventoryCoinCounter CoinCounter;
	public TransformBistate HaroldBubble;
	public tk2dTextMesh HaroldBubbleText;
	public tk2dTextMesh BoosterInfoText;
	public tk2dSprite BoosterInfoIcon;
	public tk2dTextMesh EmptyInfoText;
	public TransformBistate TotalCostBox;
	public Transform BannerPlaceholder;
	public BoosterSelectButton BoosterButtonPrefab;	
	public GameContext GameContext;
	public AudioClip DenySound;
	public AudioClip PlaySound;
	public Vector2 BoosterButtonSpacing;
	protected string _previousState;
	
	private List<BoosterSelectButton> _createdButtons = new List<BoosterSelectButton>();
	protected List<string> _previouslySelectedBoosters = new List<string>();
	
	#region Unity
	private void Awake()
	{
		SetupBoosterButtons();
		LayoutBoosterButtons();
	}
	
	private void Start()
	{
		base.Start();
		AdManager.Instance.PrepareAd("BoosterMenu", AdManager.AdType.Banner);
	}
	#endregion
	
	#region MenuState
	protected override void EnterState(object pExtraParameter)
	{
		// make sure _previousState contains the state the player came from, not "MyStuff",
		// or else we might get stuck in a back-navigation loop.
		if (MenuStateCollection.PreviousStateName != "MyStuff")
		{
			_previousState = MenuStateCollection.PreviousStateName;
		}
		
		BoosterInfoText.gameObject.SetActive(false);
		BoosterInfoIcon.gameObject.SetActive(false);
		EmptyInfoText.gameObject.SetActive(true);
		
		Invoke("OnEnteredState", TweenInBistates());
		PlayerProfileRegistry.Instance.ActiveProfile.CoinBalanceChanged += UpdateTotalCost;
		
		LayoutBoosterButtons();
		TotalCostBox.SnapOut();		
		UpdateTotalCost();
		
		CoinCounter.UpdateInstantly();
		
		#if !(UNITY_FLASH)		
		if (LiveSettingsManager.Instance.ShowBannersInBoosterScreen) 
		{
			AdManager.Instance.ShowAd("BoosterMenu", AdManager.AdType.Banner,  -10001);
		}
		#endif
	}
	
	public override void LeaveState()
	{
		PlayerProfileRegistry.Instance.ActiveProfile.CoinBalanceChanged -= UpdateTotalCost;
		HaroldBubble.TweenOut();

		#if !(UNITY_FLASH)
		AdManager.Instance.RemoveAd("BoosterMenu");
		AdManager.Instance.PrepareAd("BoosterMenu", AdManager.AdType.Banner);
		#endif
		
		CoinCounter.CoinCountOffset = 0;
		Invoke("OnLeftState", TweenOutBistates());
		TotalCostBox.TweenOut();				
	}
	#endregion
	
	#region Private methods
	
	private void ShakeHaroldBubble()
	{
		HaroldBubble.SnapIn();
		
		Go.killAllTweensWithTarget(HaroldBubble.transform);
		TweenCompat.PunchPosition(HaroldBubble.transform, new Vector3(0.4f, 0, 0), 0.3f);
	}
	
	private void OnShopButton()
	{
		_previouslySelectedBoosters.Clear();
		foreach(BoosterSelectButton button in _createdButtons)
		{
			if (button.IsSelected)
			{
				_previouslySelectedBoosters.Add(button.BoosterMetadata.Id);
			}
		}
		IcyTowerMetrics.LogEvent("GetMoreCoins", IcyTowerMetrics.StandardParams.CurrentCoins | IcyTowerMetrics.StandardParams.Location);
		MenuStateCollection.SwitchToState("MyStuff", new MyStuffMenuState.Parameters { StartingTab = MyStuffMenuState.CoinTabPageIndex });
	}
	
	private void OnStartGameButton()
	{
		if (MenuStateCollection.IsSwitchingStates) 
		{
			return;
		}
		
		PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
		
		int cost = GetTotalCost();
		
		if (profile.CoinBalance < cost)
		{	
			if (!IAPManager.Instance.ShowBuyCoinsHint(cost))
			{
				Audio.Play(DenySound);
				ShakeHaroldBubble();
			}
			return;
		}

		Audio.Play(PlaySound);
		
		// Use up boosters in inventory
		foreach(BoosterSelectButton button in _createdButtons)
		{
			if  (button.IsSelected && profile.BoosterInventory.GetCount(button.BoosterMetadata.Id) > 0)
			{
				profile.BoosterInventory.RemoveBoosters(button.BoosterMetadata.Id, 1);
			}
		}
		
		profile.TakeCoins(cost);
		// Update the counter immediately so it's pretty
		CoinCounter.CoinCountOffset = 0;
		CoinCounter.UpdateInstantly();
		
		MenuStateCollection.SwitchToState("Game", null);
		
	}
	
	private void OnInventoryButton()
	{
		if (MenuStateCollection.IsSwitchingStates) 
		{
			return;
		}
		
		MenuStateCollection.SwitchToState("MyStuff", new MyStuffMenuState.Parameters { StartingTab = MyStuffMenuState.BoosterTabPageIndex });
	}
	
	protected void OnBackButton()
	{
		if (MenuStateCollection.IsSwitchingStates) 
		{
			return;
		}
		
		MenuStateCollection.SwitchToState(_previousState);
	}
	
	private void SetupBoosterButtons() 
	{		
		foreach(BoosterMetadata booster in ScriptableDatabase<BoosterDatabase>.Instance.Boosters)
		{
			BoosterSelectButton button = Instantiate(BoosterButtonPrefab) as BoosterSelectButton;
			_createdButtons.Add(button);
			button.name = booster.Id;
			
			tk2dButton pressable = button.GetComponent<tk2dButton>();
			
			button.BoosterMetadata = booster;
			button.StateChanged += new Action<bool, BoosterMetadata>(OnBoosterEnabledOrDisabled);
			button.CombinationEnabled += new Action<BoosterMetadata>(OnBoosterCombinationEnabled);
			
			pressable.transform.parent = BoosterButtonContainer.transform;
			pressable.viewCamera = CameraUtility.GetFirstCameraFor(gameObject);
			
			button.IsSelected = false;
		}
	}
	
	private void LayoutBoosterButtons()
	{
		PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
		if (_createdButtons.Count == 0)
		{
			SetupBoosterButtons();
		}
		
		// filter in only those who should be shown
		var visibleButtons = new List<BoosterSelectButton>();
		for(int i = 0; i < _createdButtons.Count; i++)
		{
			// set game parameters (if system fun changes the current ruleset between game and pregame menu)
			_createdButtons[i].GameParameters = GameContext.NextGameParameters;
			
			bool hasConsumable = profile.BoosterInventory.GetCount(_createdButtons[i].BoosterMetadata.Id) > 0;
			{
				if (_createdButtons[i].BoosterMetadata.AvailableInPregameMenu) {
					if (_createdButtons[i].BoosterMetadata.AvailableInShop || hasConsumable)
					{
					    visibleButtons.Add(_createdButtons[i]);
						continue;
					}
				}
			
			}
			
			if (_createdButtons[i].IsSelected) {
				_createdButtons[i].IsSelected = false;
			}
			
			_createdButtons[i].transform.localPosition = new Vector3(1000, 0, 0);

		}
		
		// NOTE: Assumes visibleButtons.Count < (columns * rows)
		int columns = 2;
		for(int i = 0; i < visibleButtons.Count; i++)
		{
			int rowIndex = i / columns;
			int numOnThisRow = Mathf.Min(visibleButtons.Count - rowIndex * columns, columns);
			int columnIndex = i % columns;
			
			visibleButtons[i].transform.localPosition = new Vector3(
				BoosterButtonSpacing.x * (-(numOnThisRow - 1) * 0.5f + columnIndex), 
				-rowIndex * BoosterButtonSpacing.y + 2, 
				0
			);
			
			visibleButtons[i].transform.localScale = Vector3.one;
		}
		
		// This is where we retain previously selected buttons between switches, and also handle
		// the locking done for boosters that we got because of guide availabilities
		foreach (BoosterSelectButton button in visibleButtons)
		{
			if (profile.BoosterInventory.GetForcedUseCount(button.BoosterMetadata.Id) > 0)
			{
				button.IsSelected = true;
				button.IsLocked = true;
			}
			else
			{
				button.IsSelected = _previouslySelectedBoosters.Contains(button.BoosterMetadata.Id);
				button.IsLocked = false;
			}
		}
		
		_previouslySelectedBoosters.Clear();
	}
	
	private int GetTotalCost()
	{
		int cost = 0;
		foreach(BoosterSelectButton button in _createdButtons)
		{
			if (button.IsSelected && PlayerProfileRegistry.Instance.ActiveProfile.BoosterInventory.GetCount(button.BoosterMetadata.Id) == 0)
			{
				cost += button.BoosterMetadata.GetCoinCost();
			}
		}
		return cost;
	}
	
	private void UpdateTotalCost()
	{
		int totalCost = GetTotalCost();
		
		if (totalCost > 0)
		{
			TotalCostText.text = TextUtility.FormatInteger(totalCost);
			TotalCostText.Commit();
			TotalCostBox.TweenIn();
		}
		else
		{
			TotalCostBox.TweenOut();
		}
		
		CoinCounter.CoinCountOffset = -totalCost;
		
		if (PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance < totalCost)
		{
			HaroldBubble.TweenIn();
		}
		else
		{
			HaroldBubble.TweenOut();
		}
	}
	
	public void OnBoosterEnabledOrDisabled(bool pEnabled, BoosterMetadata pMetaData)
	{
		if (pEnabled)
		{
			string readableName = LanguageManager.Instance.GetText(pMetaData.ReadableNameStringId);			
			string description = LanguageManager.Instance.GetText(pMetaData.DescriptionStringId);
			BoosterInfoText.text = readableName + ": " + description;
			tk2dExtensions.WordWrap(BoosterInfoText, 7.0f);
			BoosterInfoText.Commit();
			
			BoosterInfoIcon.spriteId = BoosterInfoIcon.GetSpriteIdByName(pMetaData.InventoryIconName);
			
			BoosterInfoText.gameObject.SetActive(true);
			BoosterInfoIcon.gameObject.SetActive(true);
			EmptyInfoText.gameObject.SetActive(false);
		}
		else
		{		
			BoosterInfoText.gameObject.SetActive(false);
			BoosterInfoIcon.gameObject.SetActive(false);
			EmptyInfoText.gameObject.SetActive(true);
		}
		
		UpdateTotalCost();
	}
	
	private void OnBoosterCombinationEnabled(BoosterMetadata pMetaData)
	{
		foreach(BoosterSelectButton button in _createdButtons)
		{
			if (button.BoosterMetadata.Id == pMetaData.Id)
			{
				// already selected by the button itself
			}
			else if (button.BoosterMetadata.Combination == pMetaData.Combination)
			{
				button.IsSelected = false;
			}
		}
	}
	
	protected override void OnBack ()
	{
		OnBackButton();
	}
	#endregion
}
