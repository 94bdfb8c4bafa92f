namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// What the contexts of a serializer can do.
	/// </summary>
	public class DataSerializerCapa
	{
		public readonly bool SupportRandomAccess;
		public readonly bool SupportNestedChilds;

		public DataSerializerCapa(bool supportRandomAccess, bool supportNestedChilds)
		{
			SupportRandomAccess = supportRandomAccess;
			SupportNestedChilds = supportNestedChilds;
		}
	}
}
