/*
 * Maps a GraphML LabelModel element for XmlSerializer, with optional node and edge smart label
 * model children in the same namespace.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot(ElementName = "LabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
public class LabelModel
{
    /// <summary>
    /// A child element missing from the XML leaves its property null, so callers must check which
    /// model is set.
    /// </summary>
    [XmlElement(ElementName = "SmartNodeLabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
    public SmartNodeLabelModel SmartNodeLabelModel { get; set; }

    [XmlElement(ElementName = "SmartEdgeLabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
    public SmartEdgeLabelModel SmartEdgeLabelModel { get; set; }
}
