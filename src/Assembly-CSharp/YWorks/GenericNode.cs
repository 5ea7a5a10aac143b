/*
 * Maps GraphML documents, including the yWorks graphics extensions, onto plain classes that
 * XmlSerializer reads and writes, and adds two serializable records for node and edge data.
 * Graphml is the root: it holds key entries, one graph and one data element. The graph holds lists
 * of node and edge elements, and each of those carries its own data entries. Load reads a file
 * from the flowcharts folder, LoadFromText parses a string, and Save writes the whole tree back to
 * a path. Every XML attribute is kept as a raw string, so callers must parse any numbers, booleans
 * or colours themselves.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A node element in the GraphML namespace. XmlRoot only takes effect when this type is the
/// document root; when nested, the XmlElement on the parent property supplies the name. Each data
/// child element is appended to Data in document order.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("node", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Node
{
        [XmlElement("data", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public List<Data> Data { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; }
}


/// <summary>
/// yWorks generic node shape. NodeLabel is a list, so every NodeLabel child is kept, whereas
/// ImageNode below maps a single label. Configuration is the raw configuration attribute string.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("GenericNode", Namespace = "http://www.yworks.com/xml/graphml")]
public class GenericNode
{

        [XmlElement("Geometry", Namespace = "http://www.yworks.com/xml/graphml")]
        public Geometry Geometry { get; set; }

        [XmlElement("Fill", Namespace = "http://www.yworks.com/xml/graphml")]
        public Fill Fill { get; set; }

        [XmlElement("BorderStyle", Namespace = "http://www.yworks.com/xml/graphml")]
        public BorderStyle BorderStyle { get; set; }

        [XmlElement("NodeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
        public List<NodeLabel> NodeLabel { get; set; }

        [XmlAttribute("configuration")]
        public string Configuration { get; set; }

        /// <summary>
        /// Optional wrapper. When the element is absent, this stays null after deserialization.
        /// </summary>
        [XmlElement("StyleProperties", Namespace = "http://www.yworks.com/xml/graphml")]
	public StyleProperties StyleProperties { get; set; }
}

/// <summary>
/// One name/value pair inside StyleProperties. Class, name and value are copied verbatim, with no
/// type conversion based on the class attribute.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("Property", Namespace = "http://www.yworks.com/xml/graphml")]
public class Property
{
        [XmlAttribute("class")]
        public string Class { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute("StyleProperties", Namespace = "http://www.yworks.com/xml/graphml")]
public class StyleProperties
{
        [XmlElement("Property", Namespace = "http://www.yworks.com/xml/graphml")]
        public List<Property> Property { get; set; }
}

/// <summary>
/// Edge line appearance. Width stays a string such as "1.0", so it needs explicit parsing before
/// use as a number.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("LineStyle", Namespace = "http://www.yworks.com/xml/graphml")]
public class LineStyle
{
        [XmlAttribute("color")]
        public string Color { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("width")]
        public string Width { get; set; }
}

/// <summary>
/// Arrowhead kinds for the two ends of an edge, kept as the attribute strings.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("Arrows", Namespace = "http://www.yworks.com/xml/graphml")]
public class Arrows
{
	[XmlAttribute("source")]
        public string Source { get; set; }

        [XmlAttribute("target")]
        public string Target { get; set; }
}

/// <summary>
/// Smoothed holds the literal attribute text, not a bool. Any comparison has to handle the text
/// form.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("BendStyle", Namespace = "http://www.yworks.com/xml/graphml")]
public class BendStyle
{
        [XmlAttribute("smoothed")]
        public string Smoothed { get; set; }
}

/// <summary>
/// yWorks polyline edge graphics. It maps one EdgeLabel element, one line style, one arrow pair and
/// one bend style.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("PolyLineEdge", Namespace = "http://www.yworks.com/xml/graphml")]
public class PolyLineEdge
{

        [XmlElement("LineStyle", Namespace = "http://www.yworks.com/xml/graphml")]
        public LineStyle LineStyle { get; set; }

        [XmlElement("Arrows", Namespace = "http://www.yworks.com/xml/graphml")]
        public Arrows Arrows { get; set; }

        [XmlElement("BendStyle", Namespace = "http://www.yworks.com/xml/graphml")]
        public BendStyle BendStyle { get; set; }

        [XmlElement("EdgeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
	public EdgeLabel EdgeLabel { get; set; }

}

/// <summary>
/// A GraphML edge. Source and Target hold node id strings, which in GraphML name the Id of nodes in
/// the same graph. They are not list indices.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("edge", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Edge
{
        [XmlElement("data", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public List<Data> Data { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlAttribute("source")]
        public string Source { get; set; }

        [XmlAttribute("target")]
        public string Target { get; set; }
}

/// <summary>
/// A coordinate pair with X and Y kept as strings.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("Point", Namespace = "http://www.yworks.com/xml/graphml")]
public class Point
{
        [XmlAttribute("x")]
        public string X { get; set; }

        [XmlAttribute("y")]
        public string Y { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute("SmartEdgeLabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
public class SmartEdgeLabelModel
{
        [XmlAttribute("autoRotationEnabled")]
        public string AutoRotationEnabled { get; set; }

        [XmlAttribute("defaultAngle")]
        public string DefaultAngle { get; set; }

        [XmlAttribute("defaultDistance")]
        public string DefaultDistance { get; set; }
}

/// <summary>
/// Placement parameters for a smart edge label. All are strings, including the numeric ratio and
/// distance values.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("SmartEdgeLabelModelParameter", Namespace = "http://www.yworks.com/xml/graphml")]
public class SmartEdgeLabelModelParameter
{
        [XmlAttribute("angle")]
        public string Angle { get; set; }

        [XmlAttribute("distance")]
        public string Distance { get; set; }

        [XmlAttribute("distanceToCenter")]
        public string DistanceToCenter { get; set; }

        [XmlAttribute("position")]
        public string Position { get; set; }

        [XmlAttribute("ratio")]
        public string Ratio { get; set; }

        [XmlAttribute("segment")]
        public string Segment { get; set; }
}

/// <summary>
/// Preferred label placement settings, copied attribute by attribute with no validation of allowed
/// values.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("PreferredPlacementDescriptor", Namespace = "http://www.yworks.com/xml/graphml")]
public class PreferredPlacementDescriptor
{
        [XmlAttribute("angle")]
        public string Angle { get; set; }

        [XmlAttribute("angleOffsetOnRightSide")]
        public string AngleOffsetOnRightSide { get; set; }

        [XmlAttribute("angleReference")]
        public string AngleReference { get; set; }

        [XmlAttribute("angleRotationOnRightSide")]
        public string AngleRotationOnRightSide { get; set; }

        [XmlAttribute("distance")]
        public string Distance { get; set; }

        [XmlAttribute("frozen")]
        public string Frozen { get; set; }

        [XmlAttribute("placement")]
        public string Placement { get; set; }

        [XmlAttribute("side")]
        public string Side { get; set; }

        [XmlAttribute("sideReference")]
        public string SideReference { get; set; }
}

/// <summary>
/// yWorks edge label. It has child elements for the label model, the model parameter and the
/// placement descriptor, plus many style attributes. Size, position and colour values all stay
/// unparsed strings.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("EdgeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
public class EdgeLabel
{

        [XmlElement("LabelModel", Namespace = "http://www.yworks.com/xml/graphml")]
        public LabelModel LabelModel { get; set; }

        [XmlElement("ModelParameter", Namespace = "http://www.yworks.com/xml/graphml")]
        public ModelParameter ModelParameter { get; set; }

        [XmlElement("PreferredPlacementDescriptor", Namespace = "http://www.yworks.com/xml/graphml")]
        public PreferredPlacementDescriptor PreferredPlacementDescriptor { get; set; }

	[XmlAttribute("alignment")]
        public string Alignment { get; set; }

        [XmlAttribute("backgroundColor")]
        public string BackgroundColor { get; set; }

        [XmlAttribute("configuration")]
        public string Configuration { get; set; }

        [XmlAttribute("distance")]
        public string Distance { get; set; }

        [XmlAttribute("fontFamily")]
        public string FontFamily { get; set; }

        [XmlAttribute("fontSize")]
        public string FontSize { get; set; }

        [XmlAttribute("fontStyle")]
        public string FontStyle { get; set; }

        [XmlAttribute("hasLineColor")]
        public string HasLineColor { get; set; }

        [XmlAttribute("hasText")]
        public string HasText { get; set; }

        [XmlAttribute("height")]
        public string Height { get; set; }

        [XmlAttribute("modelName")]
        public string ModelName { get; set; }

        [XmlAttribute("preferredPlacement")]
        public string PreferredPlacement { get; set; }

        [XmlAttribute("ratio")]
        public string Ratio { get; set; }

        [XmlAttribute("textColor")]
        public string TextColor { get; set; }

        [XmlAttribute("visible")]
        public string Visible { get; set; }

        [XmlAttribute("width")]
        public string Width { get; set; }

        [XmlAttribute("x")]
        public string X { get; set; }

        [XmlAttribute("y")]
        public string Y { get; set; }

        [XmlAttribute("hasBackgroundColor")]
        public string HasBackgroundColor { get; set; }

        [XmlAttribute("modelPosition")]
        public string ModelPosition { get; set; }

        /// <summary>
        /// The label's visible text is the element's character content, not an attribute. XmlText
        /// gathers the text nodes of the element here.
        /// </summary>
        [XmlText]
        public string Text { get; set; }
}

/// <summary>
/// The graph element. Unlike Node and Edge, it maps only a single data child. Node and Edge keep
/// all their elements in document order.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("graph", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Graph
{

        [XmlElement("data", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public Data Data { get; set; }

        [XmlElement("node", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public List<Node> Node { get; set; }

        [XmlElement("edge", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public List<Edge> Edge { get; set; }

        /// <summary>
        /// GraphML edge direction default, stored exactly as read.
        /// </summary>
        [XmlAttribute("edgedefault")]
        public string Edgedefault { get; set; }

        [XmlAttribute("id")]
        public string Id { get; set; }
}

/// <summary>
/// Icon realizer in the yed/3 namespace. Its ShapeNode and ImageNode children are matched in the
/// yWorks graphml namespace, so the namespaces must match exactly or the children stay null.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("NodeRealizerIcon", Namespace = "http://www.yworks.com/xml/yed/3")]
public class NodeRealizerIcon
{

        [XmlElement("ShapeNode", Namespace = "http://www.yworks.com/xml/graphml")]
        public ShapeNode ShapeNode { get; set; }

        [XmlElement("ImageNode", Namespace = "http://www.yworks.com/xml/graphml")]
	public ImageNode ImageNode { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute("ImageNode", Namespace = "http://www.yworks.com/xml/graphml")]
public class ImageNode
{

        [XmlElement("Geometry", Namespace = "http://www.yworks.com/xml/graphml")]
        public Geometry Geometry { get; set; }

        [XmlElement("Fill", Namespace = "http://www.yworks.com/xml/graphml")]
        public Fill Fill { get; set; }

        [XmlElement("BorderStyle", Namespace = "http://www.yworks.com/xml/graphml")]
        public BorderStyle BorderStyle { get; set; }

        [XmlElement("NodeLabel", Namespace = "http://www.yworks.com/xml/graphml")]
        public NodeLabel NodeLabel { get; set; }
}

/// <summary>
/// Document root. Besides the content elements, it models the namespace declarations and the schema
/// location as attributes so they take part in the load and save round trip.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("graphml", Namespace = "http://graphml.graphdrawing.org/xmlns")]
public class Graphml
{
        [XmlElement("key", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public List<Key> Key { get; set; }

        [XmlElement("graph", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public Graph Graph { get; set; }

        [XmlElement("data", Namespace = "http://graphml.graphdrawing.org/xmlns")]
        public Data Data { get; set; }

        [XmlAttribute("xmlns")]
        public string Xmlns { get; set; }

        /// <summary>
        /// Each prefix declaration is mapped as an attribute in the reserved xmlns namespace, with
        /// the prefix as its local name.
        /// </summary>
        [XmlAttribute(AttributeName = "java", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Java { get; set; }

        [XmlAttribute(AttributeName = "sys", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Sys { get; set; }

        [XmlAttribute(AttributeName = "x", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string X { get; set; }

        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }

        [XmlAttribute(AttributeName = "y", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Y { get; set; }

        [XmlAttribute(AttributeName = "yed", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Yed { get; set; }

        /// <summary>
        /// schemaLocation belongs to the XML Schema instance namespace, which is why it uses that
        /// namespace rather than xmlns.
        /// </summary>
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }

        /// <summary>
        /// Serializes this object tree to path. FileMode.Create makes a new file or truncates an
        /// existing one. The using block disposes the stream even if Serialize throws, and any
        /// exception still reaches the caller.
        /// </summary>
        public void Save(string path )
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Graphml));

            using (System.IO.FileStream fstream = new System.IO.FileStream(path, System.IO.FileMode.Create))
            {
                serializer.Serialize(fstream, this);
            }
        }

        /// <summary>
        /// Resolves fileName against the static Content_Manager.flowchartsFolderPath. It returns
        /// null in two cases, both after logging: when the file is missing, and when reading or
        /// parsing fails. Otherwise it returns the deserialized Graphml.
        /// </summary>
        static public Graphml Load(string fileName, Content_Manager contentManager)
        {
            string contentPath = Content_Manager.flowchartsFolderPath;
	        string path = System.IO.Path.Combine(contentPath, fileName);
	        // The file is checked first so that a missing file gets its own "NOT found" message
	        // naming the folder, instead of passing through the generic catch.
	        if (System.IO.File.Exists(path) == true)
	        {
                	System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Graphml));
                	try
                	{
                    		System.IO.FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Open);
                    		// The serializer is built for typeof(Graphml), so a successful
                    		// Deserialize yields that type. The as cast only narrows the static
                    		// type.
                    		Graphml graph = serializer.Deserialize(stream) as Graphml;
                    		stream.Close();
                    		return graph;
                	}
                	catch (System.Exception e)
                	{
                            ToolsImporter.LogMessage("---------------------- GRAPH ERROR [" + fileName + "] ----------------------------\n");
                            ToolsImporter.LogError("ERROR in " + fileName + ": " + e + "\n");
                            return null;
                	}
	        }
                else
                {
                    // Same banner as the parse-failure path, followed by the folder that was
                    // searched.
                    ToolsImporter.LogMessage("---------------------- GRAPH ERROR [" + fileName + "] ----------------------------\n");
                    ToolsImporter.LogError("File '" + fileName + "' NOT found in " + contentPath + "!\n");
                }
            return null;
        }

        /// <summary>
        /// Parses GraphML from an in-memory string without touching the file system. Unlike Load it
        /// has no catch, so malformed text throws to the caller instead of returning null.
        /// </summary>
        static public Graphml LoadFromText(string text) {
                System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(Graphml));
                System.IO.TextReader tr = new System.IO.StringReader(text);
                return Serializer.Deserialize(tr) as Graphml;
        }

}


/// <summary>
/// Flat record of per-node settings held in public fields rather than properties. Field-based
/// serializers see these public fields, and they carry no XML mapping attributes.
/// </summary>
[System.Serializable]
public class graphNodeData
{
    public string nodeText;
    public int id;
    /// <summary>
    /// NodeType, StepType and actorKnowledgeNodeType are enums or types defined elsewhere. Their
    /// values are not set here.
    /// </summary>
    public NodeType nodeType;
    public StepType stepType;
    public bool stepResult;
    public float stepDuration;
    public Manager.Actors selectedActor;
    public string selectedActorKnowledge;
    public actorKnowledgeNodeType actorKnowledgeType;
    public bool dontGoToParent;
    public bool isTopic;
    public int priority;
    public bool isReset;
    public bool storeAndUpdate;
    public bool oneShot;
    /// <summary>
    /// The initializers only restate the bool default, so a new instance has both flags false, as
    /// does id.
    /// </summary>
    public bool isActorKnowledge = false;
    public bool isDebug = false;
    public graphNodeData()
    {
        this.id = 0;
    }
}

/// <summary>
/// Flat record of one edge's settings. Source and target are ints, whereas Edge stores its
/// endpoints as GraphML id strings, so any conversion between the two must happen outside these
/// classes.
/// </summary>
[System.Serializable]
public class graphEdgeData
{
    public string name;
    public string label;
    /// <summary>
    /// Parent and child ends are described twice, once by NodeType and once by node name, and
    /// nothing here keeps the two in sync.
    /// </summary>
    public NodeType childType;
    public string childNodeName;
    public NodeType parentType;
    public string parentNodeName;
    public bool state;
    public int source;
    public int target;
}
