// Stand-in for Unity's renderers, meshes and LOD groups (Unity 4): they keep what the code sets; a renderer is visible while enabled on an active object; nothing is drawn.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Keeps its own copy of the material array. The first read of material or materials swaps
	/// every shared slot for an "(Instance)" copy, and setting shared materials undoes this.
	/// isVisible means only enabled on an active object, not seen by a camera as in Unity, and
	/// bounds is a box at the position sized by lossyScale rather than by the mesh.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		[NonSerialized]
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set
			{
				shared = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = false;
			}
		}

		public Material material
		{
			get
			{
				if (shared.Length == 0)
					shared = new Material[] { null };
				return materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++)
					{
						Material copy = shared[i] == null ? new Material((Shader)null) : new Material(shared[i]);
						copy.name = (shared[i] == null ? "Default-Material" : shared[i].name) + " (Instance)";
						shared[i] = copy;
					}
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; }
		}

		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class LODGroup : Component
	{
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Color32[] cols = new Color32[0];
		int[] tris = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public int vertexCount
		{
			get { return verts.Length; }
		}

		public Color32[] colors32
		{
			get { return (Color32[])cols.Clone(); }
			set { cols = value == null ? new Color32[0] : (Color32[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return Array.ConvertAll(cols, c => (Color)c); }
			set { cols = value == null ? new Color32[0] : Array.ConvertAll(value, c => (Color32)c); }
		}

		public int[] triangles
		{
			get { return (int[])tris.Clone(); }
			set { tris = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public void MarkDynamic()
		{
		}

		public void Clear()
		{
			verts = new Vector3[0];
			cols = new Color32[0];
			tris = new int[0];
		}

		internal Mesh Copy()
		{
			Mesh copy = (Mesh)ShallowCopy();
			copy.name = name + " Instance";
			return copy;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized]
		bool instanced;

		public Mesh mesh
		{
			get
			{
				if (!instanced)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
					instanced = true;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				instanced = value != null;
			}
		}
	}
}
