/*
 * At start, treats the text mesh's current text as a language key and replaces it with the
 * translation. The result can be uppercased, then word-wrapped or scaled down to WordWrapWidth.
 * Text whose key has no translation is left unchanged. In the editor, the width limit is drawn as
 * a red wire box.
 */
using EVDAFEN;
using UnityEngine;

public class LocalizedText : MonoBehaviour 
{
    public bool ForceUppercase;
    public float WordWrapWidth;
    public WidthBehavior WidthExceededBehavior;

    public enum WidthBehavior
    {
        WordWrap,
        Scale
    }

    protected void Start()
    {
	    tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
        string translatedText;
	    if(textMesh != null && LanguageManager.Instance.TryGetText(textMesh.text, out translatedText))
	    {
            if(ForceUppercase)
            {
                textMesh.text = translatedText.ToUpper();
            }else
            {
                textMesh.text = translatedText;
            }
            // A width of zero or less turns off both wrapping and scaling.
            if(WordWrapWidth > 0)
            {
                if(WidthExceededBehavior == WidthBehavior.WordWrap)
                {
                    textMesh.WordWrap(WordWrapWidth);
                }else if(WidthExceededBehavior == WidthBehavior.Scale)
                {
                    textMesh.ScaleToFit(WordWrapWidth);
                }
            }
            textMesh.Commit();
	    }
    }

    private void OnDrawGizmos()
    {
        tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
        if(textMesh != null && WordWrapWidth > 0)
        {
            Gizmos.color = Color.red;
            Vector3 position = transform.position;
            // Moves the box centre by half the width so the box starts at a left anchor or ends at
            // a right anchor; centred anchors keep the object's position.
            if(textMesh.anchor == TextAnchor.LowerLeft || textMesh.anchor == TextAnchor.MiddleLeft || textMesh.anchor == TextAnchor.UpperLeft)
            {
                position.x += WordWrapWidth / 2.0f;
            }
            if(textMesh.anchor == TextAnchor.LowerRight || textMesh.anchor == TextAnchor.MiddleRight || textMesh.anchor == TextAnchor.UpperRight)
            {
                position.x -= WordWrapWidth / 2.0f;
            }
            Gizmos.DrawWireCube(position,new Vector3(WordWrapWidth,1,1));
        }
    }
}
