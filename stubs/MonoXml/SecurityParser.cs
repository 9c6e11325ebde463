// Stand-in for Mono.Xml's SecurityParser: reads an XML text into a System.Security.SecurityElement
// tree (tag, attributes, text, children), here over System.Xml.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        private SecurityElement root;

        public void LoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed text throws System.Xml's XmlException in this stub, where Mono's own
            // parser throws its SmallXmlParserException instead.
            doc.LoadXml(xml);
            root = ToElement(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return root;
        }

        private static SecurityElement ToElement(XmlElement node)
        {
            SecurityElement element = new SecurityElement(node.Name);
            foreach (XmlAttribute attribute in node.Attributes)
                element.AddAttribute(attribute.Name, SecurityElement.Escape(attribute.Value));
            string text = "";
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement)
                    element.AddChild(ToElement((XmlElement)child));
                else if (child is XmlText || child is XmlCDataSection)
                    text += child.Value;
            }
            if (text.Length > 0)
                element.Text = SecurityElement.Escape(text);
            return element;
        }
    }
}
