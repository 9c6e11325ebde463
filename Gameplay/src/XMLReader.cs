/*
 * Loads and saves one XML-serialized T. The instance methods read, write or delete the file at dir
 * plus fileName on disk, whereas the static method reads a text asset through Unity's
 * Resources.Load and needs no instance. Both import paths return default(T) when nothing is found.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class XMLReader<T>
{
    private string dir;

    private string fileName;

    public XMLReader(string dir, string fileName)
    {
        // Keeps exactly one slash between dir and fileName, since the path is built by plain
        // concatenation.
        this.dir = dir.EndsWith("/") ? dir : dir+"/";
        this.fileName = fileName;
    }

    public T ImportXMLDataInEditorMode()
    {
        FileInfo fileInfo = new FileInfo(dir + fileName);
        if (fileInfo.Exists)
        {
            StreamReader Fstream = fileInfo.OpenText();
            string fileData = Fstream.ReadToEnd();
            Fstream.Close();

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The text is turned back into UTF-8 bytes so the serializer can read it from a
            // stream.
            UTF8Encoding encoder = new UTF8Encoding();
            var bytes = encoder.GetBytes(fileData);

            MemoryStream ms = new MemoryStream(bytes);
            return (T)serializer.Deserialize(ms);
        }
        else return default(T);
    }

    public void ExportXMLDataInEditorMode(T data)
    {
        // A null value writes nothing and leaves any existing file untouched.
        if (data == null) return;

        MemoryStream ms = new MemoryStream();
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        XmlTextWriter myXmlTextWriter2 = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
        myXmlTextWriter2.Formatting = Formatting.Indented;
        // Serializes into memory first as indented UTF-8, then decodes the bytes to a string for
        // writing.
        serializer.Serialize(myXmlTextWriter2, data);
        UTF8Encoding encoder = new UTF8Encoding();
        string strOutput = encoder.GetString(ms.ToArray());

        FileInfo fileInfo = new FileInfo(dir + fileName);

        // An existing file is deleted so CreateText starts the new contents from empty.
        if (fileInfo.Exists) fileInfo.Delete();
        
        var myFile = fileInfo.CreateText();
        myFile.Write(strOutput);
        myFile.Close();
    }

    public void DeleteXMLData()
    {
        FileInfo fileInfo = new FileInfo(dir + fileName);
        if (fileInfo.Exists) fileInfo.Delete();
    }

    public static T ImportXMLDataInPlayingMode(string path)
    {
        // Resources paths leave out the extension, so "Levels/a.xml" becomes "Levels/a"; other
        // extensions stay as given.
        if (path.EndsWith(".xml"))
            path = path.Substring(0, path.Length - 4);

        var data = Resources.Load(path);
        if (data == null) return default(T);
        var fileData = data.ToString();
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        UTF8Encoding encoder = new UTF8Encoding();
        var bytes = encoder.GetBytes(fileData);
        MemoryStream ms = new MemoryStream(bytes);
        return (T)serializer.Deserialize(ms);
    }
}
