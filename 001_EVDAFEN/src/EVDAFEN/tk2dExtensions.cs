using System.Linq;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Text layout on tk2d text meshes. Widths are in the mesh's units: a character is taken to
	/// be CharacterWidth wide at scale 1, the fonts' mean advance.
	/// </summary>
	public static class tk2dExtensions
	{
		private const float CharacterWidth = 0.6f;

		/// <summary>
		/// Breaks the text into lines of at most pWidth between words, then commits.
		/// </summary>
		public static void WordWrap(this tk2dTextMesh pTextMesh, float pWidth)
		{
			float characterWidth = CharacterWidth * Mathf.Abs(pTextMesh.scale.x);
			pTextMesh.text = pTextMesh.text.WordWrap(Mathf.Max(1, (int)(pWidth / characterWidth)));
			pTextMesh.Commit();
		}

		/// <summary>
		/// Narrows the text so its widest line fits pMaxWidth; text that fits gets its width back
		/// (the x scale of the y scale). The caller commits.
		/// </summary>
		public static void ScaleToFit(this tk2dTextMesh pTextMesh, float pMaxWidth)
		{
			Vector3 scale = pTextMesh.scale;
			float width = TextWidth(pTextMesh.text) * Mathf.Abs(scale.y);
			float fit = width > pMaxWidth ? pMaxWidth / width : 1f;
			scale.x = Mathf.Sign(scale.x) * Mathf.Abs(scale.y) * fit;
			pTextMesh.scale = scale;
		}

		/// <summary>
		/// Shrinks the whole text, keeping its proportions, until its widest line fits pMaxWidth.
		/// The caller commits.
		/// </summary>
		public static void ScaleToFitUniform(this tk2dTextMesh pTextMesh, float pMaxWidth)
		{
			float width = TextWidth(pTextMesh.text) * Mathf.Abs(pTextMesh.scale.x);
			if (width > pMaxWidth) {
				pTextMesh.scale = pTextMesh.scale * (pMaxWidth / width);
			}
		}

		/// <summary>
		/// Moves the label so that it and its icon (the label's first child, left or right of the
		/// text) are centred together on pCenter, in the parent's space.
		/// </summary>
		public static void CenterLabelAndIcon(this tk2dTextMesh pTextMesh, Vector3 pCenter)
		{
			Transform label = pTextMesh.transform;
			float width = TextWidth(pTextMesh.text) * Mathf.Abs(pTextMesh.scale.x);
			string anchor = pTextMesh.anchor.ToString();
			float left = anchor.EndsWith("Left") ? 0f : anchor.EndsWith("Right") ? -width : -width / 2f;
			float right = left + width;
			if (label.childCount > 0) {
				float iconX = label.GetChild(0).localPosition.x;
				left = Mathf.Min(left, iconX);
				right = Mathf.Max(right, iconX);
			}
			label.localPosition = pCenter - new Vector3((left + right) / 2f * label.localScale.x, 0f, 0f);
		}

		/// <summary>
		/// Shows the button's up sprite after its sprite names were changed.
		/// </summary>
		public static void RecalculateStateSprites(this tk2dButton pButton)
		{
			tk2dBaseSprite sprite = pButton.GetComponent<tk2dBaseSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName(pButton.buttonUpSprite);
		}

		/// <summary>
		/// The width of the widest line at scale 1.
		/// </summary>
		private static float TextWidth(string pText)
		{
			return string.IsNullOrEmpty(pText) ? 0f : pText.Split('\n').Max(line => line.Length) * CharacterWidth;
		}
	}
}
