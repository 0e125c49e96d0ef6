using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Text layout on tk2d text meshes, measured with the mesh's font and scale.
	/// </summary>
	public static class tk2dExtensions
	{
		/// <summary>
		/// Breaks each line of the text between words so that no line is wider than pWidth (a word
		/// wider than that gets a line of its own), then commits.
		/// </summary>
		public static void WordWrap(this tk2dTextMesh pTextMesh, float pWidth)
		{
			var lines = new List<string>();
			foreach (string paragraph in pTextMesh.text.Split('\n')) {
				string line = "";
				foreach (string word in paragraph.Split(' ')) {
					string longer = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && pTextMesh.GetMeshDimensionsForString(longer).x > pWidth) {
						lines.Add(line);
						line = word;
					} else {
						line = longer;
					}
				}
				lines.Add(line);
			}
			pTextMesh.text = string.Join("\n", lines);
			pTextMesh.Commit();
		}

		/// <summary>
		/// Narrows the text so that it fits pMaxWidth; text that fits gets its full width back (the
		/// x scale of the y scale). The caller commits.
		/// </summary>
		public static void ScaleToFit(this tk2dTextMesh pTextMesh, float pMaxWidth)
		{
			Vector3 scale = pTextMesh.scale;
			float width = pTextMesh.GetMeshDimensionsForString(pTextMesh.text).x / scale.x * Mathf.Abs(scale.y);
			scale.x = Mathf.Sign(scale.x) * Mathf.Abs(scale.y) * (width > pMaxWidth ? pMaxWidth / width : 1f);
			pTextMesh.scale = scale;
		}

		/// <summary>
		/// Shrinks the whole text, keeping its proportions, until it fits pMaxWidth. The caller
		/// commits.
		/// </summary>
		public static void ScaleToFitUniform(this tk2dTextMesh pTextMesh, float pMaxWidth)
		{
			float width = Mathf.Abs(pTextMesh.GetMeshDimensionsForString(pTextMesh.text).x);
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
			float width = Mathf.Abs(pTextMesh.GetMeshDimensionsForString(pTextMesh.text).x);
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
	}
}
