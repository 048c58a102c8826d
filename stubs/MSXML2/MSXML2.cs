// Stand-in for the MSXML2 COM library (Microsoft XML DOM), written from the project's callers
// (018 XmlImportExport export). It offers only the members those callers use, over System.Xml.
using System;
using System.Xml;

namespace MSXML2
{
    /// <summary>Node types of the DOM (values as in MSXML).</summary>
    public enum DOMNodeType
    {
        NODE_ELEMENT = 1,
    }

    /// <summary>A node of the document.</summary>
    public interface IXMLDOMNode
    {
        /// <summary>Text of the node and its descendants.</summary>
        string text { get; set; }
        IXMLDOMNode appendChild(IXMLDOMNode newChild);
        IXMLDOMNode selectSingleNode(string queryString);
    }

    /// <summary>An element node.</summary>
    public interface IXMLDOMElement : IXMLDOMNode { }

    /// <summary>A processing instruction (or the XML declaration).</summary>
    public interface IXMLDOMProcessingInstruction : IXMLDOMNode { }

    /// <summary>The document.</summary>
    public interface DOMDocument
    {
        IXMLDOMElement documentElement { get; set; }
        /// <summary>The document as XML text.</summary>
        string xml { get; }
        IXMLDOMProcessingInstruction createProcessingInstruction(string target, string data);
        /// <summary>Creates a node; type is a DOMNodeType, its number, or its name ("element").</summary>
        IXMLDOMNode createNode(object type, string name, string namespaceURI);
        IXMLDOMNode appendChild(IXMLDOMNode newChild);
    }

    /// <summary>Wraps a System.Xml node.</summary>
    internal class XmlDomNode : IXMLDOMElement, IXMLDOMProcessingInstruction
    {
        internal readonly XmlNode Node;
        internal XmlDomNode(XmlNode node) { Node = node; }

        internal static XmlDomNode Wrap(XmlNode node) { return node == null ? null : new XmlDomNode(node); }

        public string text
        {
            get { return Node.InnerText; }
            set { Node.InnerText = value; }
        }

        public IXMLDOMNode appendChild(IXMLDOMNode newChild)
        {
            return Wrap(Node.AppendChild(((XmlDomNode)newChild).Node));
        }

        public IXMLDOMNode selectSingleNode(string queryString)
        {
            return Wrap(Node.SelectSingleNode(queryString));
        }
    }

    /// <summary>The creatable document (DOMDocument coclass).</summary>
    public class DOMDocumentClass : DOMDocument
    {
        readonly XmlDocument doc = new XmlDocument();

        public IXMLDOMElement documentElement
        {
            get { return XmlDomNode.Wrap(doc.DocumentElement); }
            set
            {
                XmlNode newRoot = ((XmlDomNode)value).Node;
                if (doc.DocumentElement != null) doc.ReplaceChild(newRoot, doc.DocumentElement);
                else doc.AppendChild(newRoot);
            }
        }

        public string xml
        {
            get { return doc.OuterXml; }
        }

        public IXMLDOMProcessingInstruction createProcessingInstruction(string target, string data)
        {
            if (target != "xml") return new XmlDomNode(doc.CreateProcessingInstruction(target, data));
            // System.Xml keeps the declaration as its own node kind: read its attributes from the data.
            XmlDocument d = new XmlDocument();
            d.LoadXml("<?xml " + data + "?><x/>");
            XmlDeclaration decl = (XmlDeclaration)d.FirstChild;
            return new XmlDomNode(doc.CreateXmlDeclaration(decl.Version, decl.Encoding, decl.Standalone == "" ? null : decl.Standalone));
        }

        public IXMLDOMNode createNode(object type, string name, string namespaceURI)
        {
            XmlNodeType nodeType;
            if (type is string)
                return new XmlDomNode(doc.CreateNode((string)type, name, namespaceURI));
            nodeType = (XmlNodeType)Convert.ToInt32(type);
            return new XmlDomNode(doc.CreateNode(nodeType, name, namespaceURI));
        }

        public IXMLDOMNode appendChild(IXMLDOMNode newChild)
        {
            return XmlDomNode.Wrap(doc.AppendChild(((XmlDomNode)newChild).Node));
        }
    }
}
