namespace AssemblyCSharp
{
	/// <summary>
	/// Nothing of this namespace is used; files import it, so it must exist.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}
