using UnityEngine;

/// <summary>
/// The VerticalPercentageMeter class is a graphical meter that allows to show a percentage value that fills
/// vertically on a certain direction. Many instances of this class can be used in to draw stylish power meters.
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class VerticalPercentageMeter : MonoBehaviour
{
	public float Value;
	public Color BottomColor;
	public Color TopColor;

	protected tk2dSprite _sprite;
	protected MeshFilter _meshFilter;
	protected float _lastKnownValue;
	protected float _meshHeightFull;
	protected Vector2[] _originalUVs;
	
	/// <summary>
	/// Value is clamped only here. -1 can never equal a value in 0..1, so the first Update always
	/// rebuilds.
	/// </summary>
	protected void Awake()
	{
		Value = Mathf.Clamp(Value, 0f, 1f);
		_lastKnownValue = -1f;
		
		_sprite = GetComponent<tk2dSprite>();
		_meshFilter = GetComponent<MeshFilter>();
	}

	protected void Start()
	{
		Mesh mesh = _meshFilter.mesh;
		if (mesh != null)
		{
			// Treats vertices 0 and 1 as the bottom edge and 2 and 3 as the top edge of the quad.
			_meshHeightFull = mesh.vertices[2].y - mesh.vertices[0].y;
			_originalUVs = mesh.uv;
		}
	}

	protected void Update()
	{
		// Automatic rebuilding system
		if (_lastKnownValue != Value)
		{
			Rebuild();
		}
	}

	/// <summary>
	/// Needs Start to have stored the full height and original UVs first. Example: full height 4
	/// and Value 0.25 put the top edge 1 above the bottom.
	/// </summary>
	public void Rebuild()
	{
		if (_lastKnownValue != Value)
		{
			_lastKnownValue = Value;

			Mesh mesh = _meshFilter.mesh;
			Vector3[] verts = mesh.vertices;
			Vector2[] uvs = mesh.uv;
			Color[] colors = mesh.colors;

			// Recalculate vertices array
			verts[2].y = verts[0].y + _meshHeightFull * Value;
			verts[3].y = verts[0].y + _meshHeightFull * Value;

			// Recalculate UV array to cut off the quad
			uvs[2] = Vector2.Lerp(_originalUVs[0], _originalUVs[2], Value);
			uvs[3] = Vector2.Lerp(_originalUVs[1], _originalUVs[3], Value);

			// Recalculate color array
			colors[0] = colors[1] = BottomColor;
			colors[2] = colors[3] = TopColor;

			mesh.vertices = verts;
			mesh.uv = uvs;
			mesh.colors = colors;

			_meshFilter.mesh = mesh;
		}
	}
}
