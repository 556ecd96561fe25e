/// <summary>
/// Five states for a connection, from disconnected through initializing application.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
