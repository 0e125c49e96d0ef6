/*
 * Scrolling credits screen. Awake builds every text line once inside a draggable container and
 * keeps the camera and dragging off until the state is entered. Entering scrolls back to the top
 * and enables both. Dragging to the bottom sets off staggered confetti, with applause once per
 * visit. Leaving waits for the tweens, then disables the camera, stops the particles and only then
 * reports the state as left.
 */
using UnityEngine;
using System;
using EVDAFEN;

public class CreditsMenuState : MenuState
{
	private const float Spacing = 1.0f;
	
	public Camera InternalCamera;
	
	public tk2dTextMesh TitlePrefab;
	public tk2dTextMesh TextPrefab;
	public tk2dTextMesh FineprintPrefab;
	
	public DraggableContainer DraggableContainer;
	
	public AudioClip[] ConfettiSfx;
	public AudioClip[] ApplauseSfx;
		
	private bool hasPlayedApplauseThisTime;
	
	public tk2dBaseSprite Logo;
	
	private void Awake()
	{
		InternalCamera.enabled = false;
		DraggableContainer.HitMaximumOffset += OnHitBottom;
		DraggableContainer.enabled = false;
		
		Build();
	}
	
	private void Start()
	{
		base.Start();
	}
	
	private void OnHitBottom()
	{
		// Reaching the bottom counts as having seen the credits.
		PlayerProfileRegistry.Instance.ActiveProfile.LastTimeSeenCreditsScreen = System.DateTime.Now;
		
		float delay = 0;
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ParticleSystem localP = ps;
			uFuga.Instance.Delay(delay, () =>
			{
				localP.Play();
			});
			// Each child particle system starts 0.1 s after the one before, so the third one
			// starts at 0.2 s. The loop copies ps into localP so that each delayed callback plays
			// its own system.
			delay += 0.1f;
		}
		
		Audio.PlayRandom(ConfettiSfx);		
		// Confetti sounds on every hit of the bottom; applause plays only once until EnterState
		// clears this flag.
		if (!hasPlayedApplauseThisTime)
		{
			hasPlayedApplauseThisTime = true;
			Audio.PlayRandom(ApplauseSfx);			
		}
	}
	
	protected override void EnterState(object pExtraParameter)
	{
		DraggableContainer.MoveTo(0);
		
		InternalCamera.enabled = true;
		DraggableContainer.enabled = true;
		hasPlayedApplauseThisTime = false;
		
		Invoke("OnEnteredState", TweenInBistates());
	}
	
	public override void LeaveState()
	{
		// Cleanup has to run before OnLeftState, so OnStatesTweenedOut calls it last.
		Invoke("OnStatesTweenedOut", TweenOutBistates());
	}
	
	protected void OnStatesTweenedOut()
	{
		InternalCamera.enabled = false;
		DraggableContainer.enabled = false;
		
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
		}
		
		OnLeftState();
	}
	
	protected void OnBackButton()
	{
		MenuStateCollection.SwitchToState("Settings");
	}
	
	private void OnEVDAFENButton()
	{
		string url = "http://www.studio.example/?src=it2";
		IcyTowerMetrics.LogEvent("CreditsLink", IcyTowerMetrics.StandardParams.TotalGamesPlayed);
		Application.OpenURL(url);
	}
		
	public void Build()
	{
		// Lines are laid out downward. Each Create call returns its line height and y is lowered
		// by it, so the next line starts below.
		float y = -0.7f;

		LanguageManager lm = LanguageManager.Instance;
		
		y -= CreateFineprint(lm.GetText("cr_a_game_by"), y);
		
		y -= 8;

		string[] creditsLines = BrandingManifest<IcyTowerBranding>.Instance.CreditsText.text.Split('\n');
		foreach(string str in creditsLines)
		{
			string trimmed = str.Trim();
			if (string.IsNullOrEmpty(trimmed))
			{
				// A blank line in the credits text adds a one-unit gap.
				y -= 1;
			}
			else if (trimmed[0] == '$')
			{				
				// A line starting with '$' is a title. The rest of the line is a string id, which
				// CreateTitle localizes.
				y -= CreateTitle(trimmed.Substring(1), y);
			}
			else
			{
				string name;
				// Other lines are tried as string ids and otherwise shown as written.
				if (!LanguageManager.Instance.TryGetText(trimmed, out name))
				{
					name = trimmed;
				}
				y -= CreateText(name, y);
			}
		}
		
		y -= 1;
		
		// fineprint
		y -= CreateTitle("cr_fine_print_title", y);
		y -= CreateFineprint(String.Format(lm.GetText("cr_fine_print"), BuildVersion.Version), y);
		
		// The scroll range is the total height used minus two spacings. For example, y ending at
		// -30 gives a MaximumOffset of 28.
		DraggableContainer.MaximumOffset = -y - Spacing * 2;
	}
	
	protected float CreateTitle(string pStringId, float y)
	{
		CreatePrefab(TitlePrefab, LanguageManager.Instance.GetText(pStringId), y);
		return 1.3f;
	}
	
	protected float CreateText(string pString, float y)
	{
		CreatePrefab(TextPrefab, pString, y);
		return 1.1f;
	}
	
	protected float CreateFineprint(string pString, float y)
	{
		CreatePrefab(FineprintPrefab, pString, y, 11);
		return 0.7f;
	}
	
	protected void CreatePrefab(tk2dTextMesh pPrefab, string pString, float y, float pWordWrapWidth = 0)
	{
		tk2dTextMesh instance = Instantiate(pPrefab) as tk2dTextMesh;
		instance.transform.parent = DraggableContainer.transform;
		instance.transform.localPosition = new Vector3(0, y, 0);
		instance.text = pString;
		
		// Fineprint wraps at width 11; titles and names are scaled to fit width 9 instead.
		if (pWordWrapWidth > 0)
		{
			tk2dExtensions.WordWrap(instance, pWordWrapWidth);					
		}
		else
		{
			tk2dExtensions.ScaleToFit(instance, 9);
			instance.Commit();
		}
	}
	
	protected override void OnBack ()
	{
		OnBackButton();
	}
}
