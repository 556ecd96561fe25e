/// <summary>
/// Reads and writes one save file in one format. Read returns null and a message on failure;
/// Write returns false and a message.
/// </summary>
public interface ISaverLoader
{
    object Read(string from, System.Type type, out string message);

    bool Write(string to, System.Type type, object data, out string message);
}
