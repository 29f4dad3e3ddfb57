// Stand-in for Unity's script attributes (UnityEngine): inspector hints, and RequireComponent honoured by AddComponent.
using System;

namespace UnityEngine
{
	public class PropertyAttribute : Attribute { }

	/// <summary>
	/// These constructors drop their arguments, while Unity's attributes keep them as public
	/// fields.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height = 8) { }
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public TextAreaAttribute(int minLines = 3, int maxLines = 3) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		public RequireComponent(params Type[] types) { this.types = types; }
	}
}
