/*
 * Drives the shop menu screen and the tab strip inside it. Entering with Parameters switches to
 * the starting tab and resets draggable children. It also shows the tab contents after a short
 * delay and starts a timed metrics event, which LeaveState ends. Going back may first show a
 * featured offer, then routes through the stunt cash-in screen when stunts are completed. TabStrip
 * subscribes to each TabButton's Pressed event and sets the active index, which swaps each button
 * between its small and large look and raises ActiveTabIndexChanged.
 */
using System;
using EVDAFEN;
using UnityEngine;

public class MyStuffMenuState : MenuState
{
    public TabbedContainer TabbedContainer;
    public StuntManager StuntManager;

    /// <summary>
    /// Null when the state was entered without a Parameters object; ShowStuff and the powerups page
    /// check for that.
    /// </summary>
    public MyStuffMenuState.Parameters ActiveParameters { get; private set; }

    /// <summary>
    /// These page indices must match the TabbedContainer's page order. CoinTabPageIndex is also
    /// used as a tab index on the strip.
    /// </summary>
    public const int PowerupTabPageIndex = 0;
    public const int BoosterTabPageIndex = 1;
    public const int ClothesTabPageIndex = 2;
    public const int CoinTabPageIndex = 3;

    /// <summary>
    /// Counts featured-offer checks across back presses. Odd values show an offer, so the 1st, 3rd
    /// and 5th eligible presses can be interrupted.
    /// </summary>
    private int _featuredOfferCounter = 0;

    protected override void EnterState(object pExtraParameter)
    {
        // Any argument that is not a Parameters object becomes null here, which skips the tab
        // switch and the drag reset.
        ActiveParameters = pExtraParameter as MyStuffMenuState.Parameters;

        if (ActiveParameters != null)
        {
            TabbedContainer.SwitchToPage(ActiveParameters.StartingTab);

            foreach (DraggableContainer dragContainer in this.gameObject.GetComponentsInChildren<DraggableContainer>())
            {
                dragContainer.ResetOffset();
            }
        }

        // ShowStuff is called by name after 0.1 seconds, so renaming it breaks this call without a
        // compile error.
        Invoke("ShowStuff", 0.1f);

        IcyTowerMetrics.BeginTimedEvent("Shop_Visited", IcyTowerMetrics.StandardParams.Default);

        Invoke("OnEnteredState", TweenInBistates());

        TabbedContainer.TabStrip.SetTabVisible(CoinTabPageIndex, true);
    }

    public void SwitchToCoinTab()
    {
        IcyTowerMetrics.LogEvent("GetMoreCoins", IcyTowerMetrics.StandardParams.CurrentCoins |
                                                 IcyTowerMetrics.StandardParams.Location);

        // If this state is already showing, the page switches directly. Otherwise the state is
        // re-entered by name with the coin tab as the starting tab.
        if (MenuStateCollection.ActiveState == this)
        {
            TabbedContainer.SwitchToPage(CoinTabPageIndex);
        }
        else
        {
            MenuStateCollection.SwitchToState(Name, new MyStuffMenuState.Parameters() { StartingTab = CoinTabPageIndex });
        }
    }

    public override void LeaveState()
    {
        TabbedContainer.OnHide();

        IcyTowerMetrics.EndTimedEvent ("Shop_Visited");

        Invoke("OnLeftState", TweenOutBistates());
    }

    /// <summary>
    /// Returns true only when free offers are enabled, the live setting allows shop offers, the
    /// incremented counter is odd and an offer exists. A true result cancels the back navigation.
    /// </summary>
    private bool InterruptWithFeaturedOffer()
    {
        if (!PlayerProfileRegistry.Instance.ActiveProfile.IsFreeOffersEnabled)
        {
            Debug.Log("Free offers are not yet enabled");
            return false;
        }

        if (LiveSettingsManager.Instance.ShowFeaturedOfferInShop)
        {
            ++_featuredOfferCounter;
            if (_featuredOfferCounter % 2 == 1)
            {
                if (OfferWallManager.Instance.HasFeaturedOffer)
                {
                    Debug.Log("Has featured offer, showing one");
                    OfferWallManager.Instance.ShowFeaturedOffer();
                    return true;
                }
                else
                {
                    Debug.Log("Has no featured offer, can't show one");
                }
            }
            else
            {
                Debug.Log("Not time for featured offers");
            }
        }

        return false;
    }

    private void OnBackButton()
    {
        if (InterruptWithFeaturedOffer())
        {
            return;
        }

        StuntManager.LeftMyStuff();

        if (StuntManager.HasCompletedStunts)
        {
            // NextState carries the previous state name, so the cash-in screen knows where to
            // continue afterwards.
            MenuStateCollection.SwitchToState("StuntCashin", new PostGameParameters() { NextState = MenuStateCollection.PreviousStateName });
        }
        else
        {
            MenuStateCollection.SwitchToState(MenuStateCollection.PreviousStateName, null);
        }
    }

    /// <summary>
    /// Entry options: the tab to open, whether powerup panels show pointing hints, and whether the
    /// coin page focuses on free coins.
    /// </summary>
    public class Parameters
    {
        public int StartingTab;
        public bool ShowPowerupHintHands;
        public bool ShowFreeCoinsHint;
    }

    private void ShowStuff()
    {
        TabbedContainer.OnShow();

        // The free-coins focus runs one frame after OnShow.
        uFuga.Instance.DelayToNextFrame(delegate
        {
            if (ActiveParameters != null && ActiveParameters.ShowFreeCoinsHint)
            {
                // The cast throws if the page at CoinTabPageIndex is not a CoinsTabPage.
                CoinsTabPage p = (CoinsTabPage) TabbedContainer.GetPageAtIndex(CoinTabPageIndex);
                p.FocusFreeCoins();
            }
        });
    }

    protected override void OnBack()
    {
        OnBackButton();
    }
}

/// <summary>
/// A tab that toggles between a small and a large child object. It raises Pressed when tapped,
/// through a tk2dButton it adds to itself in Awake.
/// </summary>
public class TabButton : MonoBehaviour
{
    public Camera Camera;
    public AudioClip ClickSound;
    public GameObject SmallButton;
    public GameObject LargeButton;

    public event Action<TabButton> Pressed;

    /// <summary>
    /// The scene's z position, restored when the tab goes inactive; the active tab moves to z 0
    /// instead.
    /// </summary>
    protected float _baseDepth;

    protected void Awake()
    {
        SmallButton.SetActive(true);
        LargeButton.SetActive(false);
        _baseDepth = transform.localPosition.z;

        // This runs after _baseDepth is captured, so the inactive depth is the original one.
        IsActive = false;

        SetupButton();
    }

    protected bool _isActive = false;

    public bool IsActive
    {
        get
        {
            return _isActive;
        }

        set
        {
            _isActive = value;
            if (_isActive)
            {
                SmallButton.SetActive(false);
                LargeButton.SetActive(true);

                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
            }
            else
            {
                SmallButton.SetActive(true);
                LargeButton.SetActive(false);

                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _baseDepth);
            }
        }
    }

    protected void SetupButton()
    {
        // The added button sends OnTabPressed to this object by message name, with no sprite
        // changes and no scaling.
        tk2dButton tk2dbutton = this.gameObject.AddComponent<tk2dButton>();
        tk2dbutton.viewCamera = this.Camera;
        tk2dbutton.scaleTime = 0f;
        tk2dbutton.targetScale = 1.0f;
        tk2dbutton.buttonPressedSprite = string.Empty;
        tk2dbutton.buttonUpSprite = string.Empty;
        tk2dbutton.buttonDownSprite = string.Empty;
        tk2dbutton.targetObject = this.gameObject;
        tk2dbutton.buttonDownSound = ClickSound;
        tk2dbutton.messageName = "OnTabPressed";
    }

    protected void OnTabPressed()
    {
        if (Pressed != null)
        {
            Pressed(this);
        }
    }
}

public class TabStrip : MonoBehaviour
{
    public TabButton[] Tabs;

    protected int _activeTabIndex;

    public event Action<int> ActiveTabIndexChanged;

    public int ActiveTabIndex
    {
        get
        {
            return _activeTabIndex;
        }
        set
        {
            // Setting the current index again does nothing: tabs are not repositioned and no event
            // fires.
            if (_activeTabIndex != value)
            {
                _activeTabIndex = value;
                PositionTabs();

                if (ActiveTabIndexChanged != null)
                {
                    ActiveTabIndexChanged(_activeTabIndex);
                }
            }
        }
    }

    private void Start()
    {
        foreach (TabButton button in Tabs)
        {
            button.Pressed += OnTabPressed;
        }

        // Applies the initial index, which is 0 unless it was set earlier.
        PositionTabs();
    }

    private void Update()
    {
    }

    protected void PositionTabs()
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            Tabs[i].IsActive = (i == _activeTabIndex);
        }
    }

    /// <summary>
    /// A button that is not in Tabs leaves the index unchanged.
    /// </summary>
    protected void OnTabPressed(TabButton pButton)
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            if (Tabs[i] == pButton)
            {
                ActiveTabIndex = i;
                break;
            }
        }
    }

    public void SetTabVisible(int pIndex, bool pShow)
    {
        // Out-of-range indices are ignored.
        if (pIndex < 0 || pIndex >= Tabs.Length)
        {
            return;
        }

        Tabs[pIndex].gameObject.SetActive(pShow);
    }
}
