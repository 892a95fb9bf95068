// Stand-in for Unity's Collision and ContactPoint (Unity 4): the other collider and one approximate contact.
using System.Collections;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public class Collision : IEnumerable
	{
		readonly ContactPoint[] points;

		/// <summary>
		/// Holds a single contact, where Unity reports every contact point of the pair.
		/// </summary>
		internal Collision(ContactPoint contact)
		{
			points = new ContactPoint[] { contact };
		}

		public Collider collider
		{
			get { return points[0].otherCollider; }
		}

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return collider.attachedRigidbody; }
		}

		public ContactPoint[] contacts
		{
			get { return points; }
		}

		public IEnumerator GetEnumerator()
		{
			return points.GetEnumerator();
		}
	}
}
