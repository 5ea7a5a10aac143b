// XmlSerializer mapping of yEd's GraphML <y:Geometry> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("Geometry", Namespace = "http://www.yworks.com/xml/graphml")]
public class Geometry
{
        [XmlAttribute("height")]
        public string Height { get; set; }

        [XmlAttribute("width")]
        public string Width { get; set; }

        [XmlAttribute("x")]
        public string X { get; set; }

        [XmlAttribute("y")]
        public string Y { get; set; }
}
