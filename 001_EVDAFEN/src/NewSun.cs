using UnityEngine;
using System.Collections;

/// <summary>
/// Runs in the editor too, so inspector edits redraw the mesh without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class NewSun : MonoBehaviour {
	public float Angle = 0f;

	public float RotationSpeed = 0f;

	public float MasterAlpha = 1f;

	private MeshRenderer _meshRenderer;

	private MeshFilter _meshFilter;

	private Mesh _mesh;

	private Material _material;

	private Vector3[] _vertices;

	private int[] _triangles;

	private Color[] _colors;

	private Vector2[] _uvs;

	private float _startAngle;

	private Ray _ray;

	private float _masterAlpha;

	// render elements

	public RenderTypes RenderType = RenderTypes.Blend;

	private RenderTypes _renderType;

	public float CenterSize = 1f;

	private float _centerSize ;

	public float TotalSize = 5f;

	private float _totalSize;

	public Vector2 Size = new Vector2(10, 0);

	private Vector2 _size;

	public bool Fullscreen = false;

	private bool _fullscreen = false;
	
	private Camera _myCamera;
	
	private float _distanceToMyCamera =0f;

	//Center
	public int CenterResolution = 20;
	private int _centerResolution = 0;

	public Vector3 CenterPosition = Vector3.zero;
	private Vector3 _centerPosition;

	public Color CenterColor = Color.white;
	private Color _centerColor;

	private float _angle;

	//Rays
	public int Rays = 10;
	private int _rays;

	public int RayResolution = 6;
	private int _rayResolution;

	public float RayOffset = -0.01f;
	private float _rayOffset;

	public float RayStartCoverage = 0.5f;
	private float _rayStartCoverage;

	public float RayEndCoverage = 0.5f;
	private float _rayEndCoverage;

	public Color RayStartColor = new Color(1, 1, 1, 0.8f);
	private Color _rayStartColor;

	public Color RayEndColor = new Color(1, 1, 1, 0);
	private Color _rayEndColor;

	public enum RenderTypes {
		None,
		Blend,
		Additive,
		Multiply
	}

	private int _layer;

	//Fading
	private float _fadeStartTime = -1;
	private float _fadeEndTime = -1;
	private float _fadeStartAlpha;
	private float _fadeEndAlpha;

	private Bounds _bounds = new Bounds(Vector3.zero, Vector3.one);

	/// <summary>
	/// Bounds to be used
	/// </summary>
	private Vector2 _boundsExtents = Vector2.zero;

	/// <summary>
	/// Forces a full array allocation once, since the cached fields start at their defaults and may
	/// not differ from the public ones.
	/// </summary>
	void Start() {
		Redraw(true);
	}

	void CreateMesh() {
		if (_meshRenderer == null){
			//Check if the mesh renderer is attached to the game object
			_meshRenderer = GetComponent<MeshRenderer>();
			//If not create it
			if (_meshRenderer == null){
				_meshRenderer = gameObject.AddComponent<MeshRenderer>();
			}
		}
		
		if (_material == null) {
			//Create the material based on the apropriate shader
			_material = new Material(GetShader());
			
			//Assign the material to the renderer
			_meshRenderer.sharedMaterial = _material;
		}
		
		if (_meshFilter == null){
			//Check if the mesh filter is attached to the game object
			_meshFilter = GetComponent<MeshFilter>();
			//If not create it
			if (_meshFilter == null){
				_meshFilter = gameObject.AddComponent<MeshFilter>();
			}
		}

		if (_mesh == null){
			_mesh = new Mesh();
			_mesh.MarkDynamic();
		} else{
			// In edit mode the mesh data is kept rather than destroyed immediately, because the
			// editor still holds the mesh between redraws.
			bool queueDestroy = Application.isEditor && !Application.isPlaying;
			_mesh.Clear(!queueDestroy);
		}
	}

	void Update() {		
		// Some work for our animation controls
		Angle += RotationSpeed * Time.deltaTime;

		//Handle sun alpha fading
		if (_fadeStartTime >= 0){
			// Once the fade window ends, the fade is switched off and the exact target alpha is
			// applied so no rounding is left over.
			if (Time.time >= _fadeEndTime){
				_fadeStartTime = -1;
				OnUpdateSunAlpha(_fadeEndAlpha);
			} else if (Time.time >= _fadeStartTime){
				// Linear blend across the window; for example a 2 second fade that is 0.5 s in
				// gives t = 0.25, so alpha = 0.25 * end + 0.75 * start.
				float t = (Time.time - _fadeStartTime) / (_fadeEndTime - _fadeStartTime);
				OnUpdateSunAlpha((t * _fadeEndAlpha) + ((1 - t) * _fadeStartAlpha));
			} else {
				// A start time still in the future is not expected, so the fade is dropped and
				// alpha is not touched.
				_fadeStartTime = -1;
			}
		}

		// Nothing is rebuilt while the sun is nearly transparent or off screen, so inspector
		// changes made then only apply once it is visible again.
		if (MasterAlpha <= 0.05f || renderer == null || !renderer.enabled || !renderer.isVisible){
			return;
		}

		//Constraints
		CenterSize = Mathf.Abs(CenterSize);
		// At least three center points are needed to close the fan, and the caps keep the vertex
		// count bounded.
		CenterResolution = Mathf.Clamp(CenterResolution, 3, 128);
		MasterAlpha = Mathf.Clamp01(MasterAlpha);
		Rays = Mathf.Clamp(Rays, 1, 64);
		// A ray needs two steps or more, because the angle step divides by RayResolution - 1.
		RayResolution = Mathf.Clamp(RayResolution, 2, 64);
		RayStartCoverage = Mathf.Clamp01(RayStartCoverage);
		RayEndCoverage = Mathf.Clamp01(RayEndCoverage);

		//On changes?
		bool hasChanged = false;
		// Only changes to counts reallocate the arrays; every other change rewrites the existing
		// ones in place.
		var hasArraysChanged = false;

		//Fullscreen - on position change
		if (Fullscreen && _myCamera != null){
			var dist = Vector3.Distance(transform.position, _myCamera.transform.position);
			// The cached distance is not updated here; SetupFullscreen refreshes it during the
			// redraw this change triggers.
			if (_distanceToMyCamera != dist){
				hasChanged = true;
			}
		}

		if (_centerSize != CenterSize) {
			_centerSize = CenterSize;
			hasChanged = true;
		}
		if (_totalSize != TotalSize) {
			_totalSize = TotalSize;
			hasChanged = true;
		}
		if (_size != Size){
			_size = Size;
			hasChanged = true;
		}
		
		if (_fullscreen != Fullscreen){
			_fullscreen = Fullscreen;
			hasChanged = true;
		}

		//Center resolution
		if (_centerResolution != CenterResolution){
			_centerResolution = CenterResolution;
			hasChanged = true;
			hasArraysChanged = true;
		}

		if (_centerPosition != CenterPosition){
			_centerPosition = CenterPosition;
			hasChanged = true;
		}
				
		if(_centerColor != CenterColor) {
			_centerColor = CenterColor;
			hasChanged = true;
		}
		
		if (_layer != gameObject.layer){
			_layer = gameObject.layer;
			hasChanged = true;
		}

		//Angle
		if (_angle != Angle){
			_angle = Angle;
			hasChanged = true;
		}

		//Rays
		if (_rays != Rays) {
			_rays = Rays ;
			hasChanged = true ;
			hasArraysChanged = true ;
		}

		if (_rayResolution != RayResolution) {
			_rayResolution = RayResolution ;
			hasChanged = true ;
			hasArraysChanged = true ;
		}
		
		if (_rayStartCoverage != RayStartCoverage) {
			_rayStartCoverage = RayStartCoverage ;
			hasChanged = true ;
		}
		
		if (_rayEndCoverage != RayEndCoverage) {
			_rayEndCoverage = RayEndCoverage ;
			hasChanged = true ;
		}
		
		if (_rayStartColor != RayStartColor){
			_rayStartColor = RayStartColor ;
			hasChanged = true ;
		}

		if (_rayEndColor != RayEndColor){
			_rayEndColor = RayEndColor ;
			hasChanged = true ;
		}
		
		if (_rayOffset != RayOffset){
			_rayOffset = RayOffset ;
			hasChanged = true ;
		}

		//Something changed?
		if (hasChanged){
			// Every cached field is synced above before the redraw, so the same values will not
			// trigger another rebuild next frame.
			Redraw(hasArraysChanged);
		}
	}

	public void Redraw(bool hasArraysChanged){
		//Create the mesh
		CreateMesh();

		var numberOfVertices = 0;
		var numberOfTriangles = 0;

		//Vertices changed?
		if (_vertices == null || hasArraysChanged){
			// Sizes must match what the loops below write: for example CenterResolution 20, Rays
			// 10 and RayResolution 6 give 21 + 120 = 141 vertices.
			numberOfVertices = GetNumberOfVertices();
			_vertices = new Vector3[numberOfVertices];
		}

		//Triangles changed?
		if (_triangles == null || hasArraysChanged){
			numberOfTriangles = GetNumberOfTriangles();
			_triangles = new int[numberOfTriangles];
		}

		//Colors changed?
		if (_colors == null || hasArraysChanged){
			_colors = new Color[_vertices.Length];
		}

		//Uvs changed?
		if (_uvs == null || hasArraysChanged){
			_uvs = new Vector2[_vertices.Length];
		}

		//Lets build the triangles and colors for the center of the sun

		//Angle per triangle in radians
		var angle = ((360f / CenterResolution) * Mathf.Deg2Rad);

		//First vertex is the center of the sun
		_vertices[0] = GetPoint(0, 0);
		_colors[0] = CenterColor;

		//Time to build the triangles and colors
		for(var k = 0 ; k < CenterResolution ; k++) {
			//Vertices
			_vertices[k + 1] = GetPoint(angle * k, CenterSize);
			_colors[k + 1] = CenterColor;

			//Add triangle between two vertices
			if (k < CenterResolution - 1){
				// Each center triangle fans from vertex 0 to two neighbouring rim vertices; the
				// last one wraps back to vertex 1 to close the disc.
				AddTriangles(k * 3, 0, k + 2, k + 1);
			} else {
				AddTriangle(k * 3, 0, 1, k + 1);
			}
		}

		//Get full screen bounds for the sun?
		if (Fullscreen){
			SetupFullscreen();
		} else {
			//The bounds must be adjusted according to center position 
			_boundsExtents = new Vector2((Size.x / 2), Angle == 0 ? (Size.y / 2) : (Size.y / 2));
			_bounds.center = Vector3.zero;
		}

		//Lets process the rays

		//Variables for keeping track on the vertex / triangle building
		var vertexPos = CenterResolution + 1;
		// Ray data starts right after the center: vertex index CenterResolution + 1, triangle
		// index CenterResolution * 3.
		var trianglePos = CenterResolution * 3;

		//Radians per Ray
		var rayAngle = (360f / Rays) * Mathf.Deg2Rad;

		//Start and end coverage angles
		var startCoverageAngle = rayAngle * RayStartCoverage;
		var endCoverageAngle = rayAngle * RayEndCoverage;

		//Loop through each ray
		for(int i = 0 ; i < Rays ; i++){
			var startVertexPos = vertexPos;

			for(var j = 0 ; j < RayResolution ; j++){
				//Calculate angles for each step
				var a = (rayAngle * i) - (startCoverageAngle / 2f) + ((startCoverageAngle * j) / (RayResolution - 1));
				var b = (rayAngle * i) - (endCoverageAngle / 2) + ((endCoverageAngle * j) / (RayResolution - 1));

				//Set the points based on a and b angles
				_vertices[vertexPos] = GetPoint(a, CenterSize);

				//Get the gradient color based on the real distance
				float distance;
				_vertices[vertexPos + 1] = GetPoint(b, TotalSize, out distance);

				_colors[vertexPos] = RayStartColor;
				// The color fades over the ray's length after clipping, from CenterSize out, so rays
				// cut short by the bounds keep more of the start color.
				_colors[vertexPos + 1] = Color.Lerp(RayStartColor, RayEndColor, TotalSize > CenterSize ? (distance - CenterSize) / (TotalSize - CenterSize) : 1f);

				//Advance position
				vertexPos += 2;
			}

			for(var m = 0 ; m < RayResolution - 1 ; m++){
				//Add triangles for the ray
				AddTriangles(trianglePos, startVertexPos, startVertexPos + 2, startVertexPos + 1);
				// Each step joins two inner/outer vertex pairs into a quad made of two triangles.
				AddTriangles(trianglePos + 3, startVertexPos + 1, startVertexPos + 2, startVertexPos + 3);

				//Give a jump of 6 for the next four triangles
				trianglePos += 6;
				startVertexPos += 2;
			}

		}

		// Vertices are assigned before triangles so the triangle indices always fall within the
		// vertex array.
		_mesh.vertices = _vertices;
		_mesh.triangles = _triangles;
		_mesh.colors = _colors;
		_meshFilter.mesh = _mesh;
	}

	void AddTriangles(int position, int a, int b, int c){
		_triangles[position] = a;
		_triangles[position + 1] = b;
		_triangles[position + 2] = c;
	}

	int AddVertex(int count, Vector3 v, Color c){
		_vertices[count] = v;
		_colors[count] = c;
		return count + 1;
	}

	int AddTriangle(int count, int a, int b, int c){
		_triangles[count] = a;
		_triangles[count + 1] = b;
		_triangles[count + 2] = c;
		return count + 3;
	}

	/// <summary>
	/// Gets the number of vertices used for drawing
	/// </summary>
	///
	/// <returns>The number of vertices</returns>
	private int GetNumberOfVertices() {
		var numberOfVertices = 0;
		
		//Center
		numberOfVertices += CenterResolution + 1;
		
		//Rays
		numberOfVertices += RayResolution * 2 * Rays;
				
		return numberOfVertices;
	}
	
	/// <summary>
	/// Gets the number of triangles to be created for drawing
	/// </summary>
	/// 
	/// <returns>The number of triangles</returns>
	private int GetNumberOfTriangles(){
		var numberOfTriangles = 0;
		
		//Center
		numberOfTriangles += CenterResolution;
		
		//Rays
		numberOfTriangles += (RayResolution - 1) * 2 * Rays;
				
		return numberOfTriangles * 3;
	}

	/// <summary>
	/// Gets the point referenced in the given angle and distance
	/// </summary>
	/// 
	/// <param name="a">Angle to be considered</param>
	/// <param name="d">Distance to be considered</param>
	/// <param name="realD">The real distance - considering the given bounds</param>
	/// 
	/// <returns>The point referenced</returns>
	private Vector3 GetPoint(float a, float d, out float realD){
		//No distance for center of the circle
		if (d == 0f) {
			realD = d;
			return CenterPosition;
		}

		//Calculate axis angle
		var alpha = a + ((Angle) * Mathf.Deg2Rad);
		
		//Get the cos and the sin from the a angle
		var cosa = Mathf.Cos(alpha);
		var sina = Mathf.Sin(alpha);
		
		//Take in consideration the extension of the bounds on the axis
		//Issue: because we should consider the center position, sometimes
		//one of the positions may be negative
		if (_boundsExtents.x != 0f && _boundsExtents.y != 0f){
			if (cosa != 0f){
				// Shortens d so the point stays inside the box around _bounds.center with half size
				// _boundsExtents; both extents must be non-zero for this clipping to apply.
				d = Mathf.Min(d, Mathf.Abs((_boundsExtents.x - (Mathf.Sign(cosa) * (CenterPosition.x - _bounds.center.x)))/ cosa));
			}
			
			if (sina != 0f) {
				d = Mathf.Min(d, Mathf.Abs((_boundsExtents.y - (Mathf.Sign(sina) * (CenterPosition.y - _bounds.center.y))) / sina));
			}
		}

		//Make the real distance match d 
		realD = d;

		return new Vector3(CenterPosition.x + cosa * d,
		                  (sina * d) + CenterPosition.y, 0);
	}

	/// <summary>
	/// Gets the point referenced in the given angle and distance
	/// </summary>
	/// 
	/// <param name="a">Angle to be considered</param>
	/// <param name="d">Distance to be considered</param>
	/// 
	/// <returns>The point referenced</returns>
	private Vector3 GetPoint(float a, float d){			
		// The out value goes into d itself, so the clipped distance is thrown away.
		return GetPoint(a, d, out d);
	}

	/// <summary>
	/// Gets the shader code. Taken from Trail Renderer shader
	/// </summary>
	/// 
	/// <returns>The shader code referenced</returns>
	string GetShader() {
return @"Shader ""Sun shader"" {
	        Properties { 
				_Color (""Main Color"", Color) = (1,1,1,1) 
				_MainTex (""Base (RGB)"", 2D) = ""white""
			}

	        Category {
				BindChannels {
					Bind ""Color"", color
					Bind ""Vertex"", vertex
				}

		        SubShader {
					Tags { ""Queue""=""Transparent"" ""IgnoreProjector""=""True"" ""RenderType""=""Transparent"" }
					Blend SrcAlpha OneMinusSrcAlpha
					Cull Off Lighting Off ZWrite Off Fog { Color (0,0,0,0) }
			   		Color [_Color]
					
		            Pass {
						SetTexture [_MainTex] {
				            constantColor [_Color]
				            Combine primary * constant
				         }
		      	    }
		        }
	        }
		}";
	}
	
	/// <summary>
	/// Sets the bounds according to the camera that will display this sun
	/// </summary>
	void SetupFullscreen(){
		//Get the camera that will display
		_myCamera = GetRenderingCamera();
		// Without a camera that shows this layer the bounds stay as they were.
		if (_myCamera == null){
			return;
		}

		//Calculate distance from the camera
		_distanceToMyCamera = Vector3.Distance(transform.position, _myCamera.transform.position);
		
		//Get the middle of the screen for the distance
		var middleScreen = _myCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, _distanceToMyCamera));
		
		//Define boundaries
		var min = _myCamera.ScreenToWorldPoint(new Vector3(0, 0, _distanceToMyCamera));
		var max = _myCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, _distanceToMyCamera));

		//Get size
		var width = max.x - min.x;
		var height =  max.y - min.y;

		//Adjust bounds to meet width
		_bounds.size = new Vector3(width, height, 999);
		_boundsExtents = new Vector2(width / 2, height / 2);
		
		//And we use the middle of the screen for center
		_bounds.center = transform.InverseTransformPoint(middleScreen);
	}
	
	/// <summary>
	/// Gets the rendering camera that is taking this sun in consideration
	/// </summary>
	/// 
	/// <returns>The camera that is rendering this sun</returns>
	Camera GetRenderingCamera(){
		Camera cam = null;
		//Some found?
		foreach(var c in Camera.allCameras){
			// Takes the first camera whose culling mask includes this object's layer; null if no
			// camera does.
			if ((c.cullingMask & (1 << gameObject.layer)) > 0){
				cam = c;
				break;
			}
		}
		
		return cam;
	}

	/// <summary>
	/// Fades the sun Alpha according to the given value
	/// This value automatically adjusts the renderer to false
	/// for value of 0.05f or less and set true for values greater
	/// than 0.05f
	/// </summary>
	///
	/// <param name="pValue">New alpha</param>
	void OnUpdateSunAlpha(float pValue){
		if (pValue != MasterAlpha){
			if (_material != null){
				// The renderer is turned off at 0.05 or below, the same threshold at which Update
				// stops redrawing.
				renderer.enabled = pValue > 0.05f;
				_material.color = new Color(_material.color.r, _material.color.g, _material.color.b, pValue);
			}
			
			MasterAlpha = pValue;
		}
	}
	
	/// <summary>
	/// Fades quickly out the sun
	/// </summary>
	public void FadeOut(float pTime){
		// A zero or negative time sets the alpha at once instead of starting a fade.
		if (pTime > 0) {
			_fadeStartTime = Time.time;
			_fadeEndTime = _fadeStartTime + pTime;
			
			_fadeStartAlpha = MasterAlpha;
			_fadeEndAlpha = 0;
		} else {
			OnUpdateSunAlpha(0f);
		}
	}
	
	/// <summary>
	/// Fades quickly in the sun
	/// </summary>
	/// 
	/// <param name="pTime">Time in seconds</param>
	public void FadeIn(float pTime){
		if (pTime > 0) {
			_fadeStartTime = Time.time;
			_fadeEndTime = _fadeStartTime + pTime;
			
			_fadeStartAlpha = MasterAlpha;
			_fadeEndAlpha = 1f;
		} else {
			OnUpdateSunAlpha(1f);
		}
	}
}
