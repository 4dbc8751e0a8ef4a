// Stand-in for the DSL Tools diagram serialization (Microsoft.VisualStudio.Modeling.Diagrams ShapeElement/Diagram/
// BinaryLinkShape serializers, CoreDesignSurfaceSerializationBehavior and its moniker resolver). A shape is written as
//   <classShape Id="..." absoluteBounds="x, y, w, h" [isExpanded="false"] [name="..."]>
//     <DataClassMoniker Name="..." />            (its model element, in the element serializer's moniker form)
//     <nodes><shapeMoniker Id="..." /> x2</nodes> (connectors: their two end shapes)
//     <nestedChildShapes> ...child shapes... </nestedChildShapes>
//   </classShape>
// and read back the same way: subjects through monikers resolved when the load transaction ends, connector ends by Id.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
    public class ShapeElementSerializer : DomainClassXmlSerializer
    {
        private const string NestedChildShapesTag = "nestedChildShapes";
        private const string NodesTag = "nodes";

        /// <summary>The tag of an element: its class name, first letter in lower case.</summary>
        private static string TagOf(Type type)
        {
            return char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1);
        }

        private static DomainClassInfo ClassOfTag(Partition partition, string tag)
        {
            return string.IsNullOrEmpty(tag) ? null : partition.DomainDataDirectory.FindDomainClass(char.ToUpperInvariant(tag[0]) + tag.Substring(1));
        }

        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            writer.WriteStartElement(string.IsNullOrEmpty(XmlTagName) ? TagOf(element.GetType()) : XmlTagName);
            WritePropertiesAsAttributes(serializationContext, element, writer);
            WriteElements(serializationContext, element, writer);
            writer.WriteEndElement();
        }

        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            DomainClassInfo domainClass = ClassOfTag(partition, reader.LocalName);
            if (domainClass == null || domainClass.ImplementationClass.IsAbstract)
            {
                return null;
            }
            Guid id;
            PropertyAssignment[] assignments = Guid.TryParse(reader.GetAttribute("Id"), out id)
                ? new[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) }
                : new PropertyAssignment[0];
            return domainClass.DomainModel.Instance.CreateElement(partition, domainClass.ImplementationClass, assignments);
        }

        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (!string.IsNullOrEmpty(XmlTagName) && reader.LocalName != XmlTagName)
            {
                return null;
            }
            return CreateInstance(serializationContext, reader, partition);
        }

        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            ShapeElement shape = (ShapeElement)element;
            writer.WriteAttributeString("Id", shape.Id.ToString("D"));
            writer.WriteAttributeString("absoluteBounds", shape.AbsoluteBoundingBox.ToString());
            if (!shape.IsExpanded)
            {
                writer.WriteAttributeString("isExpanded", "false");
            }
            string name = shape is Diagram ? ((Diagram)shape).Name : shape is Compartment ? ((Compartment)shape).Name : null;
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteAttributeString("name", name);
            }
        }

        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ShapeElement shape = (ShapeElement)element;
            string bounds = reader.GetAttribute("absoluteBounds");
            if (bounds != null)
            {
                try
                {
                    shape.AbsoluteBoundingBox = RectangleD.Parse(bounds);
                }
                catch (FormatException)
                {
                    SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Invalid absoluteBounds '" + bounds + "'.", reader as IXmlLineInfo);
                }
            }
            shape.IsExpanded = reader.GetAttribute("isExpanded") != "false";
            string name = reader.GetAttribute("name");
            if (shape is Diagram)
            {
                ((Diagram)shape).Name = name;
            }
            else if (shape is Compartment)
            {
                ((Compartment)shape).Name = name;
            }
        }

        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            ShapeElement shape = (ShapeElement)element;
            ModelElement subject = shape.ModelElement;
            if (subject != null && !(shape is Diagram))
            {
                DomainClassXmlSerializer subjectSerializer = serializationContext.Directory.GetSerializer(subject.GetDomainClass().Id);
                DomainRelationshipXmlSerializer relSerializer = (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(PresentationViewsSubject.DomainClassId);
                if (subjectSerializer != null && !string.IsNullOrEmpty(subjectSerializer.MonikerTagName))
                {
                    subjectSerializer.WriteMoniker(serializationContext, subject, writer, shape, relSerializer);
                }
            }
            BinaryLinkShape link = shape as BinaryLinkShape;
            if (link != null && link.FromShape != null && link.ToShape != null)
            {
                writer.WriteStartElement(NodesTag);
                foreach (NodeShape node in new[] { link.FromShape, link.ToShape })
                {
                    writer.WriteStartElement(TagOf(node.GetType()) + "Moniker");
                    writer.WriteAttributeString("Id", node.Id.ToString("D"));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            if (shape.NestedChildShapes.Count > 0)
            {
                writer.WriteStartElement(NestedChildShapesTag);
                foreach (ShapeElement child in shape.NestedChildShapes)
                {
                    DomainClassXmlSerializer childSerializer = serializationContext.Directory.GetSerializer(child.GetDomainClass().Id);
                    if (childSerializer != null)
                    {
                        childSerializer.Write(serializationContext, child, writer);
                    }
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Reads the subject moniker, connector ends and nested shapes; stops at the first element it does not know.</summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ShapeElement shape = (ShapeElement)element;
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string tag = reader.LocalName;
                if (tag == NestedChildShapesTag)
                {
                    ReadNestedChildShapes(serializationContext, shape, reader);
                }
                else if (tag == NodesTag && shape is BinaryLinkShape)
                {
                    ReadNodes((BinaryLinkShape)shape, reader);
                }
                else if (!ReadSubjectMoniker(serializationContext, shape, reader))
                {
                    return;
                }
            }
        }

        private static bool ReadSubjectMoniker(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
        {
            const string suffix = "Moniker";
            string tag = reader.LocalName;
            DomainClassInfo subjectClass = tag.EndsWith(suffix, StringComparison.Ordinal) ? ClassOfTag(shape.Partition, tag.Substring(0, tag.Length - suffix.Length)) : null;
            DomainClassXmlSerializer subjectSerializer = subjectClass == null ? null : serializationContext.Directory.GetSerializer(subjectClass.Id);
            Moniker moniker = subjectSerializer == null ? null : subjectSerializer.TryCreateMonikerInstance(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId, shape.Partition);
            if (moniker == null)
            {
                return false;
            }
            new PresentationViewsSubject(shape.Partition, new[] { new RoleAssignment(PresentationViewsSubject.SubjectDomainRoleId, moniker), new RoleAssignment(PresentationViewsSubject.PresentationDomainRoleId, shape) }, null);
            SerializationUtilities.Skip(reader);
            return true;
        }

        private static void ReadNodes(BinaryLinkShape link, XmlReader reader)
        {
            List<Guid> ids = new List<Guid>();
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    Guid id;
                    if (Guid.TryParse(reader.GetAttribute("Id"), out id))
                    {
                        ids.Add(id);
                    }
                    SerializationUtilities.Skip(reader);
                }
            }
            SerializationUtilities.Skip(reader);
            if (ids.Count == 2)
            {
                link.PendingNodeIds = ids.ToArray();
            }
        }

        private static void ReadNestedChildShapes(SerializationContext serializationContext, ShapeElement parent, XmlReader reader)
        {
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    DomainClassInfo childClass = ClassOfTag(parent.Partition, reader.LocalName);
                    DomainClassXmlSerializer childSerializer = childClass == null ? null : serializationContext.Directory.GetSerializer(childClass.Id);
                    ShapeElement child = childSerializer == null ? null : childSerializer.TryCreateInstance(serializationContext, reader, parent.Partition) as ShapeElement;
                    if (child == null)
                    {
                        SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Unexpected shape '" + reader.LocalName + "'.", reader as IXmlLineInfo);
                        SerializationUtilities.Skip(reader);
                        continue;
                    }
                    parent.NestedChildShapes.Add(child);
                    childSerializer.Read(serializationContext, child, reader);
                }
            }
            SerializationUtilities.Skip(reader);
        }
    }

    public class NodeShapeSerializer : ShapeElementSerializer
    {
    }

    public class CompartmentShapeSerializer : NodeShapeSerializer
    {
    }

    public class DiagramSerializer : NodeShapeSerializer
    {
    }

    public class BinaryLinkShapeSerializer : ShapeElementSerializer
    {
    }

    /// <summary>Writes a subject reference as the subject's qualified name, and reads it back as a moniker.</summary>
    public class PresentationViewsSubjectSerializer : DomainRelationshipXmlSerializer
    {
        public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
        {
            return new Moniker(new MonikerKey(monikerString, PresentationViewsSubject.DomainClassId, domainClassId, store), store);
        }

        public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
        {
            return serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id).CalculateQualifiedName(serializationContext.Directory, targetElement);
        }
    }

    public sealed class CoreDesignSurfaceSerializationBehavior : DomainXmlSerializationBehavior
    {
        public static readonly CoreDesignSurfaceSerializationBehavior Instance = new CoreDesignSurfaceSerializationBehavior();

        private CoreDesignSurfaceSerializationBehavior()
        {
        }

        public override ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers
        {
            get
            {
                // This stub lists only two entries. The DSL Tools behavior lists a serializer for
                // each core design surface class, such as diagrams, node shapes, compartment
                // shapes and link shapes.
                return new List<DomainXmlSerializerDirectoryEntry>
                {
                    new DomainXmlSerializerDirectoryEntry(ShapeElementId, typeof(ShapeElementSerializer)),
                    new DomainXmlSerializerDirectoryEntry(PresentationViewsSubject.DomainClassId, typeof(PresentationViewsSubjectSerializer))
                }.AsReadOnly();
            }
        }

        public override ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> AllNamespaces
        {
            // No namespace entries are registered here, while the DSL Tools behavior registers the
            // XML namespace of the core design surface.
            get { return new List<DomainXmlSerializerNamespaceEntry>().AsReadOnly(); }
        }

        private static readonly Guid ShapeElementId = new Guid("9321e0d2-d2d5-4dd5-b2f9-a1f83b9fee02");
    }

    /// <summary>Resolves monikers by the qualified names the serializers of the directory give the elements.</summary>
    public class CoreDesignSurfaceSerializationBehaviorMonikerResolver : SimpleMonikerResolver
    {
        private readonly DomainXmlSerializerDirectory directory;

        public CoreDesignSurfaceSerializationBehaviorMonikerResolver(Store store, DomainXmlSerializerDirectory directory)
            : base(store)
        {
            this.directory = directory;
        }

        protected override string CalculateQualifiedName(ModelElement mel)
        {
            DomainClassXmlSerializer serializer = directory.GetSerializer(mel.GetDomainClass().Id);
            return serializer == null ? null : serializer.CalculateQualifiedName(directory, mel);
        }
    }
}
