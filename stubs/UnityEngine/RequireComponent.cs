// Stand-in for UnityEngine.RequireComponent: AddComponent adds the named components first.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] Types;

		/// <summary>
		/// Unity's attribute also has a three-type constructor, but this stub has only the one- and
		/// two-type constructors.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			Types = new[] { requiredComponent };
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			Types = new[] { requiredComponent, requiredComponent2 };
		}
	}
}
