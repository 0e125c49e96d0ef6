using EVDAFEN;
using UnityEngine;

/// <summary>
/// Renders the Player's sprites by using both the base character's sprite and
/// its costume's additional sprites.
/// </summary>
public class PlayerBodySprite : MonoBehaviour
{  
    /// <summary>
    /// Play uses the member name as the clip name, so every layer's animation needs a clip for each
    /// member it is asked to play.
    /// </summary>
    public enum BodySpriteClipId
    {
	    None,
	    Idle,
	    Walk,
	    Jump,
	    JumpStraight,
	    JumpStatic,
	    JumpStraightStatic,
	    Fall,
	    FallStraight,
	    FallStatic,
	    FallStraightStatic,
	    Cartwheel,
		Somersault,
		Huge,
		HoldUmbrella,
    }	
	
	public float VerticalOffset;
	
	public float Scale = 1f;
	
	private tk2dAnimatedSprite _bodySprite;
	private tk2dAnimatedSprite _bodyStaticSprite;
	private tk2dAnimatedSprite _hatStaticSprite;
	private tk2dAnimatedSprite _overlaySprite;

	private VoiceSkinManifest _voiceSkin;
	    
	private PlayerCustomizationSettings _customSettings;

	private bool _isMirrored;
	
	private BodySpriteClipId _currentClipId;

	/// <summary>
	/// The half-height of this sprite, used for the visual height testing of the
	/// display body character.
	/// </summary>
	[HideInInspector]
	public float HalfHeight = _normalHalfHeight;
	private const float _normalHalfHeight = 1.53f;
	
	///Offset after some skins, make it draw properly for rotations
	public float HatRotationOffset = 3.0f;	

	/// <summary>
	/// Gets the current voice characteristics, if any.
	/// </summary>
	public VoiceSkinManifest Voice
	{
		get
		{
			return _voiceSkin;
		}
	}
	
	/// <summary>
	/// Play the specified body sprite clip.
	/// </summary>
	/// <param name="pClipId">The clip to play.</param>
	public void Play(BodySpriteClipId pClipId)
	{
		PlayInternal(pClipId, false);
	}

	/// <summary>
	/// Forces the play.
	/// </summary>
	/// <param name="pClipId">Clip.</param>
	public void ForcePlay(BodySpriteClipId pClipId)
	{
		PlayInternal(pClipId, true);
	}
	
	private void PlayInternal(BodySpriteClipId pClipId, bool pForce)
	{
		// Nothing plays until Rebuild has created the base layer. Without force, asking again for
		// the current clip does nothing.
		bool hasChangedFromCurrentClip = _bodySprite != null && (pForce || (_currentClipId != pClipId));
			
		if (hasChangedFromCurrentClip)
		{
		    // Spinning clips raise HalfHeight by the hat offset. With the defaults that is 1.53 +
		    // 3.0 = 4.53.
		    if (pClipId == BodySpriteClipId.Cartwheel || pClipId == BodySpriteClipId.Somersault) 
		    {
				HalfHeight = _normalHalfHeight + HatRotationOffset;
			}
            else
            {
                HalfHeight = _normalHalfHeight;
            }
			
			_currentClipId = pClipId;
			
			var clipName = pClipId.ToString();

		    if (_bodySprite != null)
		    {
		        _bodySprite.Play(clipName);
		    }

			if (_overlaySprite != null)
			{
			    _overlaySprite.Play(clipName);
			}
			
			if (_hatStaticSprite != null)
			{
			    _hatStaticSprite.Play(clipName);
			}

			if (_bodyStaticSprite != null)
			{
			    _bodyStaticSprite.Play(clipName);
			}
		}		
	}

	/// <summary>
	/// Gets the active clip.
	/// </summary>
	public BodySpriteClipId CurrentClip
	{
		get
		{
			return _currentClipId;
		}		
	}

	/// <summary>
	/// Determines whether this instance has the specified clip.
	/// </summary>
	/// <returns><c>true</c> if this instance has the specified clip; otherwise, <c>false</c>.</returns>
	/// <param name="pName">Name of the clip to check for.</param>
	public bool HasClip(string pName)
	{
		if (_bodySprite != null)
		{
			int clipId = _bodySprite.GetClipIdByName(pName);
			return clipId != -1;						
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Set whether the sprite should be rendered mirrored.
	/// </summary>
	public bool IsMirrored
	{
		set
		{
			if (_isMirrored != value)
			{
				_isMirrored = value;

				// Before the first build, or with no base layer, the scale CreateSpriteLayer gives.
				var scale = _bodySprite != null ? _bodySprite.scale : (Scale > 0 ? new Vector3(Scale, Scale, 1f) : Vector3.one);

				var newScale = new Vector3(Mathf.Abs(scale.x) * (_isMirrored ? -1.0f : 1.0f), scale.y, scale.z);

	            if (_bodySprite != null)
	            {
	                _bodySprite.scale = newScale;
	            }

	            if (_bodyStaticSprite != null)
	            {
	                _bodyStaticSprite.scale = newScale;
	            }

	            if (_hatStaticSprite != null)
	            {
	                _hatStaticSprite.scale = newScale;
	            }

	            if (_overlaySprite != null)
	            {
	                _overlaySprite.scale = newScale;
	            }
			}
		}
	}	
	
	/// <summary>
	/// Set the color of the sprite.
	/// </summary>
	public Color Color
	{
	    set
	    {
	        if (_bodySprite != null)
	        {
	            _bodySprite.color = value;
	        }

	        if (_bodyStaticSprite != null)
	        {
	            _bodyStaticSprite.color = value;
	        }

	        if (_hatStaticSprite != null)
	        {
	            _hatStaticSprite.color = value;
	        }

	        if (_overlaySprite != null)
	        {
	            _overlaySprite.color = value;
	        }
	    }
	}

	private void Start()
	{
		LoadSettingsFromProfile();
	}

	/// <summary>
	/// Get the visual settings for the sprites. When set, causes the body
	/// to be rebuilt with these visual settings.
	/// </summary>
	public PlayerCustomizationSettings CustomizationSettings
	{
		get
		{
			return _customSettings;
		}		
		set
		{
			// Every assignment rebuilds, even when the same settings are assigned again.
			_customSettings = value;
			Rebuild();
		}
	}
	
	/// <summary>
	/// Loads the visual settings from the active profile.
	/// </summary>
	public void LoadSettingsFromProfile()
	{
		CustomizationSettings = PlayerProfileRegistry.Instance.ActiveProfile.GetCustomizationSettings();
	}
	
	
	/// <summary>
	/// Rebuilds the entire sprite stack.
	/// </summary>
	private void Rebuild()
	{	    
	    var materialSet = PlayerSkinManager.Instance.GetMaterialsForSettings(_customSettings);

        // Layers are created only on the first build. Later rebuilds only swap the base and
        // overlay materials through the MaterialOverride added at creation.
        if (_bodySprite == null)
        {
            _bodySprite = CreateSpriteLayer("Base", materialSet.Skin, materialSet.Skin.ColorizedBodySprite, materialSet.BaseMaterial);
            _overlaySprite = CreateSpriteLayer("Overlay", materialSet.Skin, materialSet.Skin.ColorizedOverlaySprite, materialSet.OverlayMaterial);
            _bodyStaticSprite = CreateSpriteLayer("Static", materialSet.Skin, materialSet.Skin.StaticBodySprite);
        }
        else
        {
            // A layer made without a material, or a skin without an overlay, has no override to swap.
            if (_bodySprite.GetComponent<MaterialOverride>() != null)
                _bodySprite.GetComponent<MaterialOverride>().Material = materialSet.BaseMaterial;
            if (_overlaySprite != null && _overlaySprite.GetComponent<MaterialOverride>() != null)
                _overlaySprite.GetComponent<MaterialOverride>().Material = materialSet.OverlayMaterial;
        }

        // The hat layer is always recreated because the hat id may have changed.
        if (_hatStaticSprite != null)
        {
            Destroy(_hatStaticSprite.gameObject);
        }

	    _hatStaticSprite = CreateHatSprite(materialSet.Skin);
		
		// Looked up by skin id under Resources/VoiceSkins. Voice is null when no such asset
		// exists.
		_voiceSkin = Resources.Load("VoiceSkins/" + _customSettings.SkinId, typeof(VoiceSkinManifest)) as VoiceSkinManifest;		
	
        // Forced so that new or re-materialed layers show the same clip that was playing before.
        ForcePlay(CurrentClip);
	}

    private tk2dAnimatedSprite CreateHatSprite(BodySkinManifest pSkin)
    {	   
        var hat = EVDAFEN.ScriptableDatabase<HatDatabase>.Instance.FindHat(_customSettings.HatId);

        // An unknown hat id falls back to the database default.
        if (hat == null)
        {
            hat = ScriptableDatabase<HatDatabase>.Instance.DefaultHat;
        }
        
        // This drives the HalfHeight raise used for Cartwheel and Somersault.
        HatRotationOffset = hat.RotationOffset;
	    // This changes the hat collection's first material itself, so it affects every sprite that
	    // uses that material.
	    hat.SpriteCollection.materials[0].renderQueue = 3033;
	    
        return CreateSpriteLayer("Hat", pSkin, hat.SpriteCollection);
    }

	/// <summary>
	/// Instantiates a tk2dAnimatedSprite set with the given material.
	/// </summary>
	/// <returns>Sprite.</returns>
	/// <param name="pName">Display name of the sprite.</param>
	/// <param name="pOverrideMaterial">The Material objectt for the sprite.</param>
    private tk2dAnimatedSprite CreateSpriteLayer(string pName, BodySkinManifest pSkin, tk2dSpriteCollectionData pCollection, Material pOverrideMaterial = null)
	{	    
	    var collection = pCollection;
	    
	    // A skin without this collection gets no layer, which is why every layer is null-checked
	    // before use.
	    if (collection == null)
	    {
	        return null;
	    }
	    
		var go = new GameObject(pName);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = Vector3.up * VerticalOffset;
		go.layer = gameObject.layer;

	    // Each layer gets its own clone because its frames are rewritten below.
	    var clonedAnimation = pSkin.Animation.Clone(go);

	    foreach (var clip in clonedAnimation.clips)
	    {
	        foreach (var frame in clip.frames)
	        {
	            // Any broken frame drops the layer's object and makes this method return null.
	            if (frame == null)
	            {
                    UnityEngine.Debug.LogError("Frame is missing somehow");
	                Destroy(go);
	                return null;
	            }
	            
	            if (frame.spriteCollection == null)
	            {
	                UnityEngine.Debug.LogError("Frame is missing its sprite collection");
	                Destroy(go);
	                return null;
	            }
	            
	            var spriteDefinition = frame.spriteCollection.spriteDefinitions[frame.spriteId];
	            
	            if (spriteDefinition == null)
	            {
	                UnityEngine.Debug.LogError("Frame is missing its sprite");
	                Destroy(go);
	                return null;
	            }
	            
                // Frames are remapped by sprite name, so this collection must use the same sprite
                // names as the skin animation.
                frame.spriteId = collection.GetSpriteIdByName(spriteDefinition.name);
				frame.spriteCollection = collection;
	        }
	    }


		var sprite = go.AddComponent<tk2dAnimatedSprite>();
		// A Scale of zero or less leaves the sprite's default scale.
		if (Scale > 0)
			sprite.scale = new Vector3(Scale,Scale,1f);
		// A layer made while mirrored, such as a new hat, faces the same way as the body.
		if (_isMirrored)
			sprite.scale = new Vector3(-sprite.scale.x, sprite.scale.y, sprite.scale.z);
		sprite.anim = clonedAnimation;

        if (pOverrideMaterial != null)
        {
            var materialOverride = go.AddComponent<MaterialOverride>();
            materialOverride.Material = pOverrideMaterial;
        }

		return sprite;
	}

	/// <summary>
	/// Move the player body character back into the body and set the rotation
	/// to 0.
	/// </summary>
	public void ResetPositionAndRotation()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

	    if (_bodyStaticSprite != null)
	    {
			// Layers return to VerticalOffset above the root, the same spot CreateSpriteLayer puts
			// them.
			_bodyStaticSprite.transform.localPosition = Vector3.up * VerticalOffset;
			_bodyStaticSprite.transform.localRotation = Quaternion.identity;	        
	    }

	    if (_hatStaticSprite != null)
	    {
			_hatStaticSprite.transform.localPosition = Vector3.up * VerticalOffset;
			_hatStaticSprite.transform.localRotation = Quaternion.identity;   	        
	    }

	    if (_overlaySprite != null)
	    {
			_overlaySprite.transform.localPosition = Vector3.up * VerticalOffset;
			_overlaySprite.transform.localRotation = Quaternion.identity;   	        
	    }

	    if (_bodySprite != null)
	    {
			_bodySprite.transform.localPosition = Vector3.up * VerticalOffset;
			_bodySprite.transform.localRotation = Quaternion.identity;   	        		        
	    }
	}
}
