// Stand-in for Unity's Material and Shader (Unity 4): a material keeps its shader and named properties; Shader keeps the global values and keywords; nothing is compiled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps material properties in a dictionary keyed by name, and the copy constructor copies
	/// that dictionary. A property that is missing, or holds another type, reads as white for
	/// colours, 0 for floats, a zero vector or a null texture. HasProperty is true only once a
	/// value has been set, while Unity answers from the properties the shader declares.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			values = new Dictionary<string, object>(source.values);
		}

		T Get<T>(string name, T fallback)
		{
			object value;
			return values.TryGetValue(name, out value) && value is T ? (T)value : fallback;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			return Get(propertyName, new Color(1f, 1f, 1f, 1f));
		}

		public void SetColor(string propertyName, Color color)
		{
			values[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			return Get(propertyName, 0f);
		}

		public void SetFloat(string propertyName, float value)
		{
			values[propertyName] = value;
		}

		public Vector4 GetVector(string propertyName)
		{
			return Get(propertyName, new Vector4(0f, 0f, 0f, 0f));
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			values[propertyName] = vector;
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName, null);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			values[propertyName] = texture;
		}

		public bool HasProperty(string propertyName)
		{
			return values.ContainsKey(propertyName);
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		static readonly HashSet<string> keywords = new HashSet<string>();

		Shader()
		{
		}

		/// <summary>
		/// Unlike Unity, which gives null for a shader it cannot find, this makes one for any name
		/// and returns that same instance on later calls.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!found.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalColor(string propertyName, Color color)
		{
			globals[propertyName] = color;
		}

		public static void SetGlobalVector(string propertyName, Vector4 vector)
		{
			globals[propertyName] = vector;
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			globals[propertyName] = value;
		}

		public static void SetGlobalTexture(string propertyName, Texture texture)
		{
			globals[propertyName] = texture;
		}

		public static object GetGlobal(string propertyName)
		{
			object value;
			return globals.TryGetValue(propertyName, out value) ? value : null;
		}

		public static void EnableKeyword(string keyword)
		{
			keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}

		public static bool IsKeywordEnabled(string keyword)
		{
			return keywords.Contains(keyword);
		}
	}
}
