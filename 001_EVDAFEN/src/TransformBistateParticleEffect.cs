/*
 * Plays a particle system each time the attached TransformBistate enters its in-state, after
 * waiting out that state's tween delay.
 */
using UnityEngine;
using EVDAFEN;

[RequireComponent(typeof (TransformBistate))]
public class TransformBistateParticleEffect : MonoBehaviour
{
    public ParticleSystem ParticleSystemPrefab;
    public ParticleSystem ParticleSystem;

    private TransformBistate _tfb;
    private ParticleSystem _psystem;

    private void Start()
    {
        _tfb = GetComponent<TransformBistate>();

        // An assigned ParticleSystem is used as is. Otherwise the prefab is instantiated, kept
        // from playing on awake and parented at this object's origin.
        if (ParticleSystem != null)
        {
            _psystem = ParticleSystem;
        }
        else
        {
            _psystem = (ParticleSystem) Instantiate(ParticleSystemPrefab, transform.position, Quaternion.identity);
            _psystem.playOnAwake = false;
            _psystem.transform.parent = transform;
            _psystem.transform.localPosition = Vector3.zero;
        }

        _tfb.InState.Entering += OnEntered;
    }

    private void OnEntered()
    {
        // Waits for the delay of the InState's tween before playing.
        uFuga.Instance.Delay(_tfb.GetInState().GoKitTweenConfig.delay,
            delegate
            {
                _psystem.Play();
            });
    }
}
