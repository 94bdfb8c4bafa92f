/// <summary>
/// Declares two callback signatures: one taking a CEvent, one taking nothing.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);

public delegate void EventHandlerFunction();
