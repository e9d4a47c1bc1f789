// Stand-in for the Unity engine (UnityEngine): renderers, meshes, materials, shaders, textures, cameras, lights and particles; they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// A renderer without a material gets a blank one on first use.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					material = new Material((Shader)null);
				}
				return m_Materials[0];
			}
			set
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[1];
				}
				m_Materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
		}

		internal bool m_Visible;

		// After LateUpdate: a renderer that an enabled camera comes to see (or no longer sees) tells its object's scripts,
		// and one in view is told each frame that it is about to be drawn.
		internal static void Frame()
		{
			List<Camera> cameras = new List<Camera>();
			List<Renderer> renderers = new List<Renderer>();
			foreach (GameObject go in GameObject.All())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				Camera camera = go.GetComponent<Camera>();
				if (camera != null && camera.enabled)
				{
					cameras.Add(camera);
				}
				renderers.AddRange(go.GetComponents<Renderer>());
			}
			foreach (Renderer renderer in renderers)
			{
				bool visible = renderer.enabled && cameras.Exists(camera => (camera.m_CullingMask & (1 << renderer.gameObject.layer)) != 0 && camera.Sees(Centre(renderer)));
				if (visible != renderer.m_Visible)
				{
					renderer.m_Visible = visible;
					renderer.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
				if (visible)
				{
					renderer.gameObject.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// What a renderer draws stands around its object's collider where it has one (a zombie's body
		// above its feet), else at its object.
		static Vector3 Centre(Renderer renderer)
		{
			Collider collider = renderer.GetComponent<Collider>();
			if (collider == null)
			{
				return renderer.transform.position;
			}
			Vector3 min, max;
			collider.WorldBounds(out min, out max);
			return (min + max) * 0.5f;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] m_Positions = new Vector3[0];
		internal float m_StartWidth = 1f;
		internal float m_EndWidth = 1f;

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			m_StartWidth = start;
			m_EndWidth = end;
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh mesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
		}
	}

	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_Uv = new Vector2[0];

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); }
		}

		// Setting the triangles leaves one sub-mesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set { m_SubMeshes = new List<int[]> { (int[])value.Clone() }; }
		}

		public int subMeshCount { get { return m_SubMeshes.Count; } }

		public int[] GetTriangles(int submesh)
		{
			return (int[])m_SubMeshes[submesh].Clone();
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		// A blank shader named after what is asked for; the same name gives the same shader.
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public void SetFloat(string propertyName, float value)
		{
			m_Floats[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			m_Vectors[propertyName] = vector;
		}
	}

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public sealed class Texture2D : Texture
	{
		private readonly Color[] m_Pixels;
		private readonly TextureFormat m_Format;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Format = format;
			m_Pixels = new Color[width * height];
		}

		// Coordinates wrap around (the default repeat mode).
		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}
			x = ((x % m_Width) + m_Width) % m_Width;
			y = ((y % m_Height) + m_Height) % m_Height;
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		// Uploads to the graphics card in the engine; there is none here.
		public void Apply()
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			throw new NotImplementedException("Texture2D.ReadPixels");
		}

		// A PNG file of the pixels, top row first (row 0 of the texture is the bottom).
		public byte[] EncodeToPNG()
		{
			bool alpha = m_Format != TextureFormat.RGB24;
			int channels = alpha ? 4 : 3;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + m_Width * channels];
				for (int y = m_Height - 1; y >= 0; y--)
				{
					for (int x = 0; x < m_Width; x++)
					{
						Color c = m_Pixels[y * m_Width + x];
						int o = 1 + x * channels;
						row[o] = ToByte(c.r);
						row[o + 1] = ToByte(c.g);
						row[o + 2] = ToByte(c.b);
						if (alpha)
						{
							row[o + 3] = ToByte(c.a);
						}
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)m_Width);
			WriteBigEndian(header, 4, (uint)m_Height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			WriteBigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			WriteBigEndian(chunk, 8 + data.Length, Crc32.Compute(chunk, 4, 4 + data.Length));
			png.Write(chunk, 0, chunk.Length);
		}
	}

	// CRC-32 (the zip/PNG one), for PNG chunks and Animator.StringToHash.
	internal static class Crc32
	{
		private static readonly uint[] s_Table = MakeTable();

		private static uint[] MakeTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}

		internal static uint Compute(byte[] data, int offset, int count)
		{
			uint c = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
			{
				c = s_Table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			}
			return c ^ 0xFFFFFFFFu;
		}
	}

	public class Font : Object
	{
	}

	public class Camera : Behaviour
	{
		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.All())
				{
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}

		// A perspective camera at its transform, looking along its forward axis, over the whole screen;
		// or orthographic (a UI camera), m_OrthographicSize world units from the centre to the top.
		internal float m_FieldOfView = 60f;
		internal float m_NearClipPlane = 0.3f;
		internal bool m_Orthographic;
		internal float m_OrthographicSize = 5f;
		// The layers it draws (the inspector's culling mask; all by default).
		internal int m_CullingMask = -1;

		private float TanHalfHeight { get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }
		private float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// Screen pixels from the bottom left; z is the distance in front of the camera.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ToViewport(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (m_Orthographic)
			{
				return new Ray(transform.position + transform.rotation * ViewportToLocal(position, m_NearClipPlane), transform.rotation * Vector3.forward);
			}
			Vector3 direction = transform.rotation * ViewportToLocal(position, 1f);
			return new Ray(transform.position + direction * m_NearClipPlane, direction);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewportToLocal(ToViewport(position), position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (!m_Orthographic && Math.Abs(local.z) < 1e-6f)
			{
				return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
			}
			float half = m_Orthographic ? m_OrthographicSize : local.z * TanHalfHeight;
			float x = local.x / (half * Aspect);
			float y = local.y / half;
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
		}

		// In the view: on the screen, and in front of the near plane for a perspective camera.
		internal bool Sees(Vector3 position)
		{
			Vector3 p = WorldToScreenPoint(position);
			return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height && (m_Orthographic || p.z >= m_NearClipPlane);
		}

		private static Vector3 ToViewport(Vector3 screen)
		{
			return new Vector3(screen.x / Math.Max(Screen.width, 1), screen.y / Math.Max(Screen.height, 1), screen.z);
		}

		private Vector3 ViewportToLocal(Vector3 viewport, float depth)
		{
			float half = m_Orthographic ? m_OrthographicSize : TanHalfHeight * depth;
			return new Vector3((viewport.x * 2f - 1f) * half * Aspect, (viewport.y * 2f - 1f) * half, depth);
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public sealed class ParticleSystem : Component
	{
		internal bool m_IsPlaying;

		public Color startColor { get; set; } = Color.white;

		public void Play()
		{
			m_IsPlaying = true;
		}

		public void Stop()
		{
			m_IsPlaying = false;
		}
	}
}
