/*
 * Converts objects to and from BinaryFormatter bytes, either in memory or in a file, and logs each
 * start, success and failure with Debug.Log. The byte-array methods never throw: deserializing
 * returns default(T) and serializing returns null. The file methods catch only
 * SerializationException.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SerializationUtils
{

    public static T DeserializeFromByteArray<T>(byte[] arrBytes)
    {
        Debug.Log("Start deserialize from byte array...");

        // Stays default(T), which is null for reference types, when the stream cannot be read or
        // the cast fails, because every exception is caught below.
        T retObj = default(T);
        try
        {
            using (var ms = new MemoryStream(arrBytes))
            {
                IFormatter formatter = new BinaryFormatter();
                retObj = (T)formatter.Deserialize(ms);
            }
            Debug.Log("Derialization from byte array succeeded...");
        }
        catch (System.Exception ex)
        {
            Debug.Log("Failed to deserialize from byte array. Reason: " + ex.Message);
        }

        return retObj;
    }

    public static byte[] SerializeToByteArray(object obj)
    {
        Debug.Log("Start serialize to byte array...");

        // A null object is rejected before any stream is created, and null is returned just as for
        // a failed serialization.
        if (obj == null)
        {
            Debug.Log("Failed to serialize to byte array. Reason: Object null");
            return null;
        }

        try
        {
            using (var ms = new MemoryStream())
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                Debug.Log("Serialization to byte array succeeded...");
                // The bytes are copied out inside the using block, before the stream is disposed.
                return ms.ToArray();
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("Failed to serialize to byte array. Reason: " + ex.Message);
        }

        return null;
    }

    public static T DeserializeFromFile<T>(string path)
    {
        Debug.Log("Start deserialize from file...");

        T retObj = default(T);
        try
        {
            // FileMode.Open needs an existing file; if it is missing, the IOException is not
            // caught by the SerializationException handler below.
            using (FileStream f = File.Open(path, FileMode.Open))
            {
                IFormatter formatter = new BinaryFormatter();
                retObj = (T)formatter.Deserialize(f);
                f.Close();
            }
            Debug.Log("Derialization from file succeeded...");
        }
        catch (SerializationException ex)
        {
            Debug.Log("Failed to deserialize from file. Reason: " + ex.Message);
        }

        return retObj;
    }

    /// <summary>
    /// Returns false on a null object or a serialization error.
    /// </summary>
    public static bool SerializeToFile(string path, object obj)
    {
        Debug.Log("Start serialize to file...");

        if (obj == null)
        {
            Debug.Log("Failed to Serialize to file. Reason: Object null");           
            return false;
        }

        try
        {
            // File.Create overwrites any existing file at path.
            using (FileStream f = File.Create(path))
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(f, obj);
                f.Close();
            }
            Debug.Log("Serialization to file succeeded...");
            return true;
        }
        catch (SerializationException ex)
        {
            Debug.Log("Failed to serialize to file. Reason: " + ex.Message);
            return false;
        }
    }

}
