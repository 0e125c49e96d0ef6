using EVDAFEN;
using UnityEngine;

/// <summary>
/// A Stunt is a competitive goal that the player is given. Attempting to complete
/// missions can award the player with coins and RewardTokens.
/// </summary>
public abstract class Stunt : MonoBehaviour
{
	public string Id;

	public string IconId;
	public string NameStringId;
	public string DescriptionStringId;
	
	public StuntCategory Category;
	
	//False means completing this stunt is not applied to next generation prediction etc	
	public bool DisconnectLoop;
	
    public int PointValue = 1;
    
	/// <summary>
	/// Reference to the GameContext in which this Stunt was started. For convenience.
	/// </summary>
	protected GameContext _gameContext;

	/// <summary>
	/// Whether the stunt has been completed on this game.
	/// </summary>
	protected bool _hasBeenCompleted;

	/// <summary>
	/// Whether the stunt has been skipped.
	/// </summary>
	protected bool _wasSkipped;
	
	protected StuntsProgress _stuntsProgress;
	
	/// <summary>
	/// Reads the active profile's progress once and caches it, so this instance keeps using that
	/// profile's progress even if the active profile changes later.
	/// </summary>
	protected StuntsProgress StuntsProgress
	{
		get
		{
			if (_stuntsProgress == null)
			{
				_stuntsProgress = PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress;
			}
			
			return _stuntsProgress;			
		}       
	}	

	/// <summary>
	/// True if the stunt has been completed in this game.
	/// </summary>
	public bool IsCompleted
	{
		get
		{
			return _hasBeenCompleted;
		}		
		set
		{
			_hasBeenCompleted = value;
		}
	}
	
	public bool WasSkipped
	{
		get
		{
			return _wasSkipped;
		}
	}
	
	
	public event System.Action<Stunt> Completed;
	
	public enum StuntCategory
	{
		RewardToken  = 0,
		Floor        = 1,
		Coin         = 2,
		Play         = 3,
		Powerup      = 4,
		Money        = 5,
		Multiplayer  = 6,
		Accumulate   = 7,
		ReachFloorX  = 8,
	}
	protected bool _isNew = false;

	public bool IsNew
	{
		get
		{
			return _isNew;
		}
		// This setter can only clear the flag. Passing true is ignored, and only Awake sets it to
		// true.
		set
		{
			if (!value)
			{
				//The user has seen this stunt now, stop showing 'NEW'.
				_isNew = false;
			}
		}
	}	
	
	/// <summary>
	/// Returns the To of the first replacement whose From matches. Falls back to IconId when the
	/// list is empty or nothing matches.
	/// </summary>
	public string GetRealIconId() 
	{
		var replacements = EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.StuntIconReplacements;	 
		for (int i = 0; i < replacements.Length;i++)
		{
			if (replacements[i].From != IconId)
				continue;
			return replacements[i].To;
		}
		return IconId;
	}

	/// <summary>
	/// Called when the game begins. Used to initialize the stunt.
	/// </summary>
	protected abstract void OnGameStarted();
		
	/// <summary>
	/// Called when the game ends. Used to dispose of or reset the Stunt.
	/// </summary>
	protected abstract void OnGameEnded();
	
	public virtual bool IsPossibleToComplete
	{
		get 
		{
			return true;
		}
	}
	
	/// <summary>
    /// Used to force a stunt to "complete", usually because it failed to initialize.
	/// </summary>
	public void ForceComplete()
	{
		// Set before Complete so that Completed listeners can tell a skip from a real completion.
		_wasSkipped = true;
		Complete();
	}

	/// <summary>
    /// Used by stunts that have a loooooong objective (e.g. collecting 1000000
    /// coins or playing 100000 games), this lets the stunt add an arbitrary
    /// amount of progress to the stunt.
    /// 
    /// This is persisted in the user profile and can be accessed from anywhere.
	/// </summary>
	/// <returns>The new total.</returns>
	/// <param name="pAddValue">The amount to add to the progress.</param>
	public int AddPersistentProgress(int pAddValue)
	{
		// Read-modify-write on the profile. For example, a stored 40 plus 5 stores and returns 45,
		// and a negative value subtracts.
		int totalSoFar =  StuntsProgress.GetStuntProgress(this.Id) + pAddValue;
		StuntsProgress.SetStuntProgress(this.Id, totalSoFar);

		return totalSoFar;
	}

	/// <summary>
	/// This specifies the target for how much progress (specified by calls
	/// to AddPersistentProgress()) need to be hit before this stunt completes.
	/// 
	/// Not all stunts need this method, but stunts that accept this method will
	/// behave differently for different values of whaterver is this number.
	/// 
	/// Also note that the progress is indepdent per stunt per user profile, so
	/// stunts of the same type can have different values (for different "profiles"
	/// of the stunt)
	/// </summary>
	/// <returns>The persistent progress goal.</returns>
	public virtual int GetPersistentProgressGoal() { return 0; }
	
	/// <summary>
	/// Called at the start of the game.
	/// </summary>
	/// <param name="pContext"></param>	
	public void StartGame(GameContext pContext)
	{
		_gameContext = pContext;
		// Removed again in Internal_OnGameEnded, so each StartGame leads to one OnGameEnded.
		_gameContext.GameEnded += Internal_OnGameEnded;

		OnGameStarted();
	}
	
	/// <summary>
	/// Wrapper for the game ended event for the internal context.
	/// </summary>
	private void Internal_OnGameEnded()
	{
		// Unsubscribe first so that a context reused for later games does not call this stunt
		// again.
		_gameContext.GameEnded -= Internal_OnGameEnded;

		OnGameEnded();
	}

	protected void Awake()
	{
		_isNew = true;
	}
	
	/// <summary>
	/// Complete this stunt. Dispatches the "Completed" event.
	/// </summary>
	protected void Complete()
	{
		// Set before raising the event so that handlers already see IsCompleted as true.
		_hasBeenCompleted = true;
		

		if (Completed != null)
		{
			Completed(this);
		}
	}
	
	public int Remaining // Used by UI, finding the first non-completed stunt in my stuff to highlight as goal
	{
		get
		{
            // A goal of 0 means the stunt has no persistent progress, and Remaining is 0. A goal
            // of 100 with 30 progress gives 70.
            var goal = GetPersistentProgressGoal();
            return goal > 0 ? goal - StuntsProgress.GetStuntProgress(this.Id) : 0;			
		}
	}
    public virtual string GetFormattedName() // Override with base for default getter
    {
        return LanguageManager.Instance.GetText(this.NameStringId);
    }
    
    // Used by StuntReward to reroll a new variant,
    // this have to be called before ForceComplete()
    public virtual void OnLeftMyStuff()
    {
        
    }
    
    // Used by StuntReward to reroll a new variant,
    // called from StuntReward.OnCash
    public virtual void OnCashedRewardToken()
    {
        
    }
    
    // Useful to listen to stunts completed and skipped, 
    // Stunt itself doesn't get marked as WasCompleted
    // but any stunt contained by StuntReward will have WasSkipped set to true and OnSkippedStunt called
    public virtual void OnSkippedStunt(Stunt pStunt)
    { 
        
    }
}
