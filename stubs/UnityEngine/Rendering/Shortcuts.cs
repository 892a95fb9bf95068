// Stand-in for Unity 4's component shortcut properties (renderer, camera, light, animation, audio, particleSystem): each is GetComponent of that type.
namespace UnityEngine
{
	public partial class Component
	{
		/// <summary>
		/// Each shortcut calls GetComponent afresh, so it gives null when the object has no
		/// component of that type.
		/// </summary>
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}
	}

	public partial class GameObject
	{
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}
	}
}
