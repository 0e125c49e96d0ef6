/*
 * A foldout list panel for one shop entry, driving its text meshes, icons, price labels, lock box
 * and action button. Some visuals depend on whether the panel is open. _actionIsHidden and
 * _isLockVisible record the wanted state; OnOpened, Start and the property setters apply it, while
 * Close and a closed IsLockVisible hide the lock box. The sub caption and level gauge exclude each
 * other, as do the coin and real-currency prices. For store products held in Extra,
 * RefreshIAPPanel fills in the price from purchase data or marks an owned permanent unlock as
 * equipped.
 */
using UnityEngine;
using EVDAFEN;

public class ShopItemPanel : FoldoutListPanel
{
	public enum Type
	{
		SubCaption,
		LevelMeter
	}
	
	public float WordWrapWidth = 0;
	public float LockedWordWrapWidth = 0;
	
	public tk2dTextMesh CaptionObject;
	public tk2dTextMesh SubCaptionObject;
    public tk2dTextMesh DescriptionObject;
	public tk2dTextMesh LockDescriptionObject;
	public tk2dTextMesh CoinCostObject;
	public tk2dTextMesh CurrencyCostObject;
	public tk2dTextMesh IconOverlayObject;
	
	public tk2dButton ActionButton;
	
	public LevelGauge LevelGauge;
	
	public tk2dBaseSprite IconObject;
	public tk2dBaseSprite EquippedIcon;
	public tk2dBaseSprite LockTextBox;
	public GameObject PointingHand;
	
	public event System.Action<ShopItemPanel> ActionButtonClicked;

	/// <summary>
	/// These flags are kept apart from the objects' active state because those objects are shown
	/// and hidden as the panel opens and closes.
	/// </summary>
	private bool _isLockVisible = false;
	private bool _actionIsHidden = false;

    /// <summary>
    /// Widths in text mesh units that Caption and ActionButtonText scale their text to fit.
    /// </summary>
    private const float MaximumLabelLength = 5.5f;
    private const float MaximumButtonLength = 2f;
	
	protected void Awake()
	{
		base.Awake();
		IconOverlayText = string.Empty;
	}

	protected void Start()
	{
		base.Start();
		if(ActionButton != null) 
		{
			// Points the button at the first camera found for this panel, so the button's input
			// uses that camera.
			ActionButton.viewCamera = CameraUtility.GetFirstCameraFor(gameObject);
			
			if(_actionIsHidden)
			{
				ActionButton.gameObject.SetActive(false);
			}
		}	
		
		// Forces the setter to run when the gameObject is newly created
		if(IsLockVisible == false)
		{
			// Assigning false runs the setter, which hides both the lock box and the description
			// on a closed panel; when a lock has already been requested, this step is skipped.
			IsLockVisible = false;
		}
		
		IsPointingIndicatorEnabled = false;
	}

    public Vector2 GetOfferWallScreenPosition()
    {
        // Subtracting half the collider width moves the point to the button's left edge, assuming
        // the collider is unscaled. The y value is flipped so the result is measured from the top
        // of the screen.
        float width = (ActionButton.collider as BoxCollider).size.x;
        Vector3 pos = ActionButton.viewCamera.WorldToScreenPoint(ActionButton.transform.position - new Vector3(width / 2.0f, 0, 0));
        pos.y = Screen.height - pos.y;
        return new Vector2(pos.x, pos.y);
    }

    public Vector3 GetActionButtonPosition()
    {
        return ActionButton.transform.position;
    }
	
	public override void OnShow ()
	{
		base.OnShow ();
		IsEquipIconVisible = false;
	}
	
	public string Caption
	{
		get
		{
            return CaptionObject.text;
		}
		set
		{
			// The caption is stored in upper case, so the getter does not return the text exactly
			// as assigned.
			CaptionObject.text = value.ToUpper();
			CaptionObject.ScaleToFit(MaximumLabelLength);
			CaptionObject.Commit();
		}
	}
	
	public string SubCaption
	{
		get
		{
			return SubCaptionObject.text;
		}
		set
		{
			SubCaptionObject.text = value;
			SubCaptionObject.Commit();
			
			// Showing the sub caption hides the level gauge; Level and MaxLevel do the reverse.
			SubCaptionObject.gameObject.SetActive(true);
			LevelGauge.gameObject.SetActive(false);
		}
	}
	
	public string Description
	{
		get
		{
			return DescriptionObject.text;
		}
		set
		{
			DescriptionObject.text = value;
			// A positive width word-wraps the description to that width; otherwise the text is
			// committed as it is.
			if(WordWrapWidth > 0)
			{
				DescriptionObject.WordWrap(WordWrapWidth);
			}
			else
			{
				DescriptionObject.Commit();
			}
		}
	}
	
	public string LockDescription
	{
		get
		{
			return LockDescriptionObject.text;
		}
		set
		{
			LockDescriptionObject.text = value;
			
			if(LockedWordWrapWidth > 0)
			{
				LockDescriptionObject.WordWrap(LockedWordWrapWidth);
			}
			else
			{
				LockDescriptionObject.Commit();	
			}
		}
	}
	
	public string IconId
	{
		get
		{
			// Returns the name of the sprite now shown, looked up in the current collection.
			return IconObject.collection.spriteDefinitions[IconObject.spriteId].name;
		}
		set
		{
			// The name is looked up only in the sprite's current collection; SetIcon changes the
			// collection and the sprite together.
			IconObject.spriteId = IconObject.collection.GetSpriteIdByName(value);
		}
	}
	
	public void SetIcon(tk2dSpriteCollectionData pCollection, string pId)
	{
		IconObject.SwitchCollectionAndSprite(pCollection, pCollection.GetSpriteIdByName(pId));
	}
	
	public string IconOverlayText
	{
		get
		{
			return IconOverlayObject.text;
		}
		set
		{
			// Null or empty text hides the overlay instead of showing an empty label; Awake relies
			// on this to start with the overlay hidden.
			if(string.IsNullOrEmpty(value))
			{
				IconOverlayObject.gameObject.SetActive(false);
			}
			else
			{
				IconOverlayObject.text = value.ToUpper();
				IconOverlayObject.Commit();	
				IconOverlayObject.gameObject.SetActive(true);
			}
		}
	}
	
	public string ActionButtonText
	{
		get
		{
			// The label is the first text mesh under the button, inactive ones included.
			tk2dTextMesh[] texts = ActionButton.GetComponentsInChildren<tk2dTextMesh>(true);
			if(texts.Length > 0)
			{
				return texts[0].text;
			}
			return string.Empty;
		}
		set
		{
			// Setting the text also clears the hidden flag. The button is activated now only if
			// the panel is open; otherwise OnOpened shows it later.
			if(IsOpen)
			{
				ActionButton.gameObject.SetActive(true);
			}
			_actionIsHidden = false;
			tk2dTextMesh[] texts = ActionButton.GetComponentsInChildren<tk2dTextMesh>(true);
			if(texts.Length > 0)
			{	
				texts[0].text = value.ToUpper();
				texts[0].ScaleToFitUniform(MaximumButtonLength);
				texts[0].Commit();
			}
		}
	}
	
	public void HideActionButton()
	{		
		ActionButton.gameObject.SetActive(false);
		_actionIsHidden = true;
	}
	
	public bool IsLockVisible
	{
		get
		{
			return _isLockVisible;
		}
		set
		{
			_isLockVisible = value;
			// While the panel is closed, both objects stay hidden whatever the value; OnOpened
			// applies the stored value.
			if(IsOpen)
			{
				LockTextBox.gameObject.SetActive(_isLockVisible);
				DescriptionObject.gameObject.SetActive(!_isLockVisible);
			}
			else
			{
				LockTextBox.gameObject.SetActive(false);
				DescriptionObject.gameObject.SetActive(false);
				
			}
		}
	}
	
	public bool IsActionButtonEnabled
	{
		set 
		{
			if(value)
			{
				// Only sprite names change here. All three states get the same sprite, so the
				// button looks the same whether pressed or not.
				ActionButton.buttonUpSprite = ActionButton.buttonDownSprite = ActionButton.buttonPressedSprite = "btn_small_green";
			}
			else
			{
				ActionButton.buttonUpSprite = ActionButton.buttonDownSprite = ActionButton.buttonPressedSprite = "btn_small_gray";
			}
			
			ActionButton.RecalculateStateSprites();
		}
	}
	
	public bool IsPointingIndicatorEnabled
	{
		get
		{
			return PointingHand.activeSelf;
		}
		set
		{
			PointingHand.SetActive(value);
		}
	}
	
	public void SetCoinCost(int pCost)
	{
		CoinCostObject.text = TextUtility.FormatInteger(pCost);
		CoinCostObject.Commit();
		CoinCostObject.gameObject.SetActive(true);
		CurrencyCostObject.gameObject.SetActive(false);
	}
	
	public void SetRealCurrencyCost(string pCost, string pCurrencySymbol)
	{
		CurrencyCostObject.text = FormatRealCurrencyCost(pCost, pCurrencySymbol);
		CurrencyCostObject.Commit();
		CurrencyCostObject.gameObject.SetActive(true);
		CoinCostObject.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Symbols in the list go before the amount; any other symbol goes after it in upper case, with
	/// a space when it is longer than one character. Examples: 0.99 with $ gives $0.99, and with kr
	/// gives 0.99 KR. The symbol must not be null, because the default case reads its Length.
	/// </summary>
	public static string FormatRealCurrencyCost(string pCost, string pCurrencySymbol)
	{
		string formattedCost = pCost;
		switch(pCurrencySymbol)
		{
		case "$":
		case "¤":
		case "€":
		case "¥":
			formattedCost = pCurrencySymbol + formattedCost;
			break;
		default:
			if(pCurrencySymbol.Length > 1)
			{
				formattedCost = formattedCost + " " + pCurrencySymbol.ToUpper();
			}
			else
			{
				formattedCost = formattedCost + pCurrencySymbol.ToUpper();
			}
			break;
		}
		return formattedCost;
	}
	
	public void HideCost()
	{
		CoinCostObject.gameObject.SetActive(false);
		CurrencyCostObject.gameObject.SetActive(false);
	}
	
	public int Level
	{
		get
		{
			return LevelGauge.Value;
		}
		set
		{
			LevelGauge.Value = value;
			SubCaptionObject.gameObject.SetActive(false);
			LevelGauge.gameObject.SetActive(true);
		}
	}
	
	public int MaxLevel
	{
		get
		{
			return LevelGauge.MaxValue;
		}
		set
		{
			LevelGauge.MaxValue = value;
			SubCaptionObject.gameObject.SetActive(false);
			LevelGauge.gameObject.SetActive(true);
		}
	}
	
	public bool IsEquipIconVisible
	{
		get
		{
			return EquippedIcon.renderer.enabled;
		}
		set
		{
			EquippedIcon.renderer.enabled = value;
		}
	}
		
	protected void OnActionButtonClicked()
	{
		if(ActionButtonClicked != null)
		{
			ActionButtonClicked(this);
		}
	}
	
	protected override void OnOpened ()
	{
		base.OnOpened();
		if(_actionIsHidden)
		{
			ActionButton.gameObject.SetActive(false);
		}
		else
		{
			ActionButton.gameObject.SetActive(true);
		}
		
		LockTextBox.gameObject.SetActive(_isLockVisible);
		DescriptionObject.gameObject.SetActive(!_isLockVisible);
	}

	public override void Close ()
	{
		base.Close ();
		LockTextBox.gameObject.SetActive(false);
	}
	
	public bool IsIAP
	{
		get
		{
			return ((Extra is IAPDatabase.CoinPack) || (Extra is IAPDatabase.SpecialUnlock));
		}
	}
	
	public void RefreshIAPPanel()
	{
		string storeId = string.Empty;
		
		// OnShow hides the equipped icon, so it reappears below only for unlocks the player owns.
		OnShow();
		
		IAPDatabase.CoinPack coinPack = Extra as IAPDatabase.CoinPack;
		if(coinPack != null)
		{
			storeId = coinPack.ActualExternalStoreId;
		}
		
		IAPDatabase.SpecialUnlock specialUnlock = Extra as IAPDatabase.SpecialUnlock;
		if(specialUnlock != null)
		{
			storeId = specialUnlock.ActualExternalStoreId;
		}
		
		if(string.IsNullOrEmpty(storeId) == false)
		{
			PurchaseProductData productData = PurchaseManager.Instance.GetProductData(storeId);
			
			// && binds tighter than ||, so this condition means either permanent unlock that the
			// active profile already owns. Such an entry shows the equipped icon, with no price
			// and no button.
			if(Extra == IAPDatabase.Instance.PermanentDoubleCoins && PlayerProfileRegistry.Instance.ActiveProfile.OwnsPermanentDoubleCoinUnlock
				|| Extra == IAPDatabase.Instance.PermanentStartFloor && PlayerProfileRegistry.Instance.ActiveProfile.OwnsPermanentHigherStartFloorUnlock)
			{
				HideCost();
				IsEquipIconVisible = true;
				HideActionButton();
			}
			else if(productData != null)
			{
				SetRealCurrencyCost(productData.Price, productData.CurrencySymbol);
			}
			else
			{		
				HideCost();
			}
		}
		else
		{
			HideCost();
		}
	}
}
