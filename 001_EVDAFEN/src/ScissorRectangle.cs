/*
 * Camera component that limits drawing to Rectangle, given in normalized viewport units, while
 * keeping the picture where a full-screen camera would place it. Awake applies it, and OnPreCull
 * applies it again when Rectangle or Scale changes, in edit mode too. The static helpers set
 * camera.rect and then rebuild the projection so the smaller viewport shows only its slice of the
 * full view.
 */
using UnityEngine;

//This component creates a "scissor area" over the rendered game scene, only revealing the part of the game scene that resides within the defined rectangle.
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public sealed class ScissorRectangle : MonoBehaviour
{
    #region Variables (Public)
    public Rect Rectangle = new Rect(0, 0, 1, 1);
    [HideInInspector]
    public float Scale = 1f;
    #endregion


    #region Variables (Private)
    private Rect _lastSeenRectangle = new Rect(0, 0, 0, 0);
    private float _oldScale = 1f;
    #endregion


    #region Monobehaviour event handling
    private void Awake()
    {
        Refresh();
    }
    #endregion


    #region Static helpers

    public static void SetScissorRectangle(Camera pCamera, Rect pRectangle,float pScale)
    {
        // m converts x using Scale times the screen aspect, while y uses Scale alone. E.g. on a
        // 1920 by 1080 screen with Scale 1, m ≈ 1.78, so a rectangle x of 1 becomes 0.5 + 0.5 /
        // 1.78 ≈ 0.78.
        float m = pScale * Screen.width / Screen.height;

        Rect rect= new Rect(0.5f + (((pRectangle.x - 0.5f) / m)), 0.5f + ((pRectangle.y - 0.5f) / pScale), pRectangle.width / m, pRectangle.height / pScale);

        Rect sr = rect;

        // sr is the part of the rect inside the 0..1 viewport. Overhang past the left or bottom
        // edge is cut first, then the width and height are cut at the right and top; e.g. x −0.2
        // with width 0.5 gives x 0, width 0.3.
        if (sr.x < 0f)
        {
            sr.width += sr.x;
            sr.x = 0f;
        }
        if (sr.y < 0f)
        {
            sr.height += sr.y;
            sr.y = 0f;
        }
        sr.width = Mathf.Min(1f - sr.x, sr.width);
        sr.height = Mathf.Min(1f - sr.y, sr.height);

        // With the rect set to the whole screen and the projection reset, m1 is the projection of
        // the full view.
        pCamera.rect = new Rect(0f, 0f, 1f, 1f);
        pCamera.ResetProjectionMatrix();
        Matrix4x4 m1 = pCamera.projectionMatrix;
        pCamera.rect = rect;

        // m2 and m3 scale clip space by 1/width and 1/height and shift it, so the part of the full
        // view inside sr fills the viewport. E.g. sr x 0.5, width 0.5 gives clip x' = 2x − 1, so 0
        // maps to −1 and 1 maps to 1.
        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(1f / sr.width - 1f, 1f / sr.height - 1f, 0f), Quaternion.identity, new Vector3(1f / sr.width, 1f / sr.height, 1f));
        Matrix4x4 m3 = Matrix4x4.TRS(new Vector3(-sr.x * 2f / sr.width, -sr.y * 2f / sr.height, 0), Quaternion.identity, Vector3.one);
        pCamera.projectionMatrix = m3 * m2 * m1;
    }

    /// <summary>
    /// Same steps without the Scale and aspect conversion: pRectangle is used directly as the
    /// viewport rect.
    /// </summary>
    public static void SetScissorRectangle(Camera pCamera, Rect pRectangle)
    {
        Rect sr = pRectangle;

        if (sr.x < 0f)
        {
            sr.width += sr.x;
            sr.x = 0f;
        }
        if (sr.y < 0f)
        {
            sr.height += sr.y;
            sr.y = 0f;
        }
        sr.width = Mathf.Min(1f - sr.x, sr.width);
        sr.height = Mathf.Min(1f - sr.y, sr.height);

        pCamera.rect = new Rect(0f, 0f, 1f, 1f);
        // this will get the camera to recalculate its matrix next time we access it
        pCamera.ResetProjectionMatrix();

        Matrix4x4 m1 = pCamera.projectionMatrix;

        pCamera.rect = pRectangle;
        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(1f / sr.width - 1f, 1f / sr.height - 1f, 0f), Quaternion.identity, new Vector3(1f / sr.width, 1f / sr.height, 1f));
        Matrix4x4 m3 = Matrix4x4.TRS(new Vector3(-sr.x * 2f / sr.width, -sr.y * 2f / sr.height, 0), Quaternion.identity, Vector3.one);
        pCamera.projectionMatrix = m3 * m2 * m1;

    }
    #endregion


    #region Monobehaviour event handling
    private void OnPreCull()
    {
        // A zero or negative sized rectangle is not applied unless Scale has also changed.
        if ((_lastSeenRectangle != Rectangle && Rectangle.height > 0 && Rectangle.width > 0) || _oldScale != Scale)//only update if something's changed
        {
            Refresh();
        }
    }


    public void Refresh()
    {
        // camera is the attached Camera that RequireComponent ensures.
        SetScissorRectangle(camera, Rectangle, Scale);
        _oldScale = Scale;
        _lastSeenRectangle = Rectangle;
    }
    #endregion
}
