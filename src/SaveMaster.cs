using System;
using UnityEngine;
/// <summary>
/// Class for serialization/deserialization data of a required type.
/// Supports serializator/deserializator switch depended on required format.
/// </summary>
public class SaveMaster
{
    private Type saveType;
    private ISaverLoader saver;

    /// <summary>
    /// Must run before Load or Save, because saver stays null until then.
    /// </summary>
    public void Init(Type type, SaveFormat format)
    {
        saveType = type;

        switch (format)
        {
            case SaveFormat.Binary:
                saver = new BinarySaverLoader();
                break;

            case SaveFormat.XML:
                saver = new XmlSaverLoader();
                break;

            case SaveFormat.JSON:
                saver = new JsonSaverLoader();
                break;

            default:
                // A new SaveFormat value needs its own case here, or Init throws.
                throw new NotImplementedException("unknown safe format " + format);
        }
    }

    /// <summary>
    /// Loads specified data from owerwritten data path
    /// </summary>
    /// <param name="filename">File to save data in (usually with extension *.xml or *.savedata)</param>
    /// <returns>Specified data</returns>
    public object Load(string filename)
    {
        string message;

        // Readers report failure as null plus a message, so null here means nothing was loaded.
        object obj = saver.Read(filename, saveType, out message);

        if (obj == null)
        {
            Debug.LogWarning(message);
            return null;
        }

        // Rejects a file that deserializes into some other type, such as another class from the
        // same assembly in a binary save.
        if (saveType.IsInstanceOfType(obj))
            return obj;

        Debug.LogWarning("Loaded ISaveData is not of Save Type: " + saveType);

        return null;
    }

    // SAVE
    /// <summary>
    /// Save specified data to overwritten data path
    /// </summary>
    /// <param name="filename">File to save data in (usually with extension *.xml or *.savedata)</param>
    /// <param name="data">Specified data</param>
    public void Save(string filename, object data)
    {
        string message;

        // Failures are only logged. The caller gets no return value saying the save did not
        // happen.
        if(!saver.Write(filename, saveType, data, out message))
        {
            Debug.LogWarning(message);
        }
    }
}
