// Stand-in for SgmlReader (namespace Sgml), which no registry here serves. It holds only the members
// the program calls: an XmlReader that hands the HTML parsing to HtmlAgilityPack and yields
// well-formed XML with lower-cased element and attribute names, whitespace kept and html as the
// document element.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using HtmlAgilityPack;

namespace Sgml
{
    public enum CaseFolding { None, ToUpper, ToLower }

    public class SgmlReader : XmlReader
    {
        TextReader input;
        XmlReader inner;

        /// <summary>
        /// Nothing in this stub reads DocType, so setting it changes nothing. SgmlReader uses it to
        /// load the matching DTD, and for HTML it uses its built-in HTML DTD, which guides how
        /// elements are nested and closed.
        /// </summary>
        public string DocType { get; set; }

        public WhitespaceHandling WhitespaceHandling { get; set; }

        public CaseFolding CaseFolding { get; set; }

        /// <summary>Setting a new input starts the reader again on it.</summary>
        public TextReader InputStream
        {
            get { return input; }
            set { input = value; inner = null; }
        }

        XmlReader Inner
        {
            get
            {
                if (inner == null)
                {
                    var html = new HtmlDocument();
                    html.Load(input);
                    var root = new XElement("html");
                    var top = html.DocumentNode.ChildNodes.FirstOrDefault(n => n.NodeType == HtmlNodeType.Element && n.Name.ToLowerInvariant() == "html");
                    if (top != null)
                    {
                        AddAttributes(root, top);
                        AddChildren(root, top);
                    }
                    else
                    {
                        AddChildren(root, html.DocumentNode);
                    }
                    inner = new XDocument(root).CreateReader();
                }
                return inner;
            }
        }

        string Fold(string name)
        {
            string folded = CaseFolding == CaseFolding.ToLower ? name.ToLowerInvariant() : CaseFolding == CaseFolding.ToUpper ? name.ToUpperInvariant() : name;
            return XmlConvert.EncodeLocalName(folded);
        }

        void AddAttributes(XElement element, HtmlNode node)
        {
            foreach (var attribute in node.Attributes)
            {
                string name = Fold(attribute.Name);
                if (name.Length > 0 && element.Attribute(name) == null)
                {
                    element.SetAttributeValue(name, XmlText(HtmlEntity.DeEntitize(attribute.Value ?? "")));
                }
            }
        }

        void AddChildren(XElement parent, HtmlNode node)
        {
            foreach (var child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Element)
                {
                    var element = new XElement(Fold(child.Name));
                    AddAttributes(element, child);
                    AddChildren(element, child);
                    parent.Add(element);
                }
                else if (child.NodeType == HtmlNodeType.Text)
                {
                    string text = XmlText(HtmlEntity.DeEntitize(((HtmlTextNode)child).Text));
                    if (WhitespaceHandling != WhitespaceHandling.None || text.Trim().Length > 0)
                    {
                        parent.Add(new XText(text));
                    }
                }
            }
        }

        static string XmlText(string text)
        {
            return new string(text.Where(XmlConvert.IsXmlChar).ToArray());
        }

        public override int AttributeCount { get { return Inner.AttributeCount; } }
        public override string BaseURI { get { return Inner.BaseURI; } }
        public override int Depth { get { return Inner.Depth; } }
        public override bool EOF { get { return Inner.EOF; } }
        public override bool IsEmptyElement { get { return Inner.IsEmptyElement; } }
        public override string LocalName { get { return Inner.LocalName; } }
        public override string NamespaceURI { get { return Inner.NamespaceURI; } }
        public override XmlNameTable NameTable { get { return Inner.NameTable; } }
        public override XmlNodeType NodeType { get { return Inner.NodeType; } }
        public override string Prefix { get { return Inner.Prefix; } }
        public override ReadState ReadState { get { return Inner.ReadState; } }
        public override string Value { get { return Inner.Value; } }
        public override string GetAttribute(int i) { return Inner.GetAttribute(i); }
        public override string GetAttribute(string name) { return Inner.GetAttribute(name); }
        public override string GetAttribute(string name, string namespaceURI) { return Inner.GetAttribute(name, namespaceURI); }
        public override string LookupNamespace(string prefix) { return Inner.LookupNamespace(prefix); }
        public override bool MoveToAttribute(string name) { return Inner.MoveToAttribute(name); }
        public override bool MoveToAttribute(string name, string ns) { return Inner.MoveToAttribute(name, ns); }
        public override bool MoveToElement() { return Inner.MoveToElement(); }
        public override bool MoveToFirstAttribute() { return Inner.MoveToFirstAttribute(); }
        public override bool MoveToNextAttribute() { return Inner.MoveToNextAttribute(); }
        public override bool Read() { return Inner.Read(); }
        public override bool ReadAttributeValue() { return Inner.ReadAttributeValue(); }
        public override void ResolveEntity() { Inner.ResolveEntity(); }
    }
}
