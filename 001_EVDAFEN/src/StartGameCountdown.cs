/*
 * Runs the ready/go countdown at each game start. OnGameRestarted, or the first unpause if the
 * game started paused, schedules ShowReady. ShowReady schedules ShowGo, which schedules StartGame
 * and Remove, and StartGame plays the particles and calls GameContext.FinishCountdown. OnGameEnded
 * cancels any pending step, shrinks the text away and clears the particles. With SuppressAutoStart
 * set, only an outside call to ShowCountdown starts it.
 */
using UnityEngine;
using System;
using EVDAFEN;

[RequireComponent(typeof(tk2dTextMesh))]
public class StartGameCountdown : MonoBehaviour
{
	public Color ReadyColor1;
	public Color ReadyColor2;
	public Color GoColor1;
	public Color GoColor2;

    public GameContext GameContext;
    public ParticleSystem Particles;
    public AudioClip ReadySoundEffect;
    public AudioClip GoSoundEffect;
    
    private tk2dTextMesh _text;
    private GameObject _myParent;
    private bool _shouldScaleDown;
    private bool _suppressAutoStart;
    public bool SuppressAutoStart
    {
        get
        {
            return _suppressAutoStart;
        }
        set
        {
            _suppressAutoStart = value;
        } 
    }
    
    /// <summary>
    /// Multiplies every delay and tween time: ready comes after 0.8 s, go 1.4 s later, then game
    /// start 0.04 s and removal 0.48 s after go.
    /// </summary>
    private float _speedMod = 0.4f;
	
	protected void Awake()
	{
        _text = GetComponent<tk2dTextMesh>();

        // The new parent takes the text's old local position and the text sits at its origin. This
        // lets Update shrink the parent apart from the text's own scale tweens.
        _myParent = new GameObject();
        _myParent.transform.parent = transform.parent;
        _myParent.transform.localPosition = transform.localPosition;
        transform.parent = _myParent.transform;
        transform.localPosition = Vector3.zero;
        _shouldScaleDown = false;

        // Hidden until ShowReady scales it up.
        transform.localScale = Vector3.zero;
        
        GameContext.GameStarted += OnGameRestarted;
        GameContext.GameEnded += OnGameEnded;
	}

    protected void OnGameRestarted()
    {
        if (GameContext.IsPaused)
        {
            // Waits for unpause; the handler removes itself, so it acts once per started game.
            GameContext.PauseChanged += OnPauseChanged;
        }
        else if (!SuppressAutoStart)
        {
            ShowCountdown();
        }
    }

    protected void OnGameEnded()
    {
        CancelInvoke("ShowReady");
        CancelInvoke("ShowGo");
        CancelInvoke("StartGame");
        Remove();
        Particles.Stop();
        Particles.Clear(true);
    }

    protected void OnPauseChanged(bool pIsPaused)
    {
        if (!pIsPaused)
        {
            GameContext.PauseChanged -= OnPauseChanged;

            if (!SuppressAutoStart)
            {
                ShowCountdown();
            }
        }
    }

    public void ShowCountdown()
    {
    	Invoke("ShowReady", 2f * _speedMod);
    }

    private void ShowReady()
    {
        _shouldScaleDown = true;
        SetText("ig_ready", ReadyColor1, ReadyColor2);
        transform.localScale = Vector3.zero;
        _myParent.transform.localScale = Vector3.one;
        Go.to(transform, .7f*_speedMod, new TweenConfig { easeType = EaseType.BackOut }.scale(Vector3.one*2f));

        Invoke("ShowGo", 3.5f * _speedMod);
        
        Audio.Play(ReadySoundEffect);
    }

    private void ShowGo()
    {
        // A run with the Shortcut250 booster shows the launch text instead of go.
        if (GameContext.CurrentGameParameters.HasEnabledBooster("Shortcut250"))
        {
            SetText("ig_launch", GoColor1, GoColor2);
        }
        else
        {
        SetText("ig_go", GoColor1, GoColor2);
        }
        
        transform.localScale = Vector3.zero;
        _myParent.transform.localScale = Vector3.one;
        Go.to(transform, .7f*_speedMod, new TweenConfig { easeType = EaseType.BackOut }.scale(Vector3.one*3f));
        
        Audio.Play(GoSoundEffect);
        Invoke("StartGame", .1f*_speedMod);
        Invoke("Remove", 1.2f*_speedMod);
    }

    private void StartGame()
    {
        Particles.Play();
        GameContext.FinishCountdown();
    }

    /// <summary>
    /// Tweens the text to zero scale over 0.28 s and stops the parent shrinking. OnGameEnded also
    /// calls it.
    /// </summary>
    private void Remove()
    {
        Go.to(transform, .7f*_speedMod, new TweenConfig().scale(Vector3.zero));
        _shouldScaleDown = false;
    }
    
    private void SetText(string pLanguageID, Color pColor1, Color pColor2)
    {
        // Text is localized and upper-cased, and both gradient colors are set before Commit
        // applies them.
        _text.text = LanguageManager.Instance.GetText(pLanguageID).ToUpper();
        _text.color = pColor1;
        _text.color2 = pColor2;
        _text.Commit();
    }
    
    private void Update()
    {
        if (_shouldScaleDown)
        {
            // Shrinks the parent by 0.2 / _speedMod = 0.5 per second. Over the 1.4 s from ready to
            // go it reaches 0.3, then ShowGo resets it to 1.
            _myParent.transform.localScale -= Vector3.one*(Time.deltaTime*.2f/_speedMod);
        }
    }
}
