/*
 * Toggles a booster on or off when clicked and keeps its labels, tags and shine in step.
 * BoosterMetadata must be assigned after Awake has cached the tk2dButton, because its setter uses
 * that button. It must also be assigned before Start, because UpdateElements reads it. Each
 * IsSelected assignment refreshes the visuals, adjusts the press sound and enables or disables the
 * booster in GameParameters when one is set. It then raises StateChanged. Selecting a booster that
 * is not Combinable also raises CombinationEnabled.
 */
using System;
using EVDAFEN;
using UnityEngine;

[RequireComponent(typeof (tk2dSlicedSprite))]
[RequireComponent(typeof (tk2dButton))]
public class BoosterSelectButton : MonoBehaviour
{
    #region Public data

    public GameParameters GameParameters;

    public AudioClip OverrideActivationSound;

    public tk2dSprite Icon;
    public tk2dSlicedSprite BackgroundOn;
    public tk2dSlicedSprite Checkbox;
    public tk2dSlicedSprite DeselectedTag;
    public tk2dSlicedSprite SelectedTag;
    public tk2dTextMesh FreeText;
    public tk2dTextMesh PriceText;
    public tk2dTextMesh StockText;

    public NewSun Shine;

    public event Action<bool, BoosterMetadata> StateChanged;
    public event Action<BoosterMetadata> CombinationEnabled;

    #endregion

    #region Private data

    private BoosterMetadata _boosterMetadata;
    private bool _isFreeBooster;

    #endregion

    #region Public properties

    public bool IsLocked { get; set; }

    public bool IsFreeBooster
    {
        get { return _isFreeBooster; }
        set
        {
            _isFreeBooster = value;
            UpdateElements();
        }
    }

    public BoosterMetadata BoosterMetadata
    {
        get { return _boosterMetadata; }
        set
        {
            _boosterMetadata = value;
            Icon.spriteId = Icon.GetSpriteIdByName(_boosterMetadata.InventoryIconName);
            _tkButton.buttonPressedSound = _boosterMetadata.ButtonClickSound;
            UpdateElements();
        }
    }

    #endregion

    #region Private types and data

    protected tk2dButton _tkButton;
    protected tk2dSlicedSprite _tkSlicedSprite;
    protected Transform _myTransform;
    protected bool _selectedState;

    #endregion

    /// <summary>
    /// Shows one of the three labels, checked in order: free when the booster is flagged free or
    /// forced uses remain, otherwise the stock count, otherwise the coin cost. For example, a
    /// booster that is not free, has no forced uses and has 3 in stock shows "3".
    /// </summary>
    public void UpdateElements()
    {
        PriceText.gameObject.SetActive(false);
        StockText.gameObject.SetActive(false);
        FreeText.gameObject.SetActive(false);

        var forcedUseCount = PlayerProfileRegistry.Instance.ActiveProfile.BoosterInventory.GetForcedUseCount(_boosterMetadata.Id);
        var count = PlayerProfileRegistry.Instance.ActiveProfile.BoosterInventory.GetCount(_boosterMetadata.Id);
        if (_isFreeBooster || forcedUseCount > 0)
        {
            FreeText.gameObject.SetActive(true);
            FreeText.text = LanguageManager.Instance.GetText("bs_free");
            FreeText.Commit();
        }
        else if (count > 0)
        {
            StockText.gameObject.SetActive(true);
            StockText.text = count.ToString();
            StockText.Commit();
        }
        else
        {
            PriceText.gameObject.SetActive(true);
            PriceText.text = TextUtility.FormatInteger(_boosterMetadata.GetCoinCost());
            PriceText.Commit();
        }

        // The background, checkbox and tags follow IsSelected, and the shine fades in or out to
        // match on every refresh.
        BackgroundOn.gameObject.SetActive(IsSelected);
        Checkbox.gameObject.SetActive(IsSelected);
        SelectedTag.gameObject.SetActive(IsSelected);
        DeselectedTag.gameObject.SetActive(!IsSelected);
        if (IsSelected)
            Shine.FadeIn(0.1f);
        else
            Shine.FadeOut(0.1f);
    }

    public bool IsSelected
    {
        get { return _selectedState; }
        set
        {
            _selectedState = value;
            UpdateElements();
            if (_selectedState)
            {
                // While selected, the press sound is cleared unless an override sound is assigned,
                // in which case the current sound is left as it is. Deselecting restores the
                // booster's own click sound.
                if (OverrideActivationSound == null)
                    _tkButton.buttonPressedSound = null;

                if (GameParameters != null) 
                    GameParameters.EnableBooster(BoosterMetadata.Id, IsFreeBooster);

                if (BoosterMetadata.Combination != BoosterCombination.Combinable && CombinationEnabled != null) 
                    CombinationEnabled(BoosterMetadata);
            }
            else
            {
                _tkButton.buttonPressedSound = _boosterMetadata.ButtonClickSound;

                if (GameParameters != null) 
                    GameParameters.DisableBooster(BoosterMetadata.Id);
            }

            // Raised on every assignment, even when the value did not change.
            if (StateChanged != null)
                StateChanged(IsSelected, BoosterMetadata);
        }
    }

    #region Unity entry points

    protected void Awake()
    {
        _myTransform = transform;
        _tkButton = GetComponent<tk2dButton>();
        _tkSlicedSprite = GetComponent<tk2dSlicedSprite>();
    }

    protected void Start()
    {
        UpdateElements();
    }

    protected void Update()
    {
    }

    #endregion

    /// <summary>
    /// A locked button keeps its state but still reassigns it. This refreshes the visuals, repeats
    /// the GameParameters call and raises StateChanged again.
    /// </summary>
    protected void OnClick()
    {
        if (!IsLocked)
            IsSelected = !IsSelected;
        else
            IsSelected = IsSelected;
    }
}
