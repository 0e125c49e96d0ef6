// Stands in for a 2D sprite toolkit plug-in's sprite base: one sprite of a collection, by id, with a colour and a scale.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	[SerializeField]
	protected int _spriteId;
	[SerializeField]
	protected Color _color = Color.white;
	[SerializeField]
	protected Vector3 _scale = Vector3.one;

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>The id of the named sprite in this sprite's collection.</summary>
	public int GetSpriteIdByName(string pName)
	{
		return collection.GetSpriteIdByName(pName);
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData pCollection, int pSpriteId)
	{
		collection = pCollection;
		_spriteId = pSpriteId;
	}
}
