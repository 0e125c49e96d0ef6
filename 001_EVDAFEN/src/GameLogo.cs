/*
 * Builds a centred quad at startup that shows the branding logo material. Its height is 20 times
 * the texture height divided by 1920, its width keeps the texture's aspect ratio, and both are
 * multiplied by Scale.
 */
using UnityEngine;
using EVDAFEN;

public class GameLogo : MonoBehaviour
{
    public float Scale = 1.0f;

    // Use this for initialization
	void Start()
	{
	    var mat = BrandingManifest<IcyTowerBranding>.Instance.LogoMaterial;
	    // For example, a 1920 by 960 texture gives a height of 10 units and a width of 20.
	    float size = 20.0f*mat.mainTexture.height/1920;
        var meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshRenderer.sharedMaterial = mat;
        var meshFilter = gameObject.AddComponent<MeshFilter>();
        meshFilter.sharedMesh = MakeMesh(size*mat.mainTexture.width/mat.mainTexture.height*Scale, size * Scale);
	}

	void Update()
	{
	
	}

    Mesh MakeMesh(float pWidth, float pHeight)
    {
        Mesh mesh = new Mesh();
        mesh.name = "Logo";
        mesh.Clear();

        float halfWidth = pWidth * 0.5f;
        float halfHeight = pHeight * 0.5f;

        // The corners run counter-clockwise from the bottom-left, centred on the origin, and the
        // UVs map the whole texture onto them.
        mesh.vertices = new Vector3[]
        {            
            new Vector3(-halfWidth, -halfHeight, 0),
            new Vector3(halfWidth, -halfHeight, 0),
            new Vector3(halfWidth, halfHeight, 0),
            new Vector3(-halfWidth, halfHeight, 0)
        };

        mesh.uv = new Vector2[]
        {            
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
        };

        // Two triangles that share the diagonal from corner 1 to corner 3 cover the quad.
        mesh.triangles = new int[]
        {
            0, 1, 3,
            1, 2, 3
        };

        mesh.Optimize();
        mesh.RecalculateBounds();

        return mesh;
    }
}
