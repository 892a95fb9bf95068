// Stand-in for Unity's Rigidbody (Unity 4): velocity and forces, integrated simply each step; no other dynamics.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		Vector3 acceleration;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
				force = force / mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				acceleration += force;
			else
				velocity += force;
		}

		internal void Integrate(float dt)
		{
			Vector3 a = acceleration;
			acceleration = Vector3.zero;
			if (isKinematic)
				return;
			if (useGravity)
				a += Physics.gravity;
			velocity = (velocity + a * dt) * Mathf.Clamp01(1f - drag * dt);
			Transform t = transform;
			t.position += velocity * dt;
			float w = angularVelocity.magnitude;
			// Spin never slows here, because there is no angularDrag; Unity applies one, 0.05 by
			// default, to angularVelocity.
			if (w > 0f)
				t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * t.rotation;
		}
	}
}
