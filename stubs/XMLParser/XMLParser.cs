// Stand-in for the XMLParser library: the XML writer and serializer the game calls, handing the work on
// to System.Xml and System.Xml.Serialization.
using System;
using System.IO;
using System.Text;

namespace XMLParser
{
    public enum Formatting
    {
        None,
        Indented,
    }

    public class XmlTextWriter
    {
        internal readonly System.Xml.XmlTextWriter writer;

        public XmlTextWriter(Stream stream, Encoding encoding)
        {
            writer = new System.Xml.XmlTextWriter(stream, encoding);
        }

        public Formatting Formatting
        {
            get { return writer.Formatting == System.Xml.Formatting.Indented ? Formatting.Indented : Formatting.None; }
            set { writer.Formatting = value == Formatting.Indented ? System.Xml.Formatting.Indented : System.Xml.Formatting.None; }
        }
    }
}

namespace XMLParser.Serialization
{
    public class XmlSerializer
    {
        private readonly System.Xml.Serialization.XmlSerializer serializer;

        public XmlSerializer(Type type)
        {
            serializer = new System.Xml.Serialization.XmlSerializer(type);
        }

        public void Serialize(XmlTextWriter writer, object o)
        {
            serializer.Serialize(writer.writer, o);
            writer.writer.Flush();
        }

        public object Deserialize(Stream stream)
        {
            return serializer.Deserialize(stream);
        }
    }
}
