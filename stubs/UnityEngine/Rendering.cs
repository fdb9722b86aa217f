// Plain stand-in for the Unity engine's rendering (renderers, meshes, materials, textures, cameras, lights), there so the game's scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum LightShadows { None, Hard, Soft }

	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		// Gives the renderer its own copy of each material it does not own yet.
		void Instance() {
			// A copy keeps the source's name, where Unity appends " (Instance)" to it.
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null && m_Materials[i].owner != this) m_Materials[i] = new Material(m_Materials[i]) { owner = this };
		}
		static Material[] Copy(Material[] a) => a == null ? new Material[0] : (Material[])a.Clone();
		void SetFirst(Material m) {
			if (m_Materials.Length == 0) m_Materials = new Material[1];
			m_Materials[0] = m;
		}
		public Material material {
			get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set => SetFirst(value);
		}
		public Material[] materials { get { Instance(); return Copy(m_Materials); } set => m_Materials = Copy(value); }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => SetFirst(value); }
		public Material[] sharedMaterials { get => Copy(m_Materials); set => m_Materials = Copy(value); }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component {
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		public Mesh mesh { get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; } set => m_Mesh = value; }
	}

	public class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		/// <summary>
		/// Only vertex positions are merged and mergeSubMeshes is ignored; Unity's CombineMeshes
		/// also merges triangles, normals, UVs and submeshes.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
			var all = new List<Vector3>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				foreach (Vector3 v in c.mesh.m_Vertices) all.Add(useMatrices ? c.transform.MultiplyPoint3x4(v) : v);
			}
			m_Vertices = all.ToArray();
		}
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader, made on first request and then reused; Unity's Shader.Find
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) {
			if (name == null) return null;
			if (!s_Found.TryGetValue(name, out Shader s) || s == null) s_Found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		[NonSerialized] internal Renderer owner;
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
			foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
		}
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; else m_Colors[name] = value; }
		public Color GetColor(string name) => name == "_Color" ? color : m_Colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture {
		readonly Color[] m_Pixels;
		public Texture2D(int width, int height) {
			this.width = width; this.height = height;
			m_Pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
		}
		int Coord(int c, int size) {
			if (size <= 0) return 0;
			switch (wrapMode) {
				case TextureWrapMode.Clamp: return Math.Min(Math.Max(c, 0), size - 1);
				default: return ((c % size) + size) % size;
			}
		}
		public void SetPixel(int x, int y, Color color) {
			if (m_Pixels.Length == 0) return;
			m_Pixels[Coord(y, height) * width + Coord(x, width)] = color;
		}
		public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? new Color(0, 0, 0, 0) : m_Pixels[Coord(y, height) * width + Coord(x, width)];
		/// <summary>
		/// Unity uploads the changed pixels to the GPU here; in this stub GetPixel reads the array
		/// directly, so the call does nothing.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		/// <summary>
		/// Allocates nothing and always reports success.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Sprite : Object { }

	public class Gradient { }

	public class Camera : Behaviour {
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] RenderTexture m_TargetTexture;
		[NonSerialized] float m_Aspect;
		[NonSerialized] bool m_AspectSet;
		[NonSerialized] public int renderCount;
		public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
		public float aspect { get => m_AspectSet ? m_Aspect : Screen.width / (float)Screen.height; set { m_Aspect = value; m_AspectSet = true; } }
		public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
		/// <summary>
		/// Draws nothing and only counts the call, which tests read back through renderCount.
		/// </summary>
		public void Render() { renderCount++; }
		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				return null;
			}
		}
		// Screen pixels run from (0, 0) at the bottom left to (Screen.width, Screen.height); z is the depth along the view.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfH = Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad) * position.z, halfW = halfH * aspect;
			float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(nx * halfW, ny * halfH, position.z);
		}
	}

	public class Light : Behaviour {
		[SerializeField] LightShadows m_Shadows = LightShadows.None;
		[SerializeField] float m_Range = 10f;
		public LightShadows shadows { get => m_Shadows; set => m_Shadows = value; }
		public float range { get => m_Range; set => m_Range = value; }
	}
}
