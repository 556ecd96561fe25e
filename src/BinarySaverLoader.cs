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
            // Serializes into a file beside the save and moves it over the save only when done, so
            // an exception partway through leaves the previous save as it was.
            stream = File.Create(to + ".tmp");
            new BinaryFormatter().Serialize(stream, data);
            stream.Close();
            File.Move(to + ".tmp", to, true);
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

    // Restricts deserialized types to the save type's assembly and, from the other assemblies,
    // to plain values, arrays and the generic collections of allowed types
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

            if (bound != null && Allowed(bound))
                return bound;

            throw new SerializationException("Type not allowed in save data: " + typeName);
        }

        // Delegate types are refused even from the save type's assembly. A null save type admits
        // no type of its own.
        private bool Allowed(System.Type type)
        {
            if (type.IsArray)
                return Allowed(type.GetElementType());
            if (_saveType != null && type.Assembly == _saveType.Assembly)
                return !typeof(System.Delegate).IsAssignableFrom(type);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(System.Guid))
                return true;
            return type.Namespace == "System.Collections.Generic" && System.Array.TrueForAll(type.GetGenericArguments(), Allowed);
        }
    }
}
