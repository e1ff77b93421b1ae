// Stand-in for the Unity engine (UnityEngine): materials, shaders, renderers, meshes, textures, particles, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}

namespace UnityEngine
{
	using UnityEngine.Rendering;

	/// <summary>Property ids by name, and the global shader values.</summary>
	public class Shader : Object
	{
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		internal static readonly Dictionary<int, float> s_GlobalFloats = new Dictionary<int, float>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader, made and kept on first request. Unity returns null for a
			// shader it can't find.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_Ids.TryGetValue(name, out id))
			{
				id = s_Ids.Count + 1;
				s_Ids[name] = id;
			}
			return id;
		}

		public static void SetGlobalFloat(int nameID, float value)
		{
			s_GlobalFloats[nameID] = value;
		}
	}

	/// <summary>Keeps shader, colour, texture and the float/colour properties set; draws nothing.</summary>
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		public Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			m_Floats = new Dictionary<int, float>(source.m_Floats);
			m_Colors = new Dictionary<int, Color>(source.m_Colors);
		}

		private Material()
		{
		}

		public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
	}

	public class MaterialPropertyBlock
	{
		public readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		public readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

		public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { m_Colors[nameID] = value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
	}

	/// <summary>
	/// material answers the renderer's own copy of the shared material, made on first use as in Unity.
	/// </summary>
	public class Renderer : Component
	{
		public bool m_Enabled = true;
		public Material[] m_Materials = new Material[1];
		public bool m_OwnsMaterials;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public MaterialPropertyBlock m_PropertyBlock;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
				m_OwnsMaterials = false;
			}
		}

		public Material material
		{
			get { return materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterial = value; m_OwnsMaterials = true; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_OwnsMaterials)
				{
					for (int i = 0; i < m_Materials.Length; i++)
					{
						if (m_Materials[i] != null)
						{
							m_Materials[i] = new Material(m_Materials[i]);
							m_Materials[i].name += " (Instance)";
						}
					}
					m_OwnsMaterials = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_OwnsMaterials = true; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			m_PropertyBlock = properties;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Mesh : Object
	{
		public List<Vector3> m_Vertices = new List<Vector3>();
		public List<Color> m_Colors = new List<Color>();
		public List<Vector2> m_UVs = new List<Vector2>();
		public List<int> m_Triangles = new List<int>();

		public void Clear()
		{
			m_Vertices.Clear();
			m_Colors.Clear();
			m_UVs.Clear();
			m_Triangles.Clear();
		}

		public void SetVertices(List<Vector3> inVertices) { m_Vertices = new List<Vector3>(inVertices); }
		public void SetColors(List<Color> inColors) { m_Colors = new List<Color>(inColors); }
		/// <summary>
		/// Only channel 0 is kept and other channels are ignored, where Unity stores the UVs of
		/// each channel.
		/// </summary>
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) m_UVs = new List<Vector2>(uvs); }
		/// <summary>
		/// The submesh index is ignored and one triangle list is kept, unlike Unity, which sets the
		/// triangles of that submesh.
		/// </summary>
		public void SetTriangles(List<int> triangles, int submesh) { m_Triangles = new List<int>(triangles); }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>With no mesh assigned, a new empty one is made and kept, as in Unity.</summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
				{
					sharedMesh = new Mesh();
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Texture : Object
	{
		public int m_Width;
		public int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3,
		RGBA32 = 4
	}

	/// <summary>Holds its size only: ReadPixels reads nothing (nothing is drawn); EncodeToPNG encodes its blank pixels at its size through BigGustave.</summary>
	public class Texture2D : Texture
	{
		public TextureFormat format;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			format = textureFormat;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			return BigGustave.PngBuilder.Create(m_Width, m_Height, format != TextureFormat.RGB24).Save();
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies nothing, unlike Unity, which draws source into dest (through mat in the overload
		/// below).
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public class ShaderVariantCollection : Object
	{
		/// <summary>
		/// Does nothing, where Unity prewarms the collection's shader variants.
		/// </summary>
		public void WarmUp()
		{
		}
	}

	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	/// <summary>
	/// Emits nothing; after Play (or activation, with playOnAwake) it is alive for duration + startLifetime seconds (scaled
	/// time), and after a Stop that lets particles finish, for startLifetime more at most.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem m_System;

			public bool enabled
			{
				get { return m_System.m_EmissionEnabled; }
				set { m_System.m_EmissionEnabled = value; }
			}
		}

		public float duration = 1f;
		public float startLifetime = 1f;
		public bool playOnAwake = true;
		public bool m_EmissionEnabled = true;

		[NonSerialized] private bool m_Playing;
		[NonSerialized] private double m_AliveUntil = double.NegativeInfinity;

		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

		public bool isPlaying { get { return m_Playing && Time.time < m_AliveUntil; } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.m_Playing = true;
				ps.m_AliveUntil = Time.time + ps.duration + ps.startLifetime;
			}
		}

		public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.m_Playing = false;
				ps.m_AliveUntil = stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear ? double.NegativeInfinity : Math.Min(ps.m_AliveUntil, Time.time + ps.startLifetime);
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				if (Time.time < ps.m_AliveUntil)
				{
					return true;
				}
			}
			return false;
		}

		private ParticleSystem[] Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
