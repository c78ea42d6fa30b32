using System.Collections.Generic;

/// <summary>
/// Sends each event code to every listener added for it.
/// </summary>
public class EventManager : ManagerBase<EventManager>
{
    private Dictionary<int, List<IEventHandler>> handlers = new Dictionary<int, List<IEventHandler>>();

    private EventManager()
    {
    }

    public void AddEventListener(int eventCode, IEventHandler handler)
    {
        List<IEventHandler> list;
        if (!handlers.TryGetValue(eventCode, out list))
        {
            list = new List<IEventHandler>();
            handlers.Add(eventCode, list);
        }
        list.Add(handler);
    }

    /// <summary>
    /// Drops every listener of the code.
    /// </summary>
    public void RemoveEventListener(int eventCode)
    {
        handlers.Remove(eventCode);
    }

    /// <summary>
    /// Listeners are copied first, so one added or removed while dispatching does not break the loop.
    /// </summary>
    public void DispatchEvent(int eventCode, object data = null)
    {
        List<IEventHandler> list;
        if (!handlers.TryGetValue(eventCode, out list))
        {
            return;
        }
        foreach (IEventHandler handler in list.ToArray())
        {
            handler.OnHandler(eventCode, data);
        }
    }
}
