/*
 * A short-lived coin effect that pops out and falls under gravity. Show activates it, places it,
 * sets its starting speed and picks an animation by coin value. Update adds gravity and moves the
 * coin down by its speed plus a fixed sideways drift. Past DisappearVelocity it bursts particles
 * and destroys itself, so each coin is used once.
 */
using UnityEngine;

public class TreasureCoin : MonoBehaviour
{
    public float            InitialVelocity;
    public float            HorizontalVelocity;
    public float            Gravity;
    public float            DisappearVelocity;
    public ParticleSystem   ParticlePrefab;

    private float            _velocity;
    private float            _horizontalBias;
    private Transform        _myTransform;
    private tk2dAnimatedSprite _mySprite;

    private void Awake()
    {
        _myTransform = transform;
        _mySprite = GetComponent<tk2dAnimatedSprite>();
    }

    private void Start()
    {
        _mySprite.animationSpeed = 2.0f;
    }

    public void Show(int pCoinValue, Vector3 pPosition, float pHorizontalBias, float pVerticalBias)
    {
        gameObject.SetActive(true);
        _myTransform.position = pPosition;
        _horizontalBias = pHorizontalBias;
        // Positive speed moves the coin down, so a negative product makes it rise first.
        _velocity = InitialVelocity * pVerticalBias;

        // Any value other than 2 or 3 plays "Idle".
        switch (pCoinValue)
        {
            case 2:
                _mySprite.Play("x2");
                break;
            case 3:
                _mySprite.Play("x3");
                break;
            default:
                _mySprite.Play("Idle");
                break;
        }
    }

    private void Update()
    {
        // With a start of -10, Gravity 30 and DisappearVelocity 15, the coin rises for about 0.33
        // seconds and goes after about 0.83 seconds.
        _velocity += Gravity * Time.deltaTime;

        // the coin also moves slightly in whatever horizontal direction was given.
        _myTransform.localPosition += (Vector3.down * _velocity + Vector3.right * _horizontalBias * HorizontalVelocity) * Time.deltaTime; 

        // The coin hides itself once gravity has pushed its downward speed past DisappearVelocity,
        // and goes, as each payout makes new coins.
        if (_velocity > DisappearVelocity)
        {
            ParticleBurstManager.Instance.Burst(ParticlePrefab, _myTransform.position);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

} // TreasureCoin
