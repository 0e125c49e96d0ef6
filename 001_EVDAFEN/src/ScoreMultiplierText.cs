/*
 * Rewrites the label, e.g. "3X", when GameContext.ScoreMultiplier changes. For any value other
 * than 1, it also punches the scale and plays a sound. _lastKnownValue starts at 0, so the first
 * frame always writes the label.
 */
using EVDAFEN;
using UnityEngine;

public class ScoreMultiplierText : MonoBehaviour
{
    public GameContext GameContext;

    protected tk2dTextMesh _textMesh;
    protected int _lastKnownValue;

    public AudioClip[] MultiplierSounds;

    protected void Awake()
    {
        _textMesh = GetComponent<tk2dTextMesh>();
    }

    protected void Update()
    {
        if (GameContext != null && _textMesh != null && _lastKnownValue != GameContext.ScoreMultiplier)
        {
            _lastKnownValue = GameContext.ScoreMultiplier;
            _textMesh.text = string.Format("{0}X", _lastKnownValue);

            if (_lastKnownValue != 1)
            {
                transform.PunchScale(Vector3.one, 0.5f);

                // A multiplier of 2 picks the first clip and 3 the second, and values past the end
                // reuse the last one; the array needs at least one clip.
                int idx = Mathf.Clamp(_lastKnownValue - 2, 0, MultiplierSounds.Length - 1);
                Audio.Play("multiplier", MultiplierSounds[idx]);
            }

            _textMesh.Commit();
        }
    }
}
