using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

class BinarySaverLoader : ISaverLoader
{
    // ILoader implementation
    public object Read(string from, System.Type type, out string message)
    {
        // On any exception this returns null and puts the exception text in message. Callers treat
        // null as failure.
        object loaded = null;
        message = string.Empty;

        FileStream stream = null;

        try
        {
            stream = File.Open(from, FileMode.Open);
            // The binder limits which types the file may create. A type it refuses throws, which
            // also ends as null.
            loaded = new BinaryFormatter { Binder = new SaveTypeBinder(type) }.Deserialize(stream);
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }

        return loaded;
    }

    // ISaver implementation
    public bool Write(string to, System.Type type, object data, out string message)
    {
        bool success = false;
        message = string.Empty;

        FileStream stream = null;

        try
        {
            // File.Create replaces any existing file before serializing. An exception partway
            // through leaves only what was written so far.
            stream = File.Create(to);
            new BinaryFormatter().Serialize(stream, data);
            success = true;
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            if (stream != null)
                stream.Close();
        }

        return success;
    }

    // Restricts deserialized types to the save type's assembly and the core library
    private class SaveTypeBinder : SerializationBinder
    {
        private readonly System.Type _saveType;

        public SaveTypeBinder(System.Type saveType)
        {
            _saveType = saveType;
        }

        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for names it cannot resolve, which falls through to the
            // throw.
            System.Type bound = System.Type.GetType(typeName + ", " + assemblyName);

            // Delegate types are refused even from allowed assemblies. A null save type admits any
            // resolvable non-delegate type.
            if (bound != null && !typeof(System.Delegate).IsAssignableFrom(bound) &&
                (_saveType == null || bound.Assembly == _saveType.Assembly || bound.Assembly == typeof(object).Assembly))
                return bound;

            throw new SerializationException("Type not allowed in save data: " + typeName);
        }
    }
}
