/*
 * Fills in the text and icon for each active stunt in turn at the start of every game, with a
 * swoosh sound, once the stunt tutorial has been shown and IsEnabled is set. Awake records the
 * resting height, places the panel 3 units below it and subscribes to GameContext. Game start runs
 * StartSequence, game end stops it and snaps the panel down, and pause changes toggle its
 * visibility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDAFEN;

public class PregameStuntInfo : MonoBehaviour
{
    public bool IsEnabled;
    public GameContext GameContext;
    public StuntManager StuntManager;

    public tk2dTextMesh StuntText;
    public tk2dSprite Icon;
    public AudioClip SwooshSoundEffect;
    protected float _inHeight;

    protected const float OffscreenDistance = 3f;
    public float ShowForSeconds = 2f;

    protected void Awake()
    {
        _inHeight = transform.localPosition.y;
        SnapOffscreen();

        GameContext.GameStarted += OnGameStarted;
        GameContext.GameEnded += OnGameEnded;
        GameContext.PauseChanged += OnPauseChanged;
    }

    protected void SnapOffscreen()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, _inHeight - OffscreenDistance, transform.localPosition.z);
    }

    protected void OnGameStarted()
    {
        // Started by name so that OnGameEnded can stop it with StopCoroutine using the same
        // string.
        StartCoroutine("StartSequence");
    }

    protected void OnGameEnded()
    {
        StopCoroutine("StartSequence");
        transform.localPosition = new Vector3(transform.localPosition.x, _inHeight - OffscreenDistance, transform.localPosition.z);
    }

    protected void OnPauseChanged(bool pWasPaused)
    {
        // Hidden while the value passed is true, shown while it is false.
        GameObjectUtility.SetVisibleRecursively(transform, !pWasPaused);
    }

    protected IEnumerator StartSequence()
    {
        // Timing: 0.2 s first, then ShowForSeconds plus 0.12 s per stunt, e.g. three stunts at the
        // default 2 s take 0.2 + 3 × 2.12 = 6.56 s.
        const float kExtraPerStunt = 0.12f;
        yield return new WaitForSeconds(0.2f);

        if (StuntManager.HasShownTutorial && IsEnabled)
        {
            foreach (Stunt stunt in StuntManager.ActiveStunts)
            {
                ShowingStunt = stunt;
                TweenIn();
                yield return new WaitForSeconds(ShowForSeconds);
                TweenOut();
                yield return new WaitForSeconds(kExtraPerStunt);
            }
        }
    }

    /// <summary>
    /// Write-only; null leaves the text and icon as they were. The localized remaining count is
    /// appended only when Remaining is above 0, and the icon sprite is looked up by name.
    /// </summary>
    protected Stunt ShowingStunt
    {
        set
        {
            if (value != null)
            {
                StuntText.text = value.GetFormattedName();

                if (value.Remaining > 0)
                {
                    StuntText.text += LanguageManager.Instance.GetText("st_g_lefttogo", value.Remaining);
                }
                StuntText.WordWrap(10f);
                StuntText.Commit();

                Icon.spriteId = Icon.collection.GetSpriteIdByName(value.GetRealIconId());
            }
        }
    }

    protected void TweenIn()
    {
        SnapOffscreen();
        Audio.Play(SwooshSoundEffect);
    }

    protected void TweenOut()
    {
    }
}
