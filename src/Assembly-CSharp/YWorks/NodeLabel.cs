// XmlSerializer mapping of yEd's GraphML <y:NodeLabel> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("NodeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
public class NodeLabel
{
        [XmlElement("LabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
        public LabelModel LabelModel { get; set; }

        [XmlElement("ModelParameter", Namespace = "http://www.yworks.com/xml/graphml")]
        public ModelParameter ModelParameter { get; set; }

        [XmlAttribute("alignment")]
        public string Alignment { get; set; }

        [XmlAttribute("fontFamily")]
        public string FontFamily { get; set; }

        [XmlAttribute("fontSize")]
        public string FontSize { get; set; }

        [XmlAttribute("textColor")]
        public string TextColor { get; set; }

        [XmlAttribute("visible")]
        public string Visible { get; set; }

        //The label text (the node name, and on further lines its flags)
        [XmlText]
        public string Text { get; set; }
}
