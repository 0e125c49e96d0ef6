// Stands in for a 2D sprite toolkit plug-in's text mesh: a text in a font with colours, anchor, scale and a character limit; there is no mesh to draw, but
// its renderer is there to be turned off.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public tk2dFontData font;
	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Color _color = Color.white;
	[SerializeField]
	private Color _color2 = Color.white;
	[SerializeField]
	private TextAnchor _anchor = TextAnchor.LowerLeft;
	[SerializeField]
	private Vector3 _scale = Vector3.one;
	[SerializeField]
	private int _maxChars = 16;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>The colour at the foot of the letters when they are shaded top to bottom.</summary>
	public Color color2
	{
		get { return _color2; }
		set { _color2 = value; }
	}

	public TextAnchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int maxChars
	{
		get { return _maxChars; }
		set { _maxChars = value; }
	}

	/// <summary>Rebuilds the mesh from the text and settings set since the last commit; nothing is drawn here.</summary>
	public void Commit()
	{
	}

	/// <summary>The size (width, height) this mesh would give the string: the widest line's advances and the line heights, times the scale.</summary>
	public Vector2 GetMeshDimensionsForString(string pText)
	{
		float width = 0f;
		float lineWidth = 0f;
		int lines = 1;
		foreach (char c in Cut(pText))
		{
			if (c == '\n')
			{
				lines++;
				lineWidth = 0f;
				continue;
			}
			lineWidth += GetChar(c).advance;
			width = Mathf.Max(width, lineWidth);
		}
		return new Vector2(width * _scale.x, lines * font.lineHeight * _scale.y);
	}

	private string Cut(string pText)
	{
		int count = 0;
		for (int i = 0; i < pText.Length; i++)
		{
			if (pText[i] != '\n' && ++count > _maxChars)
				return pText.Substring(0, i);
		}
		return pText;
	}

	private tk2dFontChar GetChar(char pCode)
	{
		tk2dFontChar found;
		if (font.useDictionary)
			return font.charDict.TryGetValue(pCode, out found) ? found : font.charDict[0];
		return font.chars[pCode < font.chars.Length ? pCode : 0];
	}
}
