using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializes InheritanceConnector shapes as "inheritanceConnector" elements; its moniker tag
	/// and attribute names are empty strings.
	/// </summary>
	internal class InheritanceConnectorSerializer : BinaryLinkShapeSerializer
	{
		/// <summary>
		/// Maps an XML tag name to a non-abstract descendant of InheritanceConnector's domain
		/// class. It stays null until TryCreateInstance first meets an element whose name is not
		/// XmlTagName, and is then built once and reused by this instance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same kind of map keyed by moniker tag names, built on the first unmatched
		/// TryCreateMonikerInstance call.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		public InheritanceConnectorSerializer()
		{
		}

		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "inheritanceConnector";
			}
		}

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads attributes via the base class, then loops over child elements. Each pass lets
		/// base.ReadElements consume the children it knows; if the reader still sits on an element
		/// afterwards, that element is unknown, so it is reported and skipped and the loop tries
		/// again. The loop stops on a failed result, EOF or a non-element node such as the end tag.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <inheritanceConnector/> has no children, so moving to a
			// first child would step outside it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					base.ReadElements(serializationContext, element, reader);
					// Still being on an element after ReadElements means nothing recognized it;
					// without the Skip below the loop would stop on it forever.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Runs on every path, including empty elements and failed reads, so the reader always
			// moves on from this element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Returns null unless the result has not failed and the reader is on an element. An exact
		/// current-culture match with "inheritanceConnector" creates an InheritanceConnector.
		/// Otherwise the descendant table is consulted. For example, &lt;inheritanceConnector&gt;
		/// yields a new connector, while &lt;foo&gt; with no descendant registered under "foo"
		/// yields null.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement value = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					value = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// The table is built from the partition passed on the first miss and is
						// reused for later calls.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				    if (derivedClasses.TryGetValue(localName, out DomainClassInfo derivedClass) && derivedClass != null)
				    {
				        // Creation is handed to the descendant's own serializer so that its
				        // CreateInstance override builds the derived type.
				        InheritanceConnectorSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as InheritanceConnectorSerializer;
						value = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Ignores the reader and returns an empty connector in the partition; Read fills in its
		/// properties afterwards.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new InheritanceConnector(partition) ;
		}

		/// <summary>
		/// Walks every descendant of InheritanceConnector's domain class. It skips abstract
		/// implementation types, classes without a serializer and serializers with a null or empty
		/// tag. Two descendants with the same tag make Dictionary.Add throw ArgumentException.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Current-culture keys match the string.Compare used for this class's own tag in
			// TryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(InheritanceConnector.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo item in allDescendants)
				{
					Type implementationClass = item.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								derivedClasses.Add(xmlTagName, item);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors TryCreateInstance for monikers. The current element's local name is compared
		/// with MonikerTagName; otherwise a descendant whose serializer declares that moniker tag
		/// is found and asked to build the moniker. Null comes back when nothing matches or the
		/// reader is not on an element.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker value = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					value = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				    if (derivedClassMonikers.TryGetValue(localName, out DomainClassInfo derivedClass) && derivedClass != null)
				    {
				        InheritanceConnectorSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as InheritanceConnectorSerializer;
						value = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Throws NotSupportedException for any call, so only a descendant serializer's override
		/// can produce a moniker.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike ConstructDerivedClassesLookupTable, this does not filter out abstract
		/// implementation classes; the same duplicate-key rule applies to moniker tags.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(InheritanceConnector.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo item in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							derivedClassMonikers.Add(monikerTagName, item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes nothing to the writer; it only reports through CannotMonikerizeElement.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "InheritanceConnector");
		}

		/// <summary>
		/// Opens the element in the schema target namespace when one is set, otherwise without a
		/// namespace. It writes attributes, then child elements only if attribute writing left the
		/// result unfailed. The end element is written even after a failure, so the start and end
		/// tags stay paired.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Delegates to the serializer of the element that embeds this connector. Returns an empty
		/// string when no embedding element is found.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			InheritanceConnector inheritanceConnector = element as InheritanceConnector;
			ModelElement modelElement = DomainClassInfo.FindEmbeddingElement(inheritanceConnector);
			if (modelElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, modelElement);
			}
			return string.Empty;
		}

		/// <summary>
		/// Same delegation as CalculateQualifiedName, but for the moniker qualifier.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			InheritanceConnector inheritanceConnector = element as InheritanceConnector;
			ModelElement modelElement = DomainClassInfo.FindEmbeddingElement(inheritanceConnector);
			if (modelElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, modelElement);
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Serializes ORDesignerDiagram elements under the "Diagram" tag with the same read, write and
	/// lookup pattern as the connector serializer. It adds root-element reading with version and
	/// schema checks, and root-element writing.
	/// </summary>
	internal abstract class ORDesignerDiagramSerializerBase : DiagramSerializer
	{
		/// <summary>
		/// Tag-to-class map for non-abstract descendants of ORDesignerDiagramBase's domain class,
		/// built on the first unmatched tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Moniker-tag map over the same descendants, built on the first unmatched moniker tag.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		protected ORDesignerDiagramSerializerBase()
		{
		}

		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "Diagram";
			}
		}

		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Attributes first, then children; unknown child elements are reported and skipped until
		/// the end tag, EOF or failure, and the closing Skip moves the reader on.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					base.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates an ORDesignerDiagram on an exact "Diagram" match. Otherwise it lets a
		/// descendant's serializer create the instance, or returns null for an unknown name.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			ModelElement value = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					value = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				    if (derivedClasses.TryGetValue(localName, out DomainClassInfo derivedClass) && derivedClass != null)
				    {
				        ORDesignerDiagramSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ORDesignerDiagramSerializerBase;
						value = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Returns an empty diagram in the partition; Read populates it later.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new ORDesignerDiagram(partition) ;
		}

		/// <summary>
		/// The table is rooted at ORDesignerDiagramBase's domain class, while CreateInstance here
		/// builds ORDesignerDiagram.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ORDesignerDiagramBase.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo item in allDescendants)
				{
					Type implementationClass = item.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								derivedClasses.Add(xmlTagName, item);
							}
						}
					}
				}
			}
		}

		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			Moniker value = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					value = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
				    if (derivedClassMonikers.TryGetValue(localName, out DomainClassInfo derivedClass) && derivedClass != null)
				    {
				        ORDesignerDiagramSerializerBase derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as ORDesignerDiagramSerializerBase;
						value = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Throws NotSupportedException for any call; moniker creation exists only through
		/// descendant overrides found by TryCreateMonikerInstance.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(ORDesignerDiagramBase.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo item in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(item.Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							derivedClassMonikers.Add(monikerTagName, item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only reports that a diagram cannot be written as a moniker; the writer is untouched.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "ORDesignerDiagram");
		}

		/// <summary>
		/// Same element layout as the connector's Write: optional namespace, dslVersion from the
		/// settings, then attributes and, if no failure, child elements.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns the embedding element's qualified name via its serializer, or an empty string
		/// when the diagram is not embedded.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			ORDesignerDiagram oRDesignerDiagram = element as ORDesignerDiagram;
			ModelElement modelElement = DomainClassInfo.FindEmbeddingElement(oRDesignerDiagram);
			if (modelElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, modelElement);
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the embedding element's moniker qualifier via its serializer, or an empty string
		/// when there is none.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			ORDesignerDiagram oRDesignerDiagram = element as ORDesignerDiagram;
			ModelElement modelElement = DomainClassInfo.FindEmbeddingElement(oRDesignerDiagram);
			if (modelElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(modelElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, modelElement);
			}
			return string.Empty;
		}

		/// <summary>
		/// The version is checked first, and a failed result stops all reading. With a resolver and
		/// a non-empty root namespace, the first resolved schema is used to validate through a
		/// wrapping reader. If no schema resolves, NoSchema is reported and reading goes on
		/// unvalidated. A null element is left for Read to reject.
		/// </summary>
		public override void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				if (schemaResolver != null)
				{
					string namespaceURI = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(namespaceURI))
					{
						IList<string> list = schemaResolver.ResolveSchema(namespaceURI);
						if (list != null && list.Count > 0)
						{
							// For example, two schema paths for one namespace report
							// AmbiguousSchema naming list[0], and validation then uses list[0]
							// alone.
							if (list.Count > 1)
							{
								ORDesignerSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, namespaceURI, list[0]);
							}
							// The schema set shares the outer reader's name table.
							System.Xml.Schema.XmlSchemaSet xmlSchemaSet = new System.Xml.Schema.XmlSchemaSet(reader.NameTable);
							xmlSchemaSet.Add(namespaceURI, list[0]);
							XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
							// Auto lets the wrapping reader detect the conformance level from the
							// wrapped reader instead of forcing document-level rules.
							xmlReaderSettings.ConformanceLevel = ConformanceLevel.Auto;
							xmlReaderSettings.ValidationType = ValidationType.Schema;
							xmlReaderSettings.Schemas = xmlSchemaSet;
							ORDesignerSerializationBehaviorSchemaValidationCallback oRDesignerSerializationBehaviorSchemaValidationCallback = new ORDesignerSerializationBehaviorSchemaValidationCallback(serializationContext);
							xmlReaderSettings.ValidationEventHandler += oRDesignerSerializationBehaviorSchemaValidationCallback.Handler;
							using (XmlReader xmlReader = XmlReader.Create(reader, xmlReaderSettings))
							{
								// The callback gets the validating reader before Read starts, so
								// the errors it reports carry that reader's position.
								oRDesignerSerializationBehaviorSchemaValidationCallback.Reader = xmlReader;
								Read(serializationContext, element, xmlReader);
							}
							// Returning here keeps the unvalidated Read below from reading the
							// same element a second time.
							return;
						}
						ORDesignerSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, namespaceURI);
					}
				}
				Read(serializationContext, element, reader);
			}
		}

		protected virtual void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			Version version = new Version("1.0.0.0");
			string attribute = reader.GetAttribute("dslVersion");
			if (attribute != null)
			{
				try
				{
					Version fileVersion = new Version(attribute);
					if (fileVersion != version)
					{
						ORDesignerSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, version, fileVersion);
					}
				}
				catch (ArgumentException)
				{
					ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attribute);
				}
				catch (FormatException)
				{
					ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attribute);
				}
				catch (OverflowException)
				{
					ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), attribute);
				}
			}
		}

		public override void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.Version = new Version("1.0.0.0");
			Write(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Routes schema validation events into the serialization context as SchemaValidationError
		/// messages, tagged with the validating reader.
		/// </summary>
		private sealed class ORDesignerSerializationBehaviorSchemaValidationCallback
		{
		    private SerializationContext serializationContext;
			private XmlReader reader;

			internal ORDesignerSerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
			{
				this.serializationContext = serializationContext;
			}

			internal XmlReader Reader
			{
				[DebuggerStepThrough]
				set
				{
					reader = value;
				}
			}

			/// <summary>
			/// Does nothing when the context is null; otherwise every validation event, whatever
			/// its severity, goes to SchemaValidationError.
			/// </summary>
			internal void Handler(object sender, System.Xml.Schema.ValidationEventArgs e)
			{
				if (serializationContext != null)
				{
					ORDesignerSerializationBehaviorSerializationMessages.SchemaValidationError(serializationContext, reader, e.Message);
				}
			}
		}
	}

	/// <summary>
	/// Concrete diagram serializer with no overrides; all reading, writing and lookup behavior
	/// comes from ORDesignerDiagramSerializerBase.
	/// </summary>
	internal class ORDesignerDiagramSerializer : ORDesignerDiagramSerializerBase
	{
		public ORDesignerDiagramSerializer()
		{
		}
	}
}
