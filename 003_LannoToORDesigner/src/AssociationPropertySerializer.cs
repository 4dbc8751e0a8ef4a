namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Text;
	using System.Xml;
	using LannoTo.CodeGenerator;
	using LannoTo.CodeGenerator.NHibernate;
	using Microsoft.VisualStudio.Modeling;

	/// <summary>
	/// Serializes and deserializes instances of the AssociationProperty class.
	/// </summary>
	internal class AssociationPropertySerializer : MemberSerializer
	{
		/// <summary>
		/// Maps moniker tag names of classes derived from AssociationProperty to their domain
		/// classes. It is null until the first moniker lookup needs it.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Initializes a new instance of the AssociationPropertySerializer class.
		/// </summary>
		public AssociationPropertySerializer()
		{
			this.CustomConstructor();
		}

		/// <summary>
		/// The default (no-op) constructor logic.
		/// </summary>
		private void DefaultConstructor()
		{
		}

		#region Elements

		/// <summary>
		/// Gets the Xml tag name that this serializer handles.
		/// </summary>
		/// <value>The Xml tag name.</value>
		public override string XmlTagName
		{
			get
			{
				return this.CustomXmlTagName;
			}
		}
		
		/// <summary>
		/// Gets the Xml tag name for monikers that this serializer handles.
		/// </summary>
		/// <value>The unqualified class name string.</value>
		public override string MonikerTagName
		{
			get
			{
				return this.CustomMonikerTagName;
			}
		}

		/// <summary>
		/// The default Xml tag name for monikers.
		/// </summary>
		private string DefaultMonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "associationPropertyMoniker";
			}
		}
		
		/// <summary>
		/// Gets the Xml attribute name for the moniker that this serializer handles.
		/// </summary>
		/// <value>The unqualified class name string.</value>
		public override string MonikerAttributeName
		{
			get
			{
				return this.CustomMonikerAttributeName;
			}
		}

		/// <summary>
		/// The default Xml attribute name for the moniker.
		/// </summary>
		private string DefaultMonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Name";
			}
		}
		#endregion

		#region Reading

		/// <summary>
		/// Reads the XmlReader to construct the portion of the model that this serializer handles.

		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The ModelElement into which to read data, or null if this serializer is not in charge of creating the instance.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			this.CustomRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads the properties that are represented as xml attributes.

		/// Does not set model properties represented as Xml elements or creates instances of those properties
		/// represented as xml elements.

		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The element that should be populated.</param>
		/// <param name="reader">The reader that is currently reading the attributes.</param>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Reads all Xml-Element-based properties and roles of instances of this class.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The element to be populated with values from the XmlReader.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			// The base elements are read first, and then this class's ElementType content.
			this.CustomReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// Attempts to create a ModelElement if the given XmlReader supports this serializer.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="partition">The Partition into which the created ModelElement should be placed.</param>
		/// <returns>A ModelElement created by this serializer, or null if this serializer does not support the given XmlReader.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return this.CustomTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Instantiates a ModelElement of the type represented by this serializer.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="partition">The Partition into which the created ModelElement should be placed.</param>
		/// <returns>The created ModelElement.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return this.CustomCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Attempts to create a Moniker if the given XmlReader supports this serializer.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance created by this serializer, or null if this serializer does not support the given Xml element.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// The default implementation for creating a Moniker if the given XmlReader supports this serializer.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance, or null if this serializer does not support the given Xml element.</returns>
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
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
			Moniker result = null;
			// Returns null, rather than throwing, when an earlier error is recorded or the reader
			// is not on an element, so callers can try other serializers.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Tag names are compared with current-culture rules, and the lookup table for
				// derived classes uses the same comparer.
				if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// The table of derived-class tags is built lazily on first use and then reused
					// for the lifetime of this serializer instance.
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// Tags that belong to derived classes are handed to that class's serializer.
					// Unknown tags yield null.
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// This assumes each derived class's serializer derives from this one;
						// otherwise the "as" cast yields null and the next call throws.
						AssociationPropertySerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AssociationPropertySerializer;
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a Moniker for the type represented by this serializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader to use to construct the Moniker.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance, or null if the moniker is missing.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// The default implementation for creating a Moniker from the moniker attribute.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader to use to construct the Moniker.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance, or null if the moniker is missing.</returns>
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A missing or empty moniker attribute is reported through the context instead of
			// throwing, and no moniker is created.
			if (string.IsNullOrEmpty(monikerString))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			// This assumes relDomainClassId resolves to a relationship serializer; a null here
			// would throw.
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, AssociationProperty.DomainClassId, monikerString, partition.Store);
			moniker.Location = serializationContext.Location;
			// Line and column are recorded only when the reader exposes position info, so that
			// later errors for unresolved monikers can point into the file.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Constructs a lookup table which can lookup a Moniker Xml tag name to get the domain class
		/// that represents this Xml tag name.
		/// </summary>
		/// <remarks>
		/// We need to construct this dictionary only once; on the first call TryCreateMonikerInstance.
		/// </remarks>
		/// <param name="serializationContext">Serialization context in which we can get Xml serializers.</param>
		/// <param name="domainDataDirectory">Domain data directory available at Partition.DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The table is built with the same culture comparer as the tag lookup. Add throws if
			// two descendants report the same moniker tag.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(AssociationProperty.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> descendants = domainClass.AllDescendants;
			if (descendants != null)
			{
				foreach (DomainClassInfo descendant in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string tagNameToHandle = serializer.MonikerTagName;
						// Descendants with no moniker tag cannot be looked up by tag, so they are
						// left out.
						if (!string.IsNullOrEmpty(tagNameToHandle))
						{
							this.derivedClassMonikers.Add(tagNameToHandle, descendant);
						}
					}
				}
			}
		}
		#endregion
		#region Writing

		/// <summary>
		/// Writes out a Moniker element of the domain class that this serializer is for.
		/// Examples: "MyDomainModel/BeautifulClass" or "/MyDomainModel/BeautifulClass"
		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement to be persisted.</param>
		/// <param name="writer">The XmlWriter to write to. Should be positioned on an open element context.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relSerializer">The serializer for the xml-element relationship used to write this element's moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			this.CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		/// <summary>
		/// The default implementation for writing out a Moniker element.
		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement to be persisted.</param>
		/// <param name="writer">The XmlWriter to write to. Should be positioned on an open element context.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relSerializer">The serializer for the xml-element relationship used to write this element's moniker.</param>
		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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
			if (sourceRolePlayer == null)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if (relSerializer == null)
			{
				throw new ArgumentNullException("relSerializer");
			}
			// The reference is computed before any output is written, so a throw here leaves no
			// partial element.
			string reference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, reference);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Serializes the ModelElement to the provided XmlWriter with proper schema-type element names.
		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement to be persisted.</param>
		/// <param name="writer">The XmlWriter to write to. Should be positioned on an open element context.</param>
		/// <param name="rootElementSettings">For root elements, additional settings that can influence the serialization, like namespace and version.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			this.CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Writes all persisted properties of the AssociationProperty as Xml attributes.

		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The object that should be serialized.</param>
		/// <param name="writer">The XmlWriter that will write the Xml.</param>
		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Writes all ModelElements to Xml that are represented as elements on their embedding relationship.

		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement whose elements should be written.</param>
		/// <param name="writer">The XmlWriter that should be used to write the Xml.</param>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			// The base elements are written before the ElementType element, matching the order
			// used when reading.
			this.CustomWriteElements(serializationContext, element, writer);
		}
		#endregion

		#region Lookups

		/// <summary>
		/// Calculates the absolute moniker for the given element instance.
		/// </summary>
		/// <param name="directory">The directory from which serializers can be retrieved.</param>
		/// <param name="element">The instance to retrieve a moniker for.</param>
		/// <returns>The moniker for the given element instance, or null if a moniker cannot be constructed.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return this.CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Retrieves the local moniker of the given instance.
		/// For elements, this would be xyzRef, for Model, this would be dslDefinitionRef
		/// </summary>
		/// <param name="directory">The directory from which serializers can be retrieved.</param>
		/// <param name="element">The instance to retrieve a moniker for.</param>
		/// <returns>The local moniker for the given element instance, or string.Empty if a moniker can't be constructed.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return this.CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// The default implementation for retrieving the moniker qualifier from the embedding element.
		/// </summary>
		/// <param name="directory">The directory from which serializers can be retrieved.</param>
		/// <param name="element">The instance to retrieve a moniker for.</param>
		/// <returns>The moniker qualifier, or string.Empty if there is no embedding element.</returns>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			AssociationProperty associationProperty = element as AssociationProperty;
			// The qualifier is taken from the embedding element's serializer. An element with no
			// embedding parent has an empty qualifier.
			ModelElement embeddingElement = DomainClassInfo.FindEmbeddingElement(associationProperty);
			if (embeddingElement != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, embeddingElement);
			}
			return string.Empty;
		}
		#endregion

		#region Customizations

		/// <summary>
		/// A hook for implementing a custom constructor for the AssociationPropertySerializer class instead of
		/// the default (no-op) constructor.
		/// </summary>
		private void CustomConstructor()
		{
			this.DefaultConstructor();
		}

		/// <summary>
		/// A custom implementation for the XmlTagName property.
		/// </summary>
		private string CustomXmlTagName
		{
			get
			{
				return "Association";
			}
		}

		/// <summary>
		/// A custom implementation for the MonikerTagName.
		/// </summary>
		public string CustomMonikerTagName
		{
			get
			{
				return this.DefaultMonikerTagName;
			}
		}

		/// <summary>
		/// A custom implementation for the MonikerAttributeName.
		/// </summary>
		public string CustomMonikerAttributeName
		{
			get
			{
				return this.DefaultMonikerAttributeName;
			}
		}

		/// <summary>
		/// A hook for customizing this [element] based on the XmlReader to construct the instance
		/// and read in its properties and relationships based on schema.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The ModelElement being constructed, if instance is already given to us.  Otherwise, null.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			// Attributes must be read before moving into the children, because the reader is only
			// positioned on this element's attributes until then.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element has no children to visit, but the final Skip still runs to move
			// past it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					// If ReadElements left the reader on an element, nothing consumed that
					// element; without this skip the loop would never advance.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Always moves past this element's end, leaving the reader on the next sibling for the
			// caller.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// A hook for customizing this [element] based on the XmlReader to read in this [element's] properties from its attributes based on schema.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The ModelElement being constructed, if instance is already given to us.  Otherwise, null.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// A direct cast is used, so a non-AssociationProperty element throws
			// InvalidCastException here. Name and Member accept empty strings, while the remaining
			// attributes ignore empty values.
			AssociationProperty associationProperty = (AssociationProperty)element;
			string value = reader.GetAttribute("Name");
			if (value != null)
			{
				associationProperty.AssociationName = value;
			}
			value = reader.GetAttribute("Member");
			if (value != null)
			{
				associationProperty.Name = value;
			}
			value = reader.GetAttribute("AccessModifier");
			if (!string.IsNullOrEmpty(value))
			{
				// A value that does not match an AccessModifier name is ignored, and the property
				// keeps its current value.
				try
				{
					associationProperty.AccessModifier = (AccessModifier)Enum.Parse(typeof(AccessModifier), value);
				}
				catch
				{
				}
			}
			value = reader.GetAttribute("Lazy");
			if (!string.IsNullOrEmpty(value))
			{
				// Unlike AccessModifier and CollectionType, a Lazy value that is not recognised is
				// not caught, so Enum.Parse throws and the read is aborted.
				associationProperty.Lazy = (Lazy)Enum.Parse(typeof(Lazy), value, true);
			}
			value = reader.GetAttribute("Cascade");
			if (!string.IsNullOrEmpty(value))
			{
				associationProperty.Cascade = value;
			}
			value = reader.GetAttribute("CollectionType");
			if (!string.IsNullOrEmpty(value))
			{
				// A CollectionType name that is not recognised is silently ignored, in the same
				// way as AccessModifier.
				try
				{
					associationProperty.CollectionType = (CollectionType)Enum.Parse(typeof(CollectionType), value);
				}
				catch
				{
				}
			}
			value = reader.GetAttribute("CollectionIndexColumn");
			if (!string.IsNullOrEmpty(value))
			{
				associationProperty.CollectionIndexColumn = value;
			}
			value = reader.GetAttribute("CollectionIndexType");
			if (!string.IsNullOrEmpty(value))
			{
				associationProperty.CollectionIndexType = value;
			}
		}

		/// <summary>
		/// A hook for customizing the process of reading all Xml-Element-based properties and roles of instances of this class.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="element">The element to be populated with values from the XmlReader.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		private void CustomReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			AssociationProperty associationProperty = element as AssociationProperty;
			// Only an ElementType child is handled here; any other element is left unconsumed, so
			// CustomRead reports it as unexpected and skips it.
			if (reader.LocalName == "ElementType")
			{
				// A fresh DataClass replaces any existing one, so a second ElementType element
				// discards the columns read from the first.
				DataClass dataClass = new DataClass(element.Partition, null);
				associationProperty.TableDataClass = dataClass;
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					return;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name == "Column")
					{
						DomainClassXmlSerializer memberSerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
						MemberProperty memberProperty = new MemberProperty(element.Partition, new PropertyAssignment[0]);
						// The member is added to the data class before its attributes are read, so
						// it is already owned even if reading it fails partway.
						dataClass.MemberProperty.Add(memberProperty);
						memberSerializer.Read(serializationContext, memberProperty, reader);
					}
					else
					{
						// Non-Column children of ElementType are skipped without any message.
						SerializationUtilities.Skip(reader);
					}
				}
				// Consumes the end of ElementType so that the caller's loop sees the next sibling.
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// A hook for customizing the try-create instance method for the AssociationPropertySerializer class.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="partition">The Partition into which the created ModelElement should be placed.</param>
		/// <returns>A ModelElement created by this serializer.</returns>
		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return this.CreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// A hook for customizing this [element] based on the Xml tag to construct the associated Moniker instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader to use to construct the Moniker, and optionally the instance.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance created by this serializer, or null if this serializer does not support the given Xml element.</returns>
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// A hook for customizing the method for instantiating a ModelElement of the type
		/// represented by this serializer.
		/// </summary>
		/// <param name="serializationContext">The context for deserialization.</param>
		/// <param name="reader">The XmlReader to read from.</param>
		/// <param name="partition">The Partition into which the created ModelElement should be placed.</param>
		/// <returns>A new AssociationProperty.</returns>
		private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			return new AssociationProperty(partition, new PropertyAssignment[0]);
		}

		/// <summary>
		/// A hook for customizing the creation of Monikers instead of calling the default implementation.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">The XmlReader to use to construct the Moniker, and optionally the instance.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relDomainClassId">The DomainClassId for the xml-element relationship from which we are trying to create this moniker.</param>
		/// <param name="partition">The Partition into which the created ModelElement/Store should be placed.</param>
		/// <returns>A Moniker instance created by this serializer, or null if the moniker is missing.</returns>
		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return this.DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// A hook for customizing the moniker-writing methods for the AssociationPropertySerializer class instead of
		/// the default operation for monikers.
		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement to be persisted.</param>
		/// <param name="writer">The XmlWriter to write to. Should be positioned on an open element context.</param>
		/// <param name="sourceRolePlayer">The ModelElement acting as source role player to the relationship.</param>
		/// <param name="relSerializer">The serializer for the xml-element relationship used to write this element's moniker.</param>
		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			this.DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		/// <summary>
		/// A hook for customizing the method with additional options used for writing the root element at the top-level XmlEement.

		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The ModelElement to be written.</param>
		/// <param name="writer">The XmlWriter to write to.</param>
		/// <param name="rootElementSettings">The settings for the root element.</param>
		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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
			// The namespace is applied only when a non-empty target namespace is supplied, which
			// is only the case for root elements.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(this.XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// The version is written with all four components, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped after an attribute error, but the end tag is still
			// written so the XML stays well-formed.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// A hook for customizing the process of writing all Xml-Attribute-based properties and roles of instances of this class.

		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The element to be persisted.</param>
		/// <param name="writer">The writer to persist to.</param>
		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			AssociationProperty associationProperty = element as AssociationProperty;
			// The reverse association wins when both are set, matching the role choice in
			// CustomCalculateQualifiedName; if neither is set, the dereferences that follow throw.
			Association association = associationProperty.ReverseAssociation ?? associationProperty.ForwardAssociation;
			// The XML "Name" holds the association name, while "Member" holds this property's own
			// name; reading maps them back the same way, to AssociationName and Name.
			writer.WriteAttributeString("Name", association.Name);
			writer.WriteAttributeString("Member", associationProperty.Name);
			// If the delete rule cannot be turned into a string, the failure is recorded on the
			// context and the DeleteRule attribute is left out.
			string deleteRule = SerializationUtilities.GetString<System.Data.Rule>(serializationContext, association.DeleteRule);
			if (!serializationContext.Result.Failed)
			{
				// "None" is treated as the default and omitted unless the context asks for default
				// values to be written.
				if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(deleteRule, "None") != 0)
				{
					writer.WriteAttributeString("DeleteRule", deleteRule);
				}
			}
			// OneToMany is the implied cardinality, so the attribute appears only for other
			// values. Nothing in this reader restores Cardinality.
			if (association.Cardinality != CardinalityEnum.OneToMany)
			{
				writer.WriteAttributeString("Cardinality", association.Cardinality.ToString());
			}
			writer.WriteAttributeString("Type", association.Parent.Name);
			// ThisKey and OtherKey swap depending on the side. On the parent-reference side
			// FKTarget is this key; on the other side FKSource is this key.
			if (associationProperty == association.ParentReferenceProperty)
			{
				writer.WriteAttributeString("IsForeignKey", "true");
				if (!string.IsNullOrEmpty(association.FKTarget))
				{
					writer.WriteAttributeString("ThisKey", association.FKTarget);
				}
				if (!string.IsNullOrEmpty(association.FKSource))
				{
					writer.WriteAttributeString("OtherKey", association.FKSource);
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(association.FKTarget))
				{
					writer.WriteAttributeString("OtherKey", association.FKTarget);
				}
				if (!string.IsNullOrEmpty(association.FKSource))
				{
					writer.WriteAttributeString("ThisKey", association.FKSource);
				}
			}
			// The access modifier is taken from the association's parent-reference property, not
			// from this property, so both sides write the same value. Any non-public value is
			// written as "Internal".
			if (association.ParentReferenceProperty.AccessModifier != AccessModifier.Public)
			{
				writer.WriteAttributeString("AccessModifier", "Internal");
			}
			if (associationProperty.Lazy != Lazy.None)
			{
				// Lazy is written in lower case, which is why the reader parses it while ignoring
				// case.
				writer.WriteAttributeString("Lazy", associationProperty.Lazy.ToString().ToLower());
			}
			if (!string.IsNullOrEmpty(associationProperty.Cascade))
			{
				writer.WriteAttributeString("Cascade", associationProperty.Cascade);
			}
			if (!string.IsNullOrEmpty(association.TableName))
			{
				writer.WriteAttributeString("TableName", association.TableName);
			}
			// CollectionType is always written, even at its default value, unlike the optional
			// attributes around it.
			writer.WriteAttributeString("CollectionType", associationProperty.CollectionType.ToString());
			if (!string.IsNullOrEmpty(associationProperty.CollectionIndexColumn))
			{
				writer.WriteAttributeString("CollectionIndexColumn", associationProperty.CollectionIndexColumn);
			}
			if (!string.IsNullOrEmpty(associationProperty.CollectionIndexType))
			{
				writer.WriteAttributeString("CollectionIndexType", associationProperty.CollectionIndexType);
			}
		}

		/// <summary>
		/// A hook for customizing the process of writing all Xml-Element-based properties and roles of instances of this class.

		/// </summary>
		/// <param name="serializationContext">The context for serialization.</param>
		/// <param name="element">The element to be persisted.</param>
		/// <param name="writer">The writer to persist to.</param>
		private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			AssociationProperty associationProperty = element as AssociationProperty;
			// The ElementType element is written only when a data class exists, and reading
			// recreates one only when that element is present, so absence round-trips as null.
			if (!serializationContext.Result.Failed && associationProperty.TableDataClass != null)
			{
				DataClass dataClass = associationProperty.TableDataClass;
				writer.WriteStartElement("ElementType");
				DomainClassXmlSerializer memberSerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
				foreach (MemberProperty memberProperty in dataClass.MemberProperty)
				{
					memberSerializer.Write(serializationContext, memberProperty, writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Builds an absolute moniker from the owning association's moniker plus a role suffix.
		/// Example: an association qualifier "/Model/Orders_Customer" gives
		/// "/Model/Orders_Customer/Child" for the reverse side, and an unqualified
		/// "Model/Orders_Customer" gets a leading slash first.
		/// </summary>
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			AssociationProperty associationProperty = element as AssociationProperty;
			// The role is "Child" whenever a reverse association exists, even if a forward
			// association is also set, because the reverse one takes precedence just below.
			string role = associationProperty.ReverseAssociation != null ? "Child" : "Parent";
			// The same precedence is used when writing attributes, so the role suffix and the
			// written Name attribute always describe the same association.
			ModelElement association = associationProperty.ReverseAssociation ?? associationProperty.ForwardAssociation;
			DomainClassXmlSerializer serializer = directory.GetSerializer(association.GetDomainClass().Id);
			string qualifier = serializer.CalculateQualifiedName(directory, association);
			// The slash is added only when the qualifier lacks one, so the result always starts
			// with exactly one leading slash.
			if (SimpleMonikerResolver.IsFullyQualified(qualifier))
			{
				return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, role);
			}
			return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifier, role);
		}

		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return this.DefaultGetMonikerQualifier(directory, element);
		}

		#endregion
	}
}
