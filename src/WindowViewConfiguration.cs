using System.Collections.Generic;

/// <summary>
/// What a window is opened for (the context) and the values its configurator reads by position.
/// </summary>
public class WindowViewConfiguration
{
	public List<object> parameters;

	public WindowContext Context { get; private set; }

	public WindowViewConfiguration(List<object> parameters) : this(WindowContext.None, parameters)
	{
	}

	public WindowViewConfiguration(WindowContext context, List<object> parameters)
	{
		Context = context;
		this.parameters = parameters;
	}
}
