using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using System.Xml;

namespace LannoTo.ORDesigner
{
	/// <summary>
	///  DataContextHasElementsSerializer is the Xml Serializer for the DataContextHasElements relationship.
	///
	///  This class implements the serialization logic for reading and writing the DataContextHasElements relationship.
	/// </summary>
	public class DataContextHasElementsSerializer : DomainRelationshipXmlSerializer
	{
		#region Data model
		
		/// <summary>
		///  A dictionary of all monikerizeable derived classes with the moniker's tag name as the key
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		///  A dictionary of all non-abstract derived classes with the relationship's tag name as the key
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		#endregion
		#region Explicit relationship serialization implementation
		
		/// <summary>
		///  Gets the xml tag name of the serializer's relationship
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "DataContextHasElements";
			}
		}
		
		/// <summary>
		///  Deserializes a model element that corresponds to the relationship handled by this serializer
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
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed) {
				// A self-closing relationship tag has no role player inside it, so it is reported
				// as dangling rather than read.
				if (!reader.IsEmptyElement) {
					// Moves into the content so the first child sits where ReadTargetRolePlayer
					// expects the target element.
					SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					// After the target is read, any further child elements go to ReadElements;
					// whatever it leaves at an element node is reported and skipped, so the loop
					// always advances and cannot spin on one node.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				} else {
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataContextHasElements");
				}
			}
			
			// Runs on every path, including a failed context or an empty element, so the reader
			// always ends past this relationship's tag and the caller's loop can move on to the
			// next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		///  Reads the target role player of the relationship and connects it to the link
		/// </summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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
			ModelElement rolePlayer = null;
			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
			// Tries each child element in turn until one can be created as a DataClassBase;
			// non-matching elements are reported and skipped, so only the first matching child
			// becomes the role player.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				rolePlayer = rolePlayerSerializer.TryCreateInstance(serializationContext, reader, element.Partition);
				if (rolePlayer != null) {
					// The link is bound to the target before the target's content is read, so the
					// target's serializer sees an element already attached to this link.
					DomainRoleInfo.SetRolePlayer(element as ElementLink, DataContextHasElements.ElementDomainRoleId, rolePlayer);
					// Uses the serializer of the concrete class actually created, which may be a
					// subclass of DataClassBase, rather than the DataClassBase serializer that
					// created it.
					DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
					targetSerializer.Read(serializationContext, rolePlayer, reader);
					break;
				}
				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
			// Reached when no child could be created, including when the content has no elements
			// at all or reading failed first.
			if (rolePlayer == null) {
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataContextHasElements");
			}
		}

		/// <summary>
		///  Deserializes the attributes on the xml tag representing the relationship handled by this serializer
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to read attributes for</param>
		/// <param name="reader">Xml stream to read attributes from</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		/// <summary>
		///  Deserializes the elements representing the model element
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}
		
		/// <summary>
		///  Attempts to create a new model element instance that corresponds to the relationship handled by this serializer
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
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		///  Attempts to create a new link instance that corresponds to an immediately derived class of the relationship handled by this serializer.
		/// </summary>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}
		
		/// <summary>
		///  Internal method that determines if the element type to create is the relationship type handled by this serializer or a derived type of the relationship type,
		///  and attempts to create the appropriate instance type.
		///
		/// If derivedTypesOnly parameter is set to true, the method ignores the exact type of the relationship and only reads the derived type of the relationship.
		/// A node whose name corresponds to the relationship type, but whose content reflects a derived relationship type is never read. This parameter can be used, for example,
		/// when attempting to deserialize a derived type whose properties are a superset of the relationship type handled by this class.
		///
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string name = reader.LocalName;
				// An exact match on the relationship's own tag creates the base link; with
				// derivedTypesOnly set this branch is passed over, so the same tag can only
				// resolve through the derived-class table.
				if (!derivedTypesOnly && (string.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)) {
					instance = CreateInstance(serializationContext, reader, partition);
				} else {
					// The table is built lazily on first use and kept for the life of this
					// serializer instance.
					if (derivedClasses == null) {
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					// Unknown tag names yield null, so callers treat the node as not belonging to
					// this relationship.
					if (derivedClasses.TryGetValue(name, out domainClass)) {
						if (domainClass != null) {
							// The looked-up serializer is expected to derive from this class; a
							// derived relationship whose serializer does not would make the cast
							// yield null.
							DataContextHasElementsSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as DataContextHasElementsSerializer;
							instance = serializer.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}
			return instance;
		}

		/// <summary>
		///  Creates a new instance of the model element
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">Xml stream to read attributes from</param>
		/// <param name="partition">Partition to create the instance for</param>
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both roles start as placeholders; the element role is filled in by
			// ReadTargetRolePlayer, and the data context role is left to the code that reads the
			// owning element.
			return new DataContextHasElements(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(DataContextHasElements.DataContextDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(DataContextHasElements.ElementDomainRoleId) });
		}

		/// <summary>
		///  Constructs a dictionary of all non-abstract derived classes using the DomainRelationshipInfo.AllDescendants property
		//   and finding the  correct instance of DomainClassXmlSerializer for each derived class.
		//
		//   The key to this dictionary is the xml tag name of the derived class,
		//   and the value is the DomainClassInfo instance corresponding to that derived class.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Tag comparison uses the current culture, matching the comparison made against
			// XmlTagName during lookup.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo relInfo = domainDataDirectory.GetDomainClass(DataContextHasElements.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = relInfo.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					Type derivedClassType = derivedClass.ImplementationClass;
					// Abstract classes are skipped because no instance of them can be created from
					// a tag.
					if (!derivedClassType.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)derivedClass).Id);
						if (serializer != null)
						{
							string xmlTagName = serializer.XmlTagName;
							// Descendants with no serializer or an empty tag name are left out and
							// can never be matched by name.
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// Dictionary.Add throws if two descendants share a tag name, so
								// tag names must be unique among non-abstract descendants.
								derivedClasses.Add(xmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}
		#endregion
		#region Explicit moniker serialization implementation
		
		/// <summary>
		///  Gets the xml tag name of the serializer's moniker
		/// </summary>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// An empty moniker tag name means this relationship itself has no moniker form.
				return string.Empty;
			}
		}
		
		/// <summary>
		///   Gets the xml attribute name that stores the moniker of the source role player role player
		/// </summary>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}
				
		/// <summary>
		///  Attempts to create a new moniker instance from the serialized element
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
			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
				string name = reader.LocalName;
				// Because MonikerTagName is empty, this matches only an element whose local name
				// is empty, which a read element does not have; in practice only the derived-class
				// table below can produce a moniker.
				if (string.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0) {
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				} else {
					if (derivedClassMonikers == null) {
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClass = null;
					if (derivedClassMonikers.TryGetValue(name, out domainClass)) {
						if (domainClass != null) {
							DataContextHasElementsSerializer serializer = serializationContext.Directory.GetSerializer(domainClass.Id) as DataContextHasElementsSerializer;
							moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
						}
					}
				}
			}
			return moniker;
		}
		
		/// <summary>
		///  Creates a new instance of the model element's moniker
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Monikers of this relationship cannot be created directly; only derived serializers
			// reached through the lookup table could supply one.
			throw new NotSupportedException();
		}
		
		/// <summary>
		///  Constructs a dictionary of all monikerizable derived classes using the DomainRelationshipInfo.AllDescendants property
		//   and finding the  correct instance of DomainClassXmlSerializer for each derived class.
		//
		//   The key to this dictionary is the tag name of the moniker of the derived class,
		//   and the value is the DomainClassInfo instance corresponding to that derived class.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the relationship table, abstract descendants are kept here because only the
			// moniker tag name is used as the key.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo relInfo = domainDataDirectory.GetDomainClass(DataContextHasElements.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = relInfo.AllDescendants;
			if (derivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in derivedDomainClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(((DomainObjectInfo)derivedClass).Id);
					if (serializer != null)
					{
						string monikerTagName = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							// Add throws on a repeated moniker tag name, so moniker tag names must
							// be unique among descendants.
							derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}
				}
			}
		}
		
		/// <summary>
		///  Monikerizes an instance of a element.
		///  Override this function if the serialized link element requires more data than just its identity as specified
		///  by the serialized attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Link to monikerize</param>
		/// <param name="writer">A stream to write the moniker to</param>
		/// <param name="sourceRolePlayer">The source role player of the link</param>
		/// <param name="relSerializer">Serializer of the target relationship type</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writing a reference to this link only records a serialization message; nothing is
			// written to the stream.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DataContextHasElements");
		}
		#endregion
		#region Default relationship serialization implementation
		
		/// <summary>
		/// Serializes a model element that corresponds to the relationship handled by this serializer
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// By default relationships do not have a directly corresponding xml element, but rather are serialized by their roles.
			// A relationship may override this method to customize the default relationship serialization.
			throw new NotSupportedException();
		}
		
		/// <summary>
		///  Serializes the properties as xml attributes.
		///  This function should be overriden to write relationship properties to the xml stream as xml attributes.
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element being serialized</param>
		/// <param name="writer">xml stream to serialize to</param>
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		
		/// <summary>
		///  Serializes the contained relationship elements.
		///  This function should be overriden to write any contained relationships to the xml stream
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element being serialized</param>
		/// <param name="writer">xml stream to serialize to</param>
		/// </summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}
		#endregion
		#region Support methods for all serializers
		/// <summary>
		///  Calculates the fully qualified name of the supplied model element
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory  directory, ModelElement  element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// The element is assumed to be a DataContextHasElements; any other type makes
			// castedElement null and the next line throws.
			DataContextHasElements castedElement = element as DataContextHasElements;
			// The link's qualified name is its data context's; a link with no data context gets an
			// empty name.
			ModelElement container = castedElement.DataContext;
			if (container != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(container.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, container);
			}
			else
				return string.Empty;
		}

		/// <summary>
		///  Gets the monikerizer of the supplied model element
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null) {
				throw new ArgumentNullException("directory");
			}
			if (element == null) {
				throw new ArgumentNullException("element");
			}

			// As above, the element must be a DataContextHasElements; the qualifier comes from the
			// data context, or is empty when there is none.
			DataContextHasElements castedElement = element as DataContextHasElements;
			ModelElement container = castedElement.DataContext;
			if (container != null) {
				DomainClassXmlSerializer serializer = directory.GetSerializer(container.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, container);
			} else {
				return string.Empty;
			}
		}
		
		#region Properties -- Does the Monikerizable Serializable exhibit various properties on the .dsl
		
		/// <summary>
		///  Gets a value indicating whether the serialized element has an Id
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// Links of this relationship carry no Id of their own in the file.
				return false;
			}
		}
		
		/// <summary>
		///  Gets a value indicating whether the serializer uses a moniker to reference the relationship or serializes the full element
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// False means the link is not written as a full element of its own.
				return false;
			}
		}
		#endregion
		#endregion
	}
}
