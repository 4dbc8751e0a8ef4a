/*
 * Reads and writes DataContextProperty model elements as XML for the DSL serialization framework,
 * both as full elements and as moniker references that point to them. Each public override calls a
 * Custom method that, in most cases, just calls the matching Default method, so custom behaviour
 * can be added in one place. CustomCalculateQualifiedName is the exception: it builds the name
 * itself and never calls DefaultCalculateQualifiedName. When an incoming tag is not this class's
 * own, two lazily built dictionaries map derived domain classes' tag names to their class info, so
 * the derived serializer can build the element or moniker. Read and Write check
 * serializationContext.Result.Failed before moving on to child elements.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using LannoTo.ORDesigner;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializer DataContextPropertySerializer for DomainClass DataContextProperty.
	/// 
	/// </summary>
	internal class DataContextPropertySerializer : global::LannoTo.ORDesigner.MemberSerializer
	{		
		#region Constructor, domain class key
		/// <summary>
		/// Serializer DataContextPropertySerializer Constructor
		/// </summary>
		public DataContextPropertySerializer()
		{
			// Construction goes through the same Custom-to-Default hook pair as the other members,
			// and the Default step does nothing.
			CustomConstructor();
		}

		private void DefaultConstructor()
		{
		}

		private void CustomConstructor()
		{
			DefaultConstructor();
		}

		#endregion


		#region Serialization Support Methods

		/// <summary>
		/// Serialized XmlTag name
		/// </summary>
		public override string XmlTagName
		{
			// The tag name goes through the same Custom-to-Default chain, so the element tag is
			// "DataContextProperty". TryCreateInstance, ConstructDerivedClassesLookupTable and
			// Write all read this value.
			get { return CustomXmlTagName; }
		}
		private string DefaultXmlTagName
		{
			[DebuggerStepThrough]
			get { return "DataContextProperty"; }
		}

		private string CustomXmlTagName
		{
			get { return DefaultXmlTagName; }
		}


		/// <summary>
		/// Tag name to use while serializing a monikerized reference to this element
		/// </summary>
		public override string MonikerTagName
		{
			// The moniker tag is "dataContextPropertyMoniker". WriteMoniker writes it, and
			// TryCreateMonikerInstance matches it when reading.
			get { return CustomMonikerTagName; }
		}
		private string DefaultMonikerTagName
		{
			[DebuggerStepThrough]
			get { return "dataContextPropertyMoniker"; }
		}

		private string CustomMonikerTagName
		{
			get { return DefaultMonikerTagName; }
		}

		/// <summary>
		/// Attribute name to use while serializing a monikerized reference to this element
		/// </summary>
		public override string MonikerAttributeName
		{
			// The moniker's reference string is stored in the attribute named "Name".
			// DefaultCreateMonikerInstance and DefaultWriteMoniker both use it, so renaming it
			// changes the file format in both directions.
			get { return CustomMonikerAttributeName; }
		}

		private string DefaultMonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Name"; }
		}

		private string CustomMonikerAttributeName
		{
			get { return DefaultMonikerAttributeName; }
		}


		/// <summary>
		/// Read data members (type attributes, properties, elements), deserialize child instances, if any and hook them up.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomRead(serializationContext, element, reader);
		}
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			
			// Attributes are read while the reader is still on the start tag; child elements can
			// only be read after that.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <DataContextProperty Name="x"/> has no children and no
			// separate end tag, so the child loop is skipped.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Moves the reader from the start tag onto the first child element, so the loop
				// below starts on an element node.
				SerializationUtilities.SkipToFirstChild(reader);

				// The loop runs as long as the reader is on an element, so text, comments or the
				// parent's end tag end it.
				while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
				{
					ReadElements(serializationContext, element, reader);

					// If ReadElements left the reader on an element, no known child consumed it.
					// That element is reported as unexpected and skipped, which also keeps the
					// loop from repeating forever on the same node.
					if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves past this element's end, or past the whole element when it is empty, leaving
			// the reader on the next sibling for the caller.
			SerializationUtilities.Skip(reader);
		}

		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			DefaultRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Try to create instance of serializer's underlying class.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }
			
			ModelElement me = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;

				// The tag is compared with the current culture's CompareInfo, which treats case as
				// significant, so "dataContextProperty" does not match and falls through to the
				// derived-class lookup.
				if (CultureInfo.CurrentCulture.CompareInfo.Compare(localName, XmlTagName) == 0)
				{
					me = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					//Not our XmlTagName, check if it is of any derived class
					if (derivedClasses == null)
					{
						// The table is built on the first unmatched tag and then kept in the field
						// for later calls. It needs the partition's DomainDataDirectory, which is
						// why it is not built in the constructor.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derived = null;

					// Dictionary is using current cutlure case-sensitive string comparer
					if (derivedClasses.TryGetValue(localName, out derived) && derived != null)
					{
						// We can generate New Instance of this class
						DataContextPropertySerializer derivedSerializer = serializationContext.Directory.GetSerializer(derived.Id) as DataContextPropertySerializer;
						
						// The derived class's own serializer creates the instance, so an element
						// tagged with a subclass's name yields that subclass, not
						// DataContextProperty.
						me = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			// Stays null when the reader is not on an element, when the context has already
			// failed, or when the tag matches neither this class nor any known descendant.
			return me;
		}


		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return DefaultTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// overriden method to crete an element.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}
		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return new DataContextProperty(partition);
		}

		private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return DefaultCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Cache keyed by XmlTagName, filled in by ConstructDerivedClassesLookupTable and read only
		/// by DefaultTryCreateInstance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// StringComparer.CurrentCulture is case-sensitive, so lookups here follow the same
			// rule as the direct tag comparison in DefaultTryCreateInstance.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(DataContextProperty.DomainClassId);

			IList derived = thisClass.AllDescendants;
			if (derived != null)
			{
				foreach (DomainClassInfo descendent in derived)
				{
					System.Type domainClass = descendent.ImplementationClass;
					// Abstract descendants are left out because no element can be created for
					// them, so their tags fall through to a null result.
					if (!domainClass.IsAbstract)
					{
						DomainClassXmlSerializer SerializerBase = serializationContext.Directory.GetSerializer(descendent.Id);
						if (SerializerBase != null)
						{
							string derviedClassXmlTagName = SerializerBase.XmlTagName;
							if (!string.IsNullOrEmpty(derviedClassXmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants
								// report the same tag name, so derived tag names must be unique.
								derivedClasses.Add(derviedClassXmlTagName, descendent);
							}
						}
					}
				}
			}
		}

		#region Moniker methods

		/// <summary>
		/// Cache keyed by MonikerTagName, built lazily by ConstructDerivedClassMonikersLookupTable.
		/// Unlike derivedClasses, it also includes abstract descendants, because a moniker only
		/// names an element and creates none.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Try to create MonikerReference from this XmlReader.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (reader == null) { throw new ArgumentNullException("reader"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (partition == null) { throw new ArgumentNullException("partition"); }

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string localName = reader.LocalName;

				// This comparison is case-sensitive in the current culture, like the element-tag
				// check in DefaultTryCreateInstance.
				if (CultureInfo.CurrentCulture.CompareInfo.Compare(localName, MonikerTagName) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					//Not our MonikerTagName, check if it is of any derived class
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derived = null;

					// Dictionary is using current culture case-sensitive string comparer
					if (derivedClassMonikers.TryGetValue(localName, out derived) && derived != null)
					{
						// We can generate New Monikers of this class
						DataContextPropertySerializer derivedSerializer = serializationContext.Directory.GetSerializer(derived.Id) as DataContextPropertySerializer;

						// The derived serializer builds the moniker, so a reference written with a
						// subclass's moniker tag is resolved through that subclass.
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return moniker;
		}
		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}


		/// <summary>
		/// Overriden method to crete a moniker.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The Name attribute's value is unescaped before use. A missing attribute and an empty
			// value are both reported as a missing moniker below.
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerString))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The relationship's serializer turns the raw string into a Moniker for the source
			// role player. The target is resolved later, by whatever code resolves the store's
			// monikers.
			DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker moniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, DataContextProperty.DomainClassId, monikerString, partition.Store);

			// Records the file, line and column of the reference, so that a reference that later
			// fails to resolve can be reported at its place in the XML. Line and column are set
			// only when the reader supports IXmlLineInfo.
			moniker.Location = serializationContext.Location;
			IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
			if (xmlLineInfo != null)
			{
				moniker.Line = xmlLineInfo.LineNumber;
				moniker.Column = xmlLineInfo.LinePosition;
			}
			return moniker;
		}

		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(DataContextProperty.DomainClassId);

			IList derived = thisClass.AllDescendants;
			if (derived != null)
			{
				foreach (DomainClassInfo descendent in derived)
				{
					DomainClassXmlSerializer SerializerBase = serializationContext.Directory.GetSerializer(descendent.Id);
					if (SerializerBase != null)
					{
						string derviedClassMonikerTagName = SerializerBase.MonikerTagName;
						if (!string.IsNullOrEmpty(derviedClassMonikerTagName))
						{
							derivedClassMonikers.Add(derviedClassMonikerTagName, descendent);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes MonikerReference to this XmlWriter.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			if (sourceRolePlayer == null) { throw new ArgumentNullException("sourceRolePlayer"); }
			if (relSerializer == null) { throw new ArgumentNullException("relSerializer"); }
			
			// The relationship serializer computes the reference string. For example, if it
			// returns "/Customer/Id", the output is <dataContextPropertyMoniker
			// Name="/Customer/Id" />.
			string moniker = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, moniker);
			writer.WriteEndElement();
		}

		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		#endregion
		/// <summary>
		/// Write data members (type attributes, properties, elements), serialize child instances, if any.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}
		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null) { throw new ArgumentNullException("serializationContext"); }
			if (element == null) { throw new ArgumentNullException("element"); }
			if (writer == null) { throw new ArgumentNullException("writer"); }
			
			// The element goes into the schema's target namespace only when root settings supply
			// one. Otherwise it is written with no explicit namespace.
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
			// Properties are written as attributes before any child elements, because XmlWriter
			// accepts attributes only while the start tag is still open.
			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			// The element is always closed, even when the context has failed, so the XmlWriter's
			// element nesting stays balanced.
			writer.WriteEndElement();
		}


		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			DefaultWrite(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Calculates qualified name for the element serialized using this serializer
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Calls CustomCalculateQualifiedName, which qualifies by the owning DataClass;
			// DefaultCalculateQualifiedName, which uses the embedding element, is not on this
			// path.
			return CustomCalculateQualifiedName(directory, element);
		}
		private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			DataContextProperty elemAsDataContextProperty = element as DataContextProperty;

			string qualifier = elemAsDataContextProperty.Name;
			string qualifiedName = null;

			// The parent here is whichever element embeds the property. Its own serializer
			// computes the parent's qualified name, and that name becomes the prefix.
			global::Microsoft.VisualStudio.Modeling.ModelElement embeddingElem = DomainClassInfo.FindEmbeddingElement(elemAsDataContextProperty);

			if (embeddingElem != null)
			{
				DomainClassXmlSerializer embeddingSerializer = directory.GetSerializer(embeddingElem.GetDomainClass().Id);
				qualifiedName = embeddingSerializer.CalculateQualifiedName(directory, embeddingElem);
			}

			if (String.IsNullOrEmpty(qualifiedName))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", qualifier);
			}
			else if (SimpleMonikerResolver.IsFullyQualified(qualifiedName))
			{
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifiedName, qualifier);
			}
			else
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", qualifiedName, qualifier);
			}
		}

		/// <summary>
		/// Qualifies the property name with the name of the data class that owns it.
		/// </summary>
		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			// The element is assumed to be a DataContextProperty, and property.Name is the last
			// segment of the result.
			DataContextProperty property = element as DataContextProperty;
			string propertyName = property.Name;
			string ownerName = null;

			// The owning DataClass is qualified by its own serializer, so names nest. For example,
			// if the owner yields "Customer" and the property is "Id", the result is built from
			// both.
			ModelElement owner = property.DataClass;
			if (owner != null)
			{
				DomainClassXmlSerializer ownerSerializer = directory.GetSerializer(owner.GetDomainClass().Id);
				ownerName = ownerSerializer.CalculateQualifiedName(directory, owner);
			}

			// With no owner, or an owner that yields an empty name, the result is rooted at the
			// property alone: "Id" becomes "/Id".
			if (String.IsNullOrEmpty(ownerName))
			{
				return String.Format(CultureInfo.CurrentCulture, "/{0}", propertyName);
			}
			// An owner name that SimpleMonikerResolver already treats as fully qualified is used
			// as given and only joined with a slash, which avoids a doubled leading separator.
			if (SimpleMonikerResolver.IsFullyQualified(ownerName))
			{
				return String.Format(CultureInfo.CurrentCulture, "{0}/{1}", ownerName, propertyName);
			}
			// Otherwise a leading slash is added, so an owner "Customer" with the property "Id"
			// gives "/Customer/Id".
			return String.Format(CultureInfo.CurrentCulture, "/{0}/{1}", ownerName, propertyName);
		}

		/// <summary>
		/// Returns the string for moniker qualifier attribute for the references from elements serialized using this serializer to the given element
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			// Moniker qualifiers come from the embedding element's serializer. This class adds no
			// qualifier of its own, and the result is String.Empty for an element that has no
			// embedding parent.
			return CustomGetMonikerQualifier(directory, element);
		}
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

			DataContextProperty elemAsDataContextProperty = element as DataContextProperty;

			global::Microsoft.VisualStudio.Modeling.ModelElement embeddingElem = DomainClassInfo.FindEmbeddingElement(elemAsDataContextProperty);

			if (embeddingElem != null)
			{
				DomainClassXmlSerializer embeddingSerializer = directory.GetSerializer(embeddingElem.GetDomainClass().Id);
				return embeddingSerializer.GetMonikerQualifier(directory, embeddingElem);
			}
			return String.Empty;
		}


		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return DefaultGetMonikerQualifier(directory, element);
		}
		#endregion

	}

}
