/*
 * Plays the end-of-game coin reward. ResetTo sets the starting value and hides the collected coins
 * behind a negative CoinCounter offset. AnimateTo then sends pooled animated coins along
 * MovementPath to the destination icon. After the first coin lands, a count-up lerps the offset
 * back to zero and raises Completed when it runs out. Stop kills the coin tweens, recycles the
 * coins and drops a pending count-up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EVDAFEN;

public class PostgameCoinsAnimation : MonoBehaviour
{
    public Transform[] MovementPath;

    public tk2dTextMesh DestinationLabel;
    public tk2dSprite DestinationIcon;
    public AudioClip SoundEffect;
    public InventoryCoinCounter CoinCounter;

    public tk2dAnimatedSprite AnimatedCoinPrefab;
    protected PrefabPool _animatedCoinPool;
    protected int _startingCoinValue;
    protected int _targetCoinValue;

    protected float _countupTimer;
    protected float _countupTimerMax;

    protected int _targetIconTwitchCounter;
    protected int _collectedCoins;

    protected List<tk2dAnimatedSprite> _activeCoins = new List<tk2dAnimatedSprite>();
    public float Scale = 3.5f;

    public event Action Completed;

    protected void Start()
    {
        _animatedCoinPool = new PrefabPool(AnimatedCoinPrefab, 10, PrefabPool.RecyclingStrategy.FillThenFreeOld);
    }

    protected void Update()
    {
        if (_countupTimer > 0f)
        {
            _countupTimer -= Time.deltaTime;
            UpdateTargetPercentage(1f - (_countupTimer/_countupTimerMax));

            if (_countupTimer <= 0f && Completed != null)
            {
                Completed();
            }
        }
    }

    public void Stop()
    {
        // A count-up still waiting for the first coin is dropped too.
        CancelInvoke("StartCountup");
        _countupTimer = 0;
        foreach (var c in _activeCoins)
        {
            Go.killAllTweensWithTarget(c.transform);
            _animatedCoinPool.Recycle(c);
        }

        CoinCounter.CoinCountOffset = 0;
        _activeCoins.Clear();
    }

    public void ResetTo(int pFromValue, int pCoinsCollected)
    {
        _startingCoinValue = pFromValue;
        // Target equals start until AnimateTo sets it.
        _targetCoinValue = pFromValue;

        UpdateTargetPercentage(0f);

        // The offset is the negative of pCoinsCollected; the count-up lerps it back to 0.
        _collectedCoins = -pCoinsCollected;
        CoinCounter.CoinCountOffset = _collectedCoins;
    }

    protected const float AnimationTime = 0.7f;
    protected const float AnimationSpacingTime = 0.12f;

    public void AnimateTo(int pToValue)
    {
        CoinCounter.CoinCountOffset = 0;
        _targetCoinValue = pToValue;

        UpdateTargetPercentage(0f);

        // A gain above 10 gives 10 coins plus one per full 50, e.g. 260 gives 10 + 5 = 15.
        // Otherwise it gives one coin per coin gained, up to 10, and a zero or negative gain gives
        // none because the loop does not run.
        int coinDelta = _targetCoinValue - _startingCoinValue;
        int numCoinsToGenerate = 0;
        if (coinDelta > 10)
        {
            numCoinsToGenerate = 10 + (coinDelta / 50);
        }
        else
        {
            numCoinsToGenerate = Mathf.Min(10, _targetCoinValue - _startingCoinValue);
        }

        // One config and one spline serve all coins. Only delay changes before each spawn,
        // staggering the coins 0.12 s apart.
        TweenConfig conf = new TweenConfig().positionPath(CreateMovementSpline(), false).onComplete(OnCoinComplete);

        for (int i = 0; i < numCoinsToGenerate; ++i)
        {
            conf.delay = i * AnimationSpacingTime;
            SpawnAnimatedCoin(conf);
        }

        _countupTimer = 0;
        // The count-up lasts as long as the stagger, e.g. 15 coins give 1.8 s. With no coins it is
        // 0, so Update never runs the count-up and Completed is not raised.
        _countupTimerMax = AnimationSpacingTime * numCoinsToGenerate;

        // Starts after one flight time (0.7 s), when the first coin, which has no delay, lands.
        Invoke("StartCountup", AnimationTime);

        if (numCoinsToGenerate > 0 && SoundEffect != null)
        {
            Audio.Play(SoundEffect);
        }
    }

    protected void StartCountup()
    {
        _countupTimer = _countupTimerMax;
    }

    /// <summary>
    /// MovementPath needs at least one point. The first and last points are added twice, as extra
    /// end points of the spline.
    /// </summary>
    protected GoSpline CreateMovementSpline()
    {
        List<Vector3> points = new List<Vector3>();
        points.Add(MovementPath[0].position);
        for (int i = 0; i < MovementPath.Length; ++i)
        {
            points.Add(MovementPath[i].position);
        }
        points.Add(MovementPath[MovementPath.Length - 1].position);

        return new GoSpline(points);
    }

    protected void SpawnAnimatedCoin(TweenConfig pConfig)
    {
        // If Take returns null that coin is skipped, and the count-up timing does not change.
        var newObject = _animatedCoinPool.Take() as tk2dAnimatedSprite;
        if (newObject != null)
        {
            newObject.animationSpeed = 2f;
            newObject.transform.position = MovementPath[0].position;
            newObject.transform.localScale = Vector3.zero;
            _activeCoins.Add(newObject);

            Go.to(newObject.transform, AnimationTime, pConfig);

            // Scales up over the first 0.15 s and down over the last 0.15 s of the 0.7 s flight,
            // both shifted by the coin's stagger delay.
            Go.to(newObject.transform, 0.15f, new TweenConfig {delay = pConfig.delay}.scale(Scale));
            Go.to(newObject.transform, 0.15f, new TweenConfig {delay = pConfig.delay + AnimationTime - 0.15f}.scale(0f));
        }
    }

    /// <summary>
    /// Finds the landed coin through the tween target and returns it to the pool. It then pops the
    /// destination icon to 1.3× and eases it back to 1 over 0.18 s, killing any earlier pop first
    /// so quick landings restart it.
    /// </summary>
    protected void OnCoinComplete(AbstractTween pTween)
    {
        var go = ((pTween as Tween).target as Transform).gameObject;
        var sprite = go.GetComponent<tk2dAnimatedSprite>();
        _activeCoins.Remove(sprite);
        _animatedCoinPool.Recycle(sprite);

        _targetIconTwitchCounter = (_targetIconTwitchCounter + 1) % 2;
        DestinationIcon.transform.localScale = Vector3.one * 1.3f;
        Go.killAllTweensWithTarget(DestinationIcon.transform);
        Go.to(DestinationIcon.transform, 0.18f, new TweenConfig { easeType = EaseType.QuadOut }.scale(Vector3.one));
    }

    /// <summary>
    /// Goes from _collectedCoins at 0 to 0 at 1, truncated toward zero, e.g. −37 at 0.5 gives −18.
    /// Mathf.Lerp clamps values above 1 from the last Update frame.
    /// </summary>
    protected void UpdateTargetPercentage(float pPercentage)
    {
        CoinCounter.CoinCountOffset = (int)Mathf.Lerp(_collectedCoins, 0f, pPercentage);
    }
}
