using System; //ArgumentNullException
using System.Diagnostics; //DebuggerStepThrough
using System.Collections.Generic;
using System.Collections.ObjectModel; //ReadOnlyCollection<DomainClassInfo>
using System.Reflection; //ConstructorInfo
using System.Xml; //XmlReader, XmlWriter
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling; //DomainClassXmlSerializer, SerializationUtilities, RoleAssignment, ModelElement, DomainClassInfo, SerializationContext
using System.IO;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializes NamedElementReferencesDocument domain relationship.
	/// </summary>
	public class NamedElementReferencesDocumentSerializer : DomainRelationshipXmlSerializer
	{
		// HACK Dev10: Store derived classes in the XML serializer
		private Dictionary<string, DomainClassInfo> derivedClasses;

		// HACK Dev10: Store derived class monikers in the XML serializer
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// NamedElementReferencesDocumentSerializer Constructor
		/// </summary>
		public NamedElementReferencesDocumentSerializer()
			: base()
		{
		}

		#region DomainRelationshipXmlSerializer Members

		/// <summary>
		/// Serializer XmlTagName property.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "namedElementReferencesDocument"; }
		}

		/// <summary>
		/// Serializer MonikerTagName property.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Serializer MonikerAttributeName property.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Reads element from XmlReader
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="reader">reader</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			// Read in attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// If any of these is wrong, the XML is corrupt; bail out.
			if (!serializationContext.Result.Failed)
			{
				// An empty element cannot carry the target role player, so the link is reported as
				// dangling.
				if (!reader.IsEmptyElement)
				{
					// Child order matters: the target role player must be the first child, before
					// any property elements.
					SerializationUtilities.SkipToFirstChild(reader);
					// Consumes elements up to and including the first one that resolves to a
					// Document moniker; anything unrecognised before it is warned and skipped.
					ReadTargetRolePlayer(serializationContext, element, reader);

					// ReadElements is empty here, so each remaining child is reported as
					// unexpected and skipped, which keeps the loop advancing.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						ReadElements(serializationContext, element, reader);

						// If not done, then we didn't consume an element of some sort. Either
						// the XML is corrupt, or there's an element that we're just not expecting.
						// Warn and skip.
						if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
						{
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NamedElementReferencesDocument");
				}
			}

			// All done, skip closing or empty element
			SerializationUtilities.Skip(reader);
			return;
		}

		/// <summary>
		/// Reads target rolePlayer from XmlReader.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="reader">reader</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (element == null)
				throw new ArgumentNullException("element");
			if (reader == null)
				throw new ArgumentNullException("reader");

			Moniker targetRolePlayerMoniker = null;

			// Resolution is delegated to the Document serializer, with this link's NamedElement as
			// source, since the moniker names the Document end.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Document.DomainClassId);

			// Read Document
			while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				targetRolePlayerMoniker = serializer.TryCreateMonikerInstance(serializationContext, reader, ((NamedElementReferencesDocument)element).NamedElement, NamedElementReferencesDocument.DomainClassId, element.Partition);
				if (targetRolePlayerMoniker != null)
				{
					// Only the moniker is stored; the Document role is bound later when monikers
					// are resolved, which is why CreateInstance uses placeholders.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, NamedElementReferencesDocument.DocumentDomainRoleId, targetRolePlayerMoniker);
					SerializationUtilities.Skip(reader);
					// Only the first recognised child is taken; later ones go through the Read
					// loop as unexpected.
					break;
				}
				else
				{
					ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}

			// Also reached when the reader had no child elements left, so any link without a
			// resolvable Document is reported.
			if (targetRolePlayerMoniker == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NamedElementReferencesDocument");
			}
		}


		/// <summary>
		/// Reads element's properties from attributes
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="reader">reader</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Reads element's from XmlReader
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="reader">reader</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Tries to create ModelElement instance from XML.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="reader">reader</param>
		/// <param name="partition">partition</param>
		/// <returns>created ModelElement. If null, the element will not be read at all.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Tries to create ElementLink instance from XML.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="reader">reader</param>
		/// <param name="partition">partition</param>
		/// <returns>created ElementLink. If null, the element will not be read at all.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (partition == null)
				throw new ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// Creates an element instance (or element link). if <c>derivedTypesOnly</c> is passed, and
		/// XML element represents the serializer's core class, then the core class instance should be created.
		/// this is to aid in deserializing a file where a file created with a previous version of the serializer
		/// had this serializer's base class instance (and continue to support it).
		/// </summary>
		/// <param name="serializationContext">Serialization Context</param>
		/// <param name="reader">XmlReader</param>
		/// <param name="partition">Partition where element will be stored</param>
		/// <param name="derivedTypesOnly">if <c>true</c> then core classes should not be instantiated.</param>
		/// <returns>ModelElement instance created.</returns>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			// Create element in the correct partition
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				string name = reader.LocalName;
				// With derivedTypesOnly set, this class's own tag is never instantiated here, so
				// TryCreateDerivedInstance returns only descendants.
				if (!derivedTypesOnly && String.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// If the XML tag is THIS seralizer's XML tag then this serializer should create the instance.
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per serializer instance on first use and never
					// refreshed, so descendants registered later are not seen.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					// A tag that matches no instantiable descendant leaves element null, which the
					// base treats as "do not read this element".
					if (derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						// We have a persisted element corresponding to an instantiable
						// derived class managed by a different XML serializer; defer to that serializer
						NamedElementReferencesDocumentSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NamedElementReferencesDocumentSerializer;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates instance of NamedElementReferencesDocument in the given partition
		/// </summary>
		/// <param name="serializationContext">Context of the serialization.</param>
		/// <param name="reader">Reader, if any, used to serialize properties from XML</param>
		/// <param name="partition">Partition to create element</param>
		/// <returns>Created element</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both roles start as placeholders: NamedElement is set by the parent's serializer and
			// Document from the moniker read afterwards.
			return new NamedElementReferencesDocument(partition,
				new RoleAssignment[]{
					RoleAssignment.CreatePlaceholderRoleAssignment(NamedElementReferencesDocument.NamedElementDomainRoleId),
					RoleAssignment.CreatePlaceholderRoleAssignment(NamedElementReferencesDocument.DocumentDomainRoleId)});
		}


		// HACK Dev10: The TryCreateInstance method needs to delegate to a serializer for
		// derived element types if the XML tag of the persisted element indicates that
		// it is of a derived element type. 
		// 
		// This is an interim solution needed because DomainRelationshipXmlSerializer.TryCreateInstance
		// is not virtual, preventing us from providing this support at the base level.
		// 
		// Construct a lookup table mapping from XML tag names of derived classes to the
		// DomainClassInfo for the corresponding class.
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys compare by current culture, matching the String.Compare calls that test the tag
			// name against XmlTagName.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(NamedElementReferencesDocument.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = myDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					Type serializerType = derivedClass.ImplementationClass;
					// Abstract descendants are left out because no instance of them can be
					// created.
					if (!serializerType.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string derivedXmlTagName = derivedSerializer.XmlTagName;
							if (!String.IsNullOrEmpty(derivedXmlTagName))
							{
								// Dictionary.Add throws ArgumentException if two descendants share
								// a tag name.
								derivedClasses.Add(derivedXmlTagName, derivedClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to create Moniker instance for targetElement.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="reader">reader</param>
		/// <param name="sourceRolePlayer">source rolePlayer</param>
		/// <param name="relDomainClassId">relationship DomainClass id</param>
		/// <param name="partition">Partition to use to resolve the moniker</param>
		/// <returns>created Moniker. If null, target rolePlayer will not be set.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (reader == null)
				throw new ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new ArgumentNullException("partition");

			Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
			{
				// Create element in the correct partition
				string name = reader.LocalName;
				// MonikerTagName is empty, so a reader on an element almost never matches here and
				// lookup falls to the derived-moniker table.
				if (String.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// CreateMonikerInstance throws NotSupportedException, so reaching this branch
					// aborts reading instead of returning null.
					monikerInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						// We have a persisted element corresponding to an instantiable
						// derived class managed by a different XML serializer; defer to that serializer
						NamedElementReferencesDocumentSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as NamedElementReferencesDocumentSerializer;
						monikerInstance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}


		/// <summary>
		/// Creates instance of Moniker in the given partition
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="reader">Reader, if any, used to serialize properties from XML</param>
		/// <param name="sourceRolePlayer">DomainRelationship source rolePlayer</param>
		/// <param name="relDomainClassId">DomainRelationship DomainClassId</param>
		/// <param name="partition">Partition to use to resolve the moniker</param>
		/// <returns>Created Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			throw new NotSupportedException();
		}

		// HACK Dev10: The TryCreateMonikerInstance method needs to delegate to a serializer for
		// derived element types if the XML tag of the persisted element indicates that
		// it is of a derived element type. 
		// 
		// This is an interim solution needed because DomainRelationshipXmlSerializer.TryCreateMonikerInstance()
		// is not virtual, preventing us from providing this support at the base level.
		// 
		// Construct a lookup table mapping from XML tag names of derived classes to the
		// DomainClassInfo for the corresponding class.
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the element table, abstract descendants are not excluded here, since a
			// moniker can point to any descendant.
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(NamedElementReferencesDocument.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = myDomainClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string derivedMonikerTagName = derivedSerializer.MonikerTagName;
						if (!String.IsNullOrEmpty(derivedMonikerTagName))
						{
							// Duplicate moniker tags among descendants make Add throw
							// ArgumentException.
							derivedClassMonikers.Add(derivedMonikerTagName, derivedClass);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes Moniker from targetRolePlayer instance.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="writer">writer</param>
		/// <param name="sourceRolePlayer">source rolePlayer</param>
		/// <param name="relSerializer">relationship serializer</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Monikerization is not supported for this class
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "NamedElementReferencesDocument");
			return;
		}

		/// <summary>
		/// Writes element from instance passed in
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="writer">writer to write to.</param>
		/// <param name="rootElementSettings">settings for writing root element.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// This method is never invoked
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes element's properties such as ID as XML attributes.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="writer">writer</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes element's properties and children as XML elements.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="element">element</param>
		/// <param name="writer">writer</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Returns qualified name that can be persisted in a document
		/// </summary>
		/// <param name="directory">directory</param>
		/// <param name="element">element</param>
		/// <returns>unique string representation</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			// The "as" cast gives null for other element types, and the next line would then throw
			// NullReferenceException.
			NamedElementReferencesDocument relInstance = element as NamedElementReferencesDocument;
			ModelElement rolePlayer = relInstance.NamedElement;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return rolePlayerSerializer.CalculateQualifiedName(directory, rolePlayer);
			}

			// A link with no NamedElement has no name to persist, so empty is returned.
			return string.Empty;
		}


		/// <summary>
		/// Returns the moniker qualifier for the relationship serializer
		/// </summary>
		/// <param name="directory">directory</param>
		/// <param name="element">element</param>
		/// <returns>unique string representation</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
				throw new ArgumentNullException("directory");
			if (element == null)
				throw new ArgumentNullException("element");

			NamedElementReferencesDocument relInstance = element as NamedElementReferencesDocument;
			ModelElement rolePlayer = relInstance.NamedElement;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer rolePlayerSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return rolePlayerSerializer.GetMonikerQualifier(directory, rolePlayer);
			}

			// Empty qualifier makes SerializeReference keep the full qualified name.
			return string.Empty;
		}

		/// <summary>
		/// Creates a Moniker for the given string and domainclass
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="sourceElement">source element from which to construct the moniker</param>
		/// <param name="domainClassId">Domain class for which to deserialize the string</param>
		/// <param name="monikerString">String serialized by XmlSerializer to deserialize into a Moniker</param>
		/// <param name="store">partstore</param>
		/// <returns>Constructed or deserialized Moniker</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			// An empty string is rejected together with null, so callers get ArgumentNullException
			// for both.
			if (string.IsNullOrEmpty(monikerString))
				throw new ArgumentNullException("monikerString");
			if (store == null)
				throw new ArgumentNullException("store");

			MonikerKey monikerKey = null;

			// Partition may not be set in Deserialize scenario, so monikers need to be fully qualified...
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, NamedElementReferencesDocument.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer dcRolePlayer =
					serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = dcRolePlayer.GetMonikerQualifier(serializationContext.Directory, sourceElement);

				monikerKey = new MonikerKey(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString),
									 NamedElementReferencesDocument.DomainClassId,
									 domainClassId,
									 store);
			}

			return new Moniker(monikerKey, store);
		}

		/// <summary>
		/// Serializes a reference from the source element to the target element, dropping the
		/// qualifier when both elements share the same non-empty moniker qualifier and the
		/// remaining name is not itself fully qualified.
		/// </summary>
		/// <param name="serializationContext">serializationContext</param>
		/// <param name="sourceElement">source element</param>
		/// <param name="targetElement">target element</param>
		/// <returns>serialized reference</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			if (sourceElement == null)
				throw new ArgumentNullException("sourceElement");
			if (targetElement == null)
				throw new ArgumentNullException("targetElement");

			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string value = serializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string qualifier = serializer.GetMonikerQualifier(serializationContext.Directory, targetElement);

			// An empty qualifier means the value is returned unchanged, fully qualified.
			if (!String.IsNullOrEmpty(qualifier))
			{
				DomainClassXmlSerializer dcRolePlayer =
					serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string monikerRolePlayerQualifier = dcRolePlayer.GetMonikerQualifier(serializationContext.Directory, sourceElement);

				// Only references within the same qualifier are shortened; cross-qualifier
				// references stay fully qualified.
				if (String.Compare(qualifier, monikerRolePlayerQualifier, StringComparison.CurrentCulture) == 0)
				{
					// Assumes value starts with the qualifier plus one separator character, as
					// MonikerizeReference builds "{0}/{1}". With qualifier "ns" and value
					// "ns/Order", this yields "Order"; a value no longer than the qualifier would
					// throw here.
					string unqualifiedName = value.Substring(qualifier.Length + 1);

					// If IsFullyQualified() Should be true, we shouldn't unqualify
					if (!SimpleMonikerResolver.IsFullyQualified(unqualifiedName))
					{
						value = unqualifiedName;
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Whether Serializer serializes its own IDs or not. Returning
		/// false implies, TryCreateInstance won't be called.
		/// </summary>
		public override bool SerializesId
		{
			// False keeps the link from carrying its own Id attribute in the file.
			get { return false; }
		}

		/// <summary>
		/// Whether Serializer serializes its own name, when serializing in full form.
		/// </summary>
		public override bool UsesFullForm
		{
			get { return false; }
		}

		#endregion // DomainRelationshipXmlSerializer Members
	}
}
