// XmlSerializer mapping of yEd's GraphML <y:Fill> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("Fill", Namespace = "http://www.yworks.com/xml/graphml")]
public class Fill
{
        [XmlAttribute("color")]
        public string Color { get; set; }

        [XmlAttribute("color2")]
        public string Color2 { get; set; }

        [XmlAttribute("transparent")]
        public string Transparent { get; set; }
}
