using System;

namespace ElmeNex.Core.Data.Serialization
{
	internal static class ItemTypes
	{
		/// <summary>
		/// The type arguments a collection type gives a generic collection interface, e.g. int
		/// for a List of int and IList&lt;&gt;. Arrays give their element type.
		/// </summary>
		public static Type[] Of(Type collectionType, Type genericInterface)
		{
			if (collectionType.IsArray)
			{
				return new Type[] { collectionType.GetElementType() };
			}
			foreach (Type candidate in collectionType.GetInterfaces())
			{
				if (candidate.IsGenericType && candidate.GetGenericTypeDefinition() == genericInterface)
				{
					return candidate.GetGenericArguments();
				}
			}
			throw new NotSupportedException("[DataSerializer] - Not a generic collection: " + collectionType);
		}
	}
}
