/// <summary>
/// Contract with one parameterless action that implementers carry out when called.
/// </summary>
public interface IMultiball
{
	void ExecuteTheMultiball();
}
