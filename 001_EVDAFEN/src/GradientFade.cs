/*
 * Draws a screen-aligned quad whose two colours blend across it in one of four directions. Its
 * corners are given in viewport coordinates of the first camera found for the object. Awake adds
 * its own MeshRenderer, MeshFilter, mesh and a material built from the inline alpha-blended
 * shader, then builds the quad. Rebuild runs again whenever the screen size changes or Alpha is
 * set, and BackgroundFade sets Alpha when both sit on one object.
 */
using EVDAFEN;
using UnityEngine;

public class GradientFade : MonoBehaviour
{
    private const string ShaderText = "Shader \"Sun shader\" {\n\t        Properties {}\n\t\t\tCategory {\n\t\t\t\tBindChannels {\n\t\t\t\t\tBind \"Color\", color\n\t\t\t\t\tBind \"Vertex\", vertex\n\t\t\t\t}\n\t\t        SubShader {\n\t\t\t\t\tTags { \"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\" }\n\t\t\t\t\tBlend SrcAlpha OneMinusSrcAlpha\n\t\t\t\t\tCull Off Lighting Off ZWrite Off Fog { Color (0,0,0,0) }\n\t\t            Pass {\n\t\t      \t    }\n\t\t        }\n\t        }\n\t\t}";

    public Vector2 TopLeftViewport;
    public Vector2 BottomRightViewport;
    public GradientDirections GradientDirection = GradientDirections.Down;

    public Color Color1;
    public Color Color2;

    private MeshRenderer _meshRenderer;
    private MeshFilter _meshFilter;

    private Mesh _mesh;
    private Material _material;

    private Vector2 _oldResolution = Vector2.zero;
    private float _masterAlpha = 1f;

    #region Public properties

    public float Alpha
    {
        get { return _masterAlpha; }
        set
        {
            _masterAlpha = value;
            Rebuild();
        }
    }

    #endregion

    #region Unity entry points

    void Awake()
    {
        _meshRenderer = gameObject.AddComponent<MeshRenderer>();
        _material = new Material(ShaderText);
        _meshRenderer.sharedMaterial = _material;

        _meshFilter = gameObject.AddComponent<MeshFilter>();

        _mesh = new Mesh();
        _meshFilter.mesh = _mesh;

        Rebuild();
    }

    void Update()
    {
        if (Screen.width != _oldResolution.x || Screen.height != _oldResolution.y)
            Rebuild();
    }

    #endregion


    void Rebuild()
    {
        // At alpha 0.01 or below the renderer is switched off and nothing is rebuilt.
        // _oldResolution is then left alone, so if the quad was never built, Update calls Rebuild
        // every frame until Alpha rises.
        renderer.enabled = _masterAlpha > 0.01f;
        if (!renderer.enabled)
            return;

        var vertices = new Vector3[4];
        var colors = new Color[4];
        var indices = new int[6];

        Camera camera = CameraUtility.GetFirstCameraFor(gameObject);
        float zDist = transform.position.z - camera.transform.position.z;

        // Subtracting the object's x and y turns the corners from world positions into offsets
        // from the object, since the mesh is drawn relative to its transform.
        var offset = new Vector3(-transform.position.x, -transform.position.y, 0);
        // With TopLeftViewport (0,1) and BottomRightViewport (1,0) the quad spans the whole view.
        Vector3 topLeft = camera.ViewportToWorldPoint(new Vector3(TopLeftViewport.x, TopLeftViewport.y, zDist)) + offset;
        Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(BottomRightViewport.x, BottomRightViewport.y, zDist)) + offset;

        vertices[0] = topLeft;
        vertices[1] = new Vector3(bottomRight.x, topLeft.y, topLeft.z);
        vertices[2] = bottomRight;
        vertices[3] = new Vector3(topLeft.x, bottomRight.y, bottomRight.z);

        var newColor1 = Color1;
        // Alpha scales each colour's own alpha, so 0.8 at an Alpha of 0.5 becomes 0.4.
        newColor1.a *= _masterAlpha;
        var newColor2 = Color2;
        newColor2.a *= _masterAlpha;

        // Corners run 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left. Down gives Color1 to
        // the top pair, Up to the bottom pair, Right to the left pair and Left to the right pair.
        colors[0] = (GradientDirection == GradientDirections.Down || GradientDirection == GradientDirections.Right) ? newColor1 : newColor2;
        colors[1] = (GradientDirection == GradientDirections.Down || GradientDirection == GradientDirections.Left) ? newColor1 : newColor2;
        colors[2] = (GradientDirection == GradientDirections.Up || GradientDirection == GradientDirections.Left) ? newColor1 : newColor2;
        colors[3] = (GradientDirection == GradientDirections.Up || GradientDirection == GradientDirections.Right) ? newColor1 : newColor2;

        // Two triangles, 0-2-1 and 0-3-2, cover the quad.
        indices[0] = 0;
        indices[1] = 2;
        indices[2] = 1;
        indices[3] = 0;
        indices[4] = 3;
        indices[5] = 2;

        _mesh.Clear(true);
        _mesh.vertices = vertices;
        _mesh.triangles = indices;
        _mesh.colors = colors;
        _meshFilter.mesh = _mesh;

        _oldResolution = new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// Each direction points from Color1 toward Color2. For example, Down is Color1 at the top
    /// fading to Color2 at the bottom.
    /// </summary>
    public enum GradientDirections
    {
        Up,
        Down,
        Right,
        Left
    }
}
