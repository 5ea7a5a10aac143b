// Stand-in for Unity's rendering API: Renderer, MeshRenderer, SkinnedMeshRenderer, Mesh, Material, Shader,
// the textures, Sprite, Graphics, Gizmos, RenderSettings and UnityEngine.Rendering's enums. Nothing is drawn:
// every property and material value is stored and read back. Renderer.material gives the renderer its own copy
// of the shared material on first use, as Unity does; Shader.Find returns one Shader per name.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum GraphicsTier { Tier1, Tier2, Tier3 }
}

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

		/// <summary>Every name is found: the same Shader object for the same name.</summary>
		public static Shader Find(string name)
		{
			lock (s_Shaders)
			{
				Shader shader;
				// A name with no shader behind it still gets a new Shader here, unlike Unity,
				// where Shader.Find returns null for a shader it cannot find.
				if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
					s_Shaders[name] = shader = new Shader { name = name };
				return shader;
			}
		}

		public static int PropertyToID(string name)
		{
			lock (s_Ids)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1;
				return id;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> m_Props = new Dictionary<int, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Props = new Dictionary<int, object>(source.m_Props);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>
		/// This is true only once a value has been set under that name, unlike Unity, where
		/// HasProperty asks whether the material's shader declares the property.
		/// </summary>
		public bool HasProperty(string name) { return m_Props.ContainsKey(Shader.PropertyToID(name)); }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
		public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
		public float GetFloat(int nameID) { object v; return m_Props.TryGetValue(nameID, out v) && v is float ? (float)v : 0f; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int nameID, Color value) { m_Props[nameID] = value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		/// <summary>An unset colour reads as white, the shaders' usual tint.</summary>
		public Color GetColor(int nameID) { object v; return m_Props.TryGetValue(nameID, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public void SetTexture(int nameID, Texture value) { m_Props[nameID] = value; }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
		public Texture GetTexture(int nameID) { object v; m_Props.TryGetValue(nameID, out v); return v as Texture; }

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Cubemap : Texture
	{
		public Cubemap(int width, TextureFormat textureFormat, bool mipChain) { this.width = height = width; }
	}

	public class RenderTexture : Texture
	{
		bool m_Created;
		public int depth;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public bool Create() { return m_Created = true; }
		public bool IsCreated() { return m_Created; }
		public void Release() { m_Created = false; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
	}

	public class Mesh : Object
	{
		readonly List<string> m_BlendShapes = new List<string>();

		public int blendShapeCount { get { return m_BlendShapes.Count; } }
		public string GetBlendShapeName(int shapeIndex) { return m_BlendShapes[shapeIndex]; }
		/// <summary>Adds the shape by name (only the names and their count are kept).</summary>
		public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
		{
			if (!m_BlendShapes.Contains(shapeName)) m_BlendShapes.Add(shapeName);
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials;
		Renderer m_MaterialsOwner;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		/// <summary>Box around the pivot in local units; bounds is it moved to the transform's position.</summary>
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		/// <summary>
		/// Only the transform's position moves the box here, and its rotation and scale are not
		/// applied; Unity's world bounds enclose the rotated and scaled mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position + localBounds.center, localBounds.size); } }

		// Instantiate copies fields: a clone takes its own copy of the array.
		Material[] Mats
		{
			get
			{
				if (m_MaterialsOwner != this)
				{
					m_Materials = m_Materials == null ? new Material[1] : (Material[])m_Materials.Clone();
					m_MaterialsOwner = this;
					m_Instanced = false;
				}
				return m_Materials;
			}
		}

		public Material sharedMaterial
		{
			get { return Mats.Length > 0 ? Mats[0] : null; }
			set { if (Mats.Length == 0) m_Materials = new Material[1]; Mats[0] = value; m_Instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])Mats.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_MaterialsOwner = this; m_Instanced = false; }
		}

		/// <summary>This renderer's own copies of its materials, made on first use.</summary>
		public Material[] materials
		{
			get
			{
				Material[] mats = Mats;
				if (!m_Instanced)
				{
					if (mats.Length == 0) m_Materials = mats = new Material[1];
					for (int i = 0; i < mats.Length; i++)
					{
						mats[i] = mats[i] != null ? new Material(mats[i]) : new Material(Shader.Find("Standard"));
						mats[i].name += " (Instance)";
					}
					m_Instanced = true;
				}
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; m_Instanced = true; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> m_Weights;
		SkinnedMeshRenderer m_WeightsOwner;

		public Mesh sharedMesh { get; set; }
		public bool updateWhenOffscreen { get; set; }

		Dictionary<int, float> Weights
		{
			get
			{
				if (m_WeightsOwner != this)
				{
					m_Weights = m_Weights == null ? new Dictionary<int, float>() : new Dictionary<int, float>(m_Weights);
					m_WeightsOwner = this;
				}
				return m_Weights;
			}
		}

		public void SetBlendShapeWeight(int index, float value) { Weights[index] = value; }
		public float GetBlendShapeWeight(int index) { float v; return Weights.TryGetValue(index, out v) ? v : 0f; }
	}

	public static class Graphics
	{
		public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
	}

	/// <summary>Editor scene-view drawing: there is no scene view here, so the calls draw nothing.</summary>
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}
}
