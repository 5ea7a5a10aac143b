// XmlSerializer mapping of yEd's GraphML <data> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("data", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Data
{
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlElement("GenericNode", Namespace = "http://www.yworks.com/xml/graphml")]
        public GenericNode GenericNode { get; set; }

        [XmlElement("ShapeNode", Namespace = "http://www.yworks.com/xml/graphml")]
        public ShapeNode ShapeNode { get; set; }

        [XmlElement("PolyLineEdge", Namespace = "http://www.yworks.com/xml/graphml")]
        public PolyLineEdge PolyLineEdge { get; set; }

        //Plain values (StepType, priority, selectedActor, ...)
        [XmlText]
        public string Text { get; set; }
}
