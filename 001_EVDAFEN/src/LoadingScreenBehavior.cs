/*
 * Drives a loading screen: Start sets a tip text, applies the branded material to the intro
 * background and, in the standalone LoadingScreen scene, loads Game. FadeIn snaps the elements to
 * a first-run or later layout and raises BecameVisible after the fade; FadeOut tweens them away,
 * raises BecameHidden and destroys the object. Update rescales the intro background every frame
 * from the camera size.
 */
using System;
using EVDAFEN;
using UnityEngine;

public class LoadingScreenBehavior : MonoBehaviour
{
    /// <summary>
    /// Static, so they persist across instances and scene loads: only the first screen shows a tip,
    /// and only the first FadeIn uses the intro layout.
    /// </summary>
    static bool IsFirstTime = true;
    static bool IsFirstTimeWithText = true;

    public Camera Camera;
    public BackgroundFade BackgroundIntro;
    public BackgroundFade BackgroundGame;
    public TransformBistate TimeGlassHarold;
    public TransformBistate Logo;
    public TransformBistate Text;
    public TransformBistate LoadingText;
    public TransformBistate LoadingDots;
    public tk2dTextMesh TipText;
    public float FadeInTime;
    public float DelayedLoadingText = 1.5f;
    private float _introBackgroundScale;

    public event Action BecameVisible;
    public event Action BecameHidden;

    void Start()
    {
        if (IsFirstTimeWithText)
        {
            IsFirstTimeWithText = false;
            // Random.Range with ints excludes the upper bound, so keys run from ls_tip_1 to
            // ls_tip_14.
            this.TipText.text = LanguageManager.Instance.GetText("ls_tip_" + UnityEngine.Random.Range(1, 15)).ToUpper();
            this.TipText.WordWrap(10f);
            this.TipText.Commit();
        }
        else
        {
            this.TipText.text = string.Empty;
            this.TipText.Commit();
        }
        
        // Locate the renderer and override the material with the branded loading screen
        var renderer = BackgroundIntro.renderer;
        if (renderer != null)
        {
            renderer.sharedMaterial = BrandingManifest<IcyTowerBranding>.Instance.LoadingScreenMaterial;
            UpdateScale();
        }
        else
        {
            Debug.LogWarning("Can't find loading screen renderer");
        }


        // Started as its own scene, the screen goes straight on to loading the Game scene.
        if (Application.loadedLevelName == "LoadingScreen")
        {
            Application.LoadLevel("Game");
        }
    }

    public void FadeIn()
    {
        // Both backgrounds fade in 0.05 s less than FadeInTime, the delay after which
        // OnFadeInComplete runs.
        BackgroundGame.FadeTime = FadeInTime - .05f;
        BackgroundIntro.FadeTime = FadeInTime - .05f;
        uFuga.Instance.Delay(FadeInTime, OnFadeInComplete);

        if (IsFirstTime)
        {
            // These in-state shifts by the camera's corner offset run only on the first FadeIn, so
            // they are applied once instead of stacking.
            var offset = TransformBistateOffsetManager.GetCornerOffsetForCamera(Camera);
            LoadingText.GetInState().Position += new Vector3(0, -offset.y, 0);
            LoadingDots.GetInState().Position += new Vector3(0, -offset.y, 0);
            Text.GetInState().Position += new Vector3(0, offset.y, 0);

            BackgroundIntro.IsVisible = true;
            BackgroundGame.IsVisible = false;
            Text.SnapIn();
            LoadingText.SnapIn();
            LoadingDots.SnapIn();
            TimeGlassHarold.SnapOut();
            SleepModeController.Instance.IsSleepingAllowed = false;
            
        }
        else
        {
            BackgroundIntro.IsVisible = false;
            BackgroundGame.ShouldBeVisible = true;
            Text.SnapOut();
            LoadingText.SnapIn();
            LoadingDots.SnapIn();
            TimeGlassHarold.SnapIn();
        }


        IsFirstTime = false;
    }

    private void ShowTextAndHarold()
    {
        Text.TweenIn();
        LoadingText.TweenIn();
        LoadingDots.TweenIn();
        TimeGlassHarold.TweenIn();
    }

    protected void OnFadeInComplete()
    {
        // BecameVisible is raised a further 0.04 s later, i.e. FadeInTime + 0.04 s after FadeIn.
        uFuga.Instance.Delay(.04f, () =>
            {
                if (BecameVisible != null)
                {
                    BecameVisible();
                }
            });
    }

    public void FadeOut()
    {
        this.CancelInvokeRealtime("ShowTextAndHarold");
        BackgroundGame.ShouldBeVisible = false;
        BackgroundIntro.ShouldBeVisible = false;
        uFuga.Instance.Delay(FadeInTime + .04f, OnFadeOutComplete);
        Text.TweenOut();
        TimeGlassHarold.TweenOut();
    }

    protected void OnFadeOutComplete()
    {
        if (BecameHidden != null)
        {
            BecameHidden();    
        }
        Destroy(gameObject);
    }

    private void UpdateScale()
    {
        var renderer = BackgroundIntro.renderer;
        // Only compute scale once
        if (_introBackgroundScale <= 0)
        {
            // The bounds' right edge in viewport x gives distx = (x - 0.5) * 3/4; for x = 1.1,
            // distx = 0.45 < 0.5, so the scale becomes 0.5 / 0.45 ≈ 1.11, while x = 1.3 gives 0.6
            // and scale 1.
            var max = Camera.WorldToViewportPoint(new Vector3(renderer.bounds.center.x + renderer.bounds.extents.x, 0, 0));
            var distx = (max.x - .5f) * 3 / 4;
            if (distx < .5f)
            {
                _introBackgroundScale = .5f / distx;
                Debug.LogWarning("Loading screen does not cover the viewport, needs to be scaled by " + _introBackgroundScale);
            }
            else
            {
                _introBackgroundScale = 1;
                Debug.LogWarning("Loading screen covers the viewport, no need to scale rvp=" + max);
            }

        }
        // Redone every frame from orthographicSize so it follows camera zoom; size 5 with factor
        // 1.11 gives a local scale of 11.1 on each axis.
        BackgroundIntro.transform.localScale = Camera.orthographicSize * 2 * _introBackgroundScale * Vector3.one;
    }

    void Update()
    {
        UpdateScale();
    }
}
