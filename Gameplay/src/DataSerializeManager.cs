/*
 * Loads and saves objects with BinaryFormatter; LoadFromFile reads a TextAsset's bytes from
 * Resources, while SaveToFile writes to a plain file path.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class DataSerializeManager{

    //从资源文件里读回信息
    public static object LoadFromFile<T>(string filePath)
    {
        BinaryFormatter bf = new BinaryFormatter();
        TextAsset aFile = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
        if (aFile != null)
        {
            using (MemoryStream fs = new MemoryStream(aFile.bytes))
            {
                // The cast throws if the stored object is not a T; a missing asset instead returns
                // default(T), which is null for reference types.
                T data = (T)(bf.Deserialize(fs));
                fs.Close();
                return data;
            }
        }
        return default(T);

    }

    //把东西保存到文件里
    public static void SaveToFile<T>(string filePath, T data)
    {
        // FileMode.Create truncates any existing file, and FileShare.None keeps other handles from
        // opening it while it is being written.
        using (FileStream fw = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(fw, data);
            fw.Close();
        }
    }
}
