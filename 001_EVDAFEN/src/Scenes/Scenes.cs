using UnityEngine;

/// <summary>
/// The program's start: registers the setup of each scene with the engine, which runs it when the code
/// loads the scene by name. Holds the small helpers the setups share.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterLevel("LoadingScreen", LoadingScreenScene.Setup);
		Engine.RegisterLevel("Game", GameScene.Setup);
	}

	/// <summary>A new object under pParent (or at the root) at the given local position.</summary>
	internal static GameObject Child(GameObject pParent, string pName, float pX = 0, float pY = 0)
	{
		var go = new GameObject(pName);
		if (pParent != null)
			go.transform.parent = pParent.transform;
		go.transform.localPosition = new Vector3(pX, pY, 0);
		return go;
	}

	internal static T Add<T>(GameObject pParent, string pName, float pX = 0, float pY = 0) where T : Component
	{
		return Child(pParent, pName, pX, pY).AddComponent<T>();
	}

	/// <summary>A text mesh in the default font; with a string id, it is localised.</summary>
	internal static tk2dTextMesh Text(GameObject pParent, string pName, float pX = 0, float pY = 0, string pStringId = null)
	{
		var text = Add<tk2dTextMesh>(pParent, pName, pX, pY);
		text.font = Resources.Load<tk2dFontData>("Fonts/Default");
		text.maxChars = 200;
		if (pStringId != null)
		{
			text.text = pStringId;
			text.gameObject.AddComponent<LocalizedText>();
		}
		return text;
	}

	internal static T Sprite<T>(GameObject pParent, string pName, string pCollection, float pX = 0, float pY = 0) where T : tk2dBaseSprite
	{
		var sprite = Add<T>(pParent, pName, pX, pY);
		sprite.collection = Resources.Load<tk2dSpriteCollectionData>("SpriteCollections/" + pCollection);
		return sprite;
	}

	/// <summary>A button sending pMessage to pTarget when pressed, with a label shown by string id.</summary>
	internal static tk2dButton Button(GameObject pParent, string pName, GameObject pTarget, string pMessage, float pX = 0, float pY = 0, string pLabelId = null)
	{
		var button = Sprite<tk2dSlicedSprite>(pParent, pName, "Interface", pX, pY).gameObject.AddComponent<tk2dButton>();
		button.gameObject.AddComponent<BoxCollider>();
		button.targetObject = pTarget;
		button.messageName = pMessage;
		if (pLabelId != null)
			Text(button.gameObject, "Label", 0, 0, pLabelId);
		return button;
	}

	/// <summary>A bistate that tweens pObject between its place (in) and an offset (out).</summary>
	internal static TransformBistate Bistate(GameObject pObject, float pOutX, float pOutY, bool pManualControl = false)
	{
		var bistate = pObject.AddComponent<TransformBistate>();
		var position = pObject.transform.localPosition;
		bistate.InState = new TransformBistate.State { Position = position, TransitionTime = 0.3f };
		bistate.OutState = new TransformBistate.State { Position = position + new Vector3(pOutX, pOutY, 0), TransitionTime = 0.3f };
		bistate.ExtraStates = new TransformBistate.State[0];
		bistate.ManualControl = pManualControl;
		return bistate;
	}

	internal static BackgroundFade Fade(GameObject pParent, string pName, bool pVisible)
	{
		var fade = Add<BackgroundFade>(pParent, pName);
		fade.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material("Background");
		fade.gameObject.AddComponent<MeshFilter>().sharedMesh = Quad(1, 1);
		fade.FadedInAlpha = 1;
		fade.FadedOutAlpha = 0;
		fade.FadeTime = 0.3f;
		fade.VisibleByDefault = pVisible;
		return fade;
	}

	/// <summary>A quad centred on its object: vertices 0 and 1 are the bottom edge, 2 and 3 the top.</summary>
	internal static Mesh Quad(float pWidth, float pHeight)
	{
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-pWidth / 2, -pHeight / 2, 0), new Vector3(pWidth / 2, -pHeight / 2, 0), new Vector3(-pWidth / 2, pHeight / 2, 0), new Vector3(pWidth / 2, pHeight / 2, 0) };
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		mesh.colors = new[] { Color.white, Color.white, Color.white, Color.white };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
		return mesh;
	}

	internal static Camera Camera(GameObject pParent, string pName, float pSize, float pDepth)
	{
		var camera = Add<Camera>(pParent, pName);
		camera.transform.localPosition = new Vector3(0, 0, -20);
		camera.orthographicSize = pSize;
		camera.depth = pDepth;
		return camera;
	}
}
