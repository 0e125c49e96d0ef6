// Stands in for the engine's rendering types. Nothing is drawn: renderers, materials, shaders and
// textures only hold the values the code sets and reads.
namespace UnityEngine
{
	public enum TextureFormat { ARGB32 }

	public partial class Shader : Object
	{
	}

	public partial class Material : Object
	{
		public Shader shader;
		/// <summary>The order of drawing; the default is that of solid geometry.</summary>
		public int renderQueue = 2000;

		private Material()
		{
		}

		/// <summary>A material from the text of a shader, which is kept as the shader's name.</summary>
		public Material(string pShaderText)
		{
			shader = new Shader();
			shader.name = pShaderText;
		}

		public Material(Material pSource)
		{
			shader = pSource.shader;
			renderQueue = pSource.renderQueue;
			name = pSource.name;
		}
	}

	public partial class Renderer : Component
	{
		[SerializeField]
		private bool _enabled = true;
		[SerializeField]
		private Material _sharedMaterial;
		private bool _ownsMaterial;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>The material as it is, shared with every renderer that uses it.</summary>
		public Material sharedMaterial
		{
			get { return _sharedMaterial; }
			set { _sharedMaterial = value; _ownsMaterial = false; }
		}

		/// <summary>This renderer's own material: the first read replaces the shared one by a copy.</summary>
		public Material material
		{
			get
			{
				if (!_ownsMaterial && _sharedMaterial != null)
				{
					_sharedMaterial = new Material(_sharedMaterial);
					_ownsMaterial = true;
				}
				return _sharedMaterial;
			}
			set { _sharedMaterial = value; _ownsMaterial = true; }
		}
	}

	public partial class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		private Color[] _pixels;

		/// <summary>A blank placeholder, for art that has no file.</summary>
		private Texture2D() : this(0, 0, TextureFormat.ARGB32, false)
		{
		}

		public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipmap)
		{
			width = pWidth;
			height = pHeight;
			_pixels = new Color[pWidth * pHeight];
		}

		public void SetPixel(int pX, int pY, Color pColor)
		{
			if (pX >= 0 && pX < width && pY >= 0 && pY < height)
				_pixels[pY * width + pX] = pColor;
		}

		/// <summary>Nothing is uploaded: the pixels are already held.</summary>
		public void Apply()
		{
		}
	}

	public partial class Component
	{
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
	}

	public partial class GameObject
	{
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
	}
}
