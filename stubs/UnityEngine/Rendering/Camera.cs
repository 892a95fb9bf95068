// Stand-in for Unity's Camera (Unity 4): keeps its settings; projects with a simple pinhole model (the transform's pose, vertical fieldOfView, Screen size or the target texture's); draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a camera's settings and projects points with a pinhole model built from the
	/// transform's pose, the vertical fieldOfView and the pixel size of the target texture or
	/// Screen. Camera.main looks at enabled cameras on active objects in the scene. Rendering,
	/// clearing and matrix resets do nothing.
	/// </summary>
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Color = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();

		float aspectRatio = -1f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		public bool useOcclusionCulling = true;
		public Rect rect = new Rect { xMin = 0f, yMin = 0f, xMax = 1f, yMax = 1f };
		Shader replacementShader;
		string replacementTag;

		public Camera()
		{
			cameras.Add(this);
		}

		/// <summary>
		/// Unlike Unity, which gives null when no enabled camera is tagged MainCamera, this falls
		/// back to the first enabled camera on an active object in the scene.
		/// </summary>
		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c.destroyed);
				Camera first = null;
				foreach (Camera c in cameras)
					if (c.enabled && c.owner != null && c.owner.inScene && c.owner.activeInHierarchy)
					{
						if (c.owner.CompareTag("MainCamera"))
							return c;
						if (first == null)
							first = c;
					}
				return first;
			}
		}

		public float aspect
		{
			get { return aspectRatio > 0f ? aspectRatio : (float)pixelWidth / pixelHeight; }
			set { aspectRatio = value; }
		}

		public void ResetAspect()
		{
			aspectRatio = -1f;
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect { xMin = rect.xMin * w, yMin = rect.yMin * h, xMax = rect.xMax * w, yMax = rect.yMax * h };
			}
		}

		public int pixelWidth
		{
			get
			{
				Rect r = pixelRect;
				return (int)(r.xMax - r.xMin);
			}
		}

		public int pixelHeight
		{
			get
			{
				Rect r = pixelRect;
				return (int)(r.yMax - r.yMin);
			}
		}

		public void CopyFrom(Camera other)
		{
			foreach (FieldInfo f in typeof(Camera).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(this, f.GetValue(other));
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * distance;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float d = orthographic || p.z != 0f ? p.z : 1e-6f, h = HalfHeight(d);
			return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.xMin + v.x * (r.xMax - r.xMin), r.yMin + v.y * (r.yMax - r.yMin), v.z);
		}

		Vector3 ScreenToViewport(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.xMin) / (r.xMax - r.xMin), (position.y - r.yMin) / (r.yMax - r.yMin), position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : (origin - transform.position).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewport(position));
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}

		public void ResetReplacementShader()
		{
			replacementShader = null;
			replacementTag = null;
		}

		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
		{
		}

		/// <summary>
		/// Draws nothing here, and neither do the other render and matrix methods below, while
		/// Unity renders the camera's view.
		/// </summary>
		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}

		public void RenderDontRestore()
		{
		}

		public void DoClear()
		{
		}

		public void ResetProjectionMatrix()
		{
		}

		public void ResetWorldToCameraMatrix()
		{
		}
	}
}
