/// <summary>
/// Receives an integer event code together with an untyped data payload.
/// </summary>
public interface IEventHandler
{
    void OnHandler(int eventCode, object data);
}
