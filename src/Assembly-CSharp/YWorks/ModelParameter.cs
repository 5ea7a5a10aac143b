// XmlSerializer mapping of yEd's GraphML <y:ModelParameter> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("ModelParameter", Namespace = "http://www.yworks.com/xml/graphml")]
public class ModelParameter
{
        [XmlElement("SmartEdgeLabelModelParameter", Namespace = "http://www.yworks.com/xml/graphml")]
        public SmartEdgeLabelModelParameter SmartEdgeLabelModelParameter { get; set; }
}
