using System.IO;
using System.Xml;
using System.Xml.Serialization;

class XmlSaverLoader : ISaverLoader
{
    public object Read(string from, System.Type type, out string message)
    {
        object loaded = null;
        message = string.Empty;

        TextReader reader = null;

        try
        {
            reader = new StreamReader(from);
            // DTDs are refused and no resolver is set, so the file cannot pull in external
            // entities.
            loaded = new XmlSerializer(type).Deserialize(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            if (reader != null)
                reader.Close();
        }

        return loaded;
    }

    public bool Write(string to, System.Type type, object data, out string message)
    {
        bool success = false;
        message = string.Empty;

        TextWriter writer = null;

        try
        {
            // The false argument overwrites rather than appends. The file beside the save is moved
            // over it only when done, so a failure partway leaves the previous save as it was.
            writer = new StreamWriter(to + ".tmp", false);
            // XmlSerializer needs a public type with a parameterless constructor. It writes only
            // public fields and properties.
            new XmlSerializer(type).Serialize(writer, data);
            writer.Close();
            File.Move(to + ".tmp", to, true);
            success = true;
        }
        catch (System.Exception e)
        {
            message = e.ToString();
        }
        finally
        {
            if (writer != null)
                writer.Close();
        }

        return success;
    }
}
