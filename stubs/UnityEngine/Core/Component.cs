// Stand-in for UnityEngine.Component and Behaviour (Unity 4): components attached to a GameObject.
using System;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public partial class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			// Any string is compared as it stands, whereas Unity also logs an error when the tag
			// is not defined in the tag manager.
			return owner.tag == tag;
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessageUpwards(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.BroadcastMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && owner != null && owner.activeInHierarchy && owner.inScene)
					Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
			}
		}

		internal bool enabledRaw
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}
}
