// XmlSerializer mapping of yEd's GraphML <y:BorderStyle> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("BorderStyle", Namespace = "http://www.yworks.com/xml/graphml")]
public class BorderStyle
{
        [XmlAttribute("color")]
        public string Color { get; set; }

        [XmlAttribute("hasColor")]
        public string HasColor { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("width")]
        public string Width { get; set; }
}
