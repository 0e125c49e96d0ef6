// Stands in for a 2D sprite toolkit plug-in's font: the font asset, and the font data whose character advances and line height size a text.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dFont : MonoBehaviour
{
}

public class tk2dFontData : MonoBehaviour
{
	public float lineHeight;
	/// <summary>The characters by code; a code past the end reads as character 0.</summary>
	public tk2dFontChar[] chars = new tk2dFontChar[0];
	/// <summary>When set, the characters come from charDict by code instead; a missing code reads as character 0.</summary>
	public bool useDictionary;
	public Dictionary<int, tk2dFontChar> charDict = new Dictionary<int, tk2dFontChar>();
}

[Serializable]
public class tk2dFontChar
{
	/// <summary>How far the pen moves on after this character, in unscaled text units.</summary>
	public float advance;
}
