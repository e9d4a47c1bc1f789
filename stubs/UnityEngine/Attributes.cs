// Stand-in for the Unity engine (UnityEngine): the attributes the game's scripts carry.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	// AddComponent adds the required component first when the object lacks it.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
