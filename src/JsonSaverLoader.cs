/*
 * Reads and writes save objects as JSON text through Unity's JsonUtility. Neither method throws: a
 * failure gives null or false, with the exception text in message.
 */
using UnityEngine;

class JsonSaverLoader : ISaverLoader
{
    // ILoader implementation
    public object Read(string from, System.Type type, out string message)
    {
        object loaded = null;
        message = string.Empty;

        try
        {
            // The whole file is read into memory, then parsed into an instance of the requested
            // type.
            loaded = JsonUtility.FromJson(System.IO.File.ReadAllText(from), type);
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }

        return loaded;
    }

    // ISaver implementation
    public bool Write(string to, System.Type type, object data, out string message)
    {
        bool success = false;
        message = string.Empty;

        try
        {
            // The true argument writes indented JSON. The file is overwritten in place, and the
            // type argument is not used.
            System.IO.File.WriteAllText(to, JsonUtility.ToJson(data, true));
            success = true;
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }

        return success;
    }
}
