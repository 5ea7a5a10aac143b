// XmlSerializer mapping of yEd's GraphML <y:SmartNodeLabelModel> element, read by Graphml.Load for the content importers.
using System.Xml.Serialization;

[XmlRoot("SmartNodeLabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
public class SmartNodeLabelModel
{
        [XmlAttribute("distance")]
        public string Distance { get; set; }
}
