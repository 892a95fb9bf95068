// Stand-in for the Unity 4 attributes that the game's scripts carry (AddComponentMenu, RequireComponent, RPC...).
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// Drops menuName, which Unity uses for the editor's Component menu.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
