using UnityEngine;

/// <summary>
/// The voice of a body skin, loaded from Resources/VoiceSkins/&lt;SkinId&gt;.
/// </summary>
public class VoiceSkinManifest : ScriptableObject
{
	public AudioClip[] FallingVoices;
	public AudioClip[] JumpSoundEffects;
	public AudioClip[] ComboJumpSoundEffects;
	public AudioClip[] JumpVoices;
	public AudioClip[] ComboJumpVoices;
	public AudioClip[] CartwheelJumpVoices;
}
