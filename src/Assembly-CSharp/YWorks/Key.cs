// XmlSerializer mapping of yEd's GraphML <key> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("key", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Key
{
        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("for")]
        public string For { get; set; }

        [XmlAttribute("attr.name")]
        public string AttrName { get; set; }

        [XmlAttribute("attr.type")]
        public string AttrType { get; set; }

        [XmlAttribute("yfiles.type")]
        public string YfilesType { get; set; }
}
