/// <summary>
/// The payload of an event raised through a DataEventHandlerFunction.
/// </summary>
public class CEvent
{
}
