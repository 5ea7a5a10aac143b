// XmlSerializer mapping of yEd's GraphML <y:ShapeNode> element, read by Graphml.Load for the content importers.
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Child elements are matched by local name and the yWorks namespace, so a GenericNode child in
/// another namespace would not bind here.
/// </summary>
[XmlRoot("ShapeNode", Namespace = "http://www.yworks.com/xml/graphml")]
public class ShapeNode
{
        [XmlElement("Geometry", Namespace = "http://www.yworks.com/xml/graphml")]
        public Geometry Geometry { get; set; }

        [XmlElement("Fill", Namespace = "http://www.yworks.com/xml/graphml")]
        public Fill Fill { get; set; }

        [XmlElement("BorderStyle", Namespace = "http://www.yworks.com/xml/graphml")]
        public BorderStyle BorderStyle { get; set; }

        /// <summary>
        /// Applying XmlElement to a List collects every repeated NodeLabel sibling in document
        /// order, with no wrapping element.
        /// </summary>
        [XmlElement("NodeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
        public List<NodeLabel> NodeLabel { get; set; }
}
