using Microsoft.VisualStudio.Modeling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Serializer class for Relationship 'NamedElementReferencesClrAttributes'.
	/// </summary>
	public class NamedElementReferencesClrAttributesSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor

		/// <summary>
		/// NamedElementReferencesClrAttributesSerializer Constructor
		/// </summary>
        public NamedElementReferencesClrAttributesSerializer()
		{
		}

		#endregion

		#region Xml Serialization methods

		/// <summary>
		/// Returns the erlationship type tag name.
		/// </summary>
		public override string XmlTagName
		{
            // This tag is matched exactly in InternalTryCreateInstance to decide whether an
            // element is this relationship itself.
            [DebuggerStepThrough]
            get { return "namedElementReferencesClrAttributes"; }
		}

		/// <summary>
		/// Returns string.Empty.
		/// </summary>
		public override string MonikerTagName
		{
            // An empty moniker tag means this relationship writes no moniker element of its own.
            // In the moniker lookup table, descendants with an empty tag are also skipped.
            [DebuggerStepThrough]
            get { return string.Empty; }
		}

		/// <summary>
		/// Returns string.Empty.
		/// </summary>
		public override string MonikerAttributeName
		{
            [DebuggerStepThrough]
            get { return string.Empty; }
		}

		/// <summary>
		/// Deserialization engine for relationship. Reads properties
		/// and roles (if any), and hands around the byref Context object
		/// which tracks the state of the serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>
		/// <param name="element">ModelElement to deserialize into.</param>
		/// <param name="reader">XmlReader to deserialize from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Validation

            if (null == serializationContext)
            {
                throw new ArgumentNullException("serializationContext");
            }

			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			#endregion

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Properties come from attributes of the start tag and are read before moving into the
			// children. A failure there skips all child reading, but the element is still skipped
			// at the end.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// The target role player must be the first child. ReadTargetRolePlayer expects
					// the reader to already be on that element.
					SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Loops over the remaining children until the end tag, EOF or a failure.
					// Because ReadElements reads nothing here, every remaining element is reported
					// as unexpected and skipped.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// Skip advances past the element being reported, so the loop cannot
							// stall on it.
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot hold the target role player, so the link is reported
					// as dangling rather than created with no target.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NamedElementReferencesClrAttributes");
				}
			}
			// Always runs, even after a failure or a dangling report, so the reader moves past
			// this link's element and the caller continues at the next sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Deserialization method for 'Target' role player.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>
		/// <param name="element">Relationship instance being deserialized.</param>
		/// <param name="reader">XmlReader to deserialize from.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Validation

            if (null == serializationContext)
            {
                throw new ArgumentNullException("serializationContext");
            }

			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			#endregion

            Moniker rolePlayerMoniker = null;
			// The target role of this relationship is a ClrAttribute, so that class's serializer
			// decides which tags are valid references.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(ClrAttribute.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
                // Asks the ClrAttribute serializer to build a moniker for the current element,
                // with the link's NamedElement as the source role player. A null result means that
                // serializer does not recognise this tag.
                rolePlayerMoniker = serializer.TryCreateMonikerInstance(serializationContext, reader, ((NamedElementReferencesClrAttributes)element).NamedElement, NamedElementReferencesClrAttributes.DomainClassId, element.Partition);

				if (rolePlayerMoniker != null) // found a suitable serializer
				{
					// Only the moniker is stored here. The real ClrAttribute is bound later, when
					// monikers are resolved, so the target does not have to be loaded yet.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId, rolePlayerMoniker);
					SerializationUtilities.Skip(reader);
   					// Only the first recognised element becomes the target. Later children are
   					// left for the loop in Read.
   					break;
				}
				// Unrecognised elements in front of the target are reported and skipped, and the
				// search continues with the next sibling.
				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}
            // Null here means no recognised element was found: there were no children, all were
            // unrecognised, or the context had failed. In each case the link has no target.
            if (rolePlayerMoniker == null)
            {
                ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "NamedElementReferencesClrAttributes");
            }
		}

		/// <summary>
		/// Deserialization method for properties serialized as XmlAttributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>
		/// <param name="element">ModelElement to deserialize into.</param>
		/// <param name="reader">XmlReader to deserialize from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Deserialization method for properties and roles serialized as XmlElements.
		/// Assume that the <paramref name="reader"/> is already at
		/// XmlNodeType.Element of the element we're deserializing.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>
		/// <param name="element">ModelElement to deserialize into.</param>
		/// <param name="reader">XmlReader to deserialize from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}


		/// <summary>
		/// The inverse of calling Write on an embedding link element serializer. 
		/// Reader is here so we can create the correct ModelElement subtype.
		/// XmlTagName of Derived relationship CLASS instead!
		/// </summary>
		/// ///
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="partition">Partition to put the instance into.</param>
		/// <returns>Returns ModelElement instance</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Validation

            if (null == serializationContext)
            {
                throw new ArgumentNullException("serializationContext");
            }

			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}

			#endregion
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Create instances of this class and its derived classes only; according to reader info.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="partition">Partition to put the instance into.</param>
		/// <returns>Link if successful else null</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Validation

            if (null == serializationContext)
            {
                throw new ArgumentNullException("serializationContext");
            }

			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}

			#endregion
			// The derived-only path returns the result as an ElementLink, so a non-link instance
			// comes back as null.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;

		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement classInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// An exact tag match creates this relationship type unless derivedTypesOnly is
				// set. TryCreateDerivedInstance passes true, so it only ever creates subclasses.
				if (!derivedTypesOnly && (string.Compare(tagName, XmlTagName,
					  StringComparison.CurrentCulture) == 0)) // found
				{
					classInstance = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built once, on first need, and cached on this serializer
					// instance.
					if (derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo newClass = null;
					// An unknown tag leaves classInstance null, which tells the caller that this
					// serializer does not handle the element.
					if (derivedClasses.TryGetValue(tagName, out newClass) && newClass != null)
					{
						// Create instance of the derived fla
						NamedElementReferencesClrAttributesSerializer serializer = serializationContext.Directory.GetSerializer(newClass.Id) as NamedElementReferencesClrAttributesSerializer;
						classInstance = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return classInstance;
		}

		/// <summary>
		///  Creates a new instance of the link, with its role assignments.
        /// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="partition">Partition to put the instance into.</param>
        /// <returns>Newly created ElementLink.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both role players start as placeholders. The NamedElement is supplied by the
			// caller's context, and the ClrAttribute is filled in from the moniker set in
			// ReadTargetRolePlayer.
			return new NamedElementReferencesClrAttributes(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(NamedElementReferencesClrAttributes.NamedElementDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(NamedElementReferencesClrAttributes.ClrAttributeDomainRoleId) });
		}

		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps each usable descendant's XML tag to its class info, so that a tag read from the
		/// file selects the right subclass serializer.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Only non-abstract descendants that have a serializer and a non-empty tag are added.
			// Add throws if two descendants share a tag name.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(NamedElementReferencesClrAttributes.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					Type implementationClass = info.ImplementationClass;
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
						if (serializer != null)
						{
							string tag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(tag))
							{
								derivedClasses.Add(tag, info);
							}
						}
					}
				}
			}
		}


		#endregion

		#region Xml Moniker methods

		/// <summary>
		/// The inverse of calling WriteMoniker on a domain class serializer.
		/// Reader is here so we can create the correct Moniker type.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>		
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="sourceRolePlayer">Role player of the incoming role.</param>
		/// <param name="relDomainClassId">DomainClass of relationship to create.</param>
        /// <param name="partition">Partition to assign for new instance.</param>
		/// <returns></returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			#region Validation

			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (null == reader)
			{
				throw new ArgumentNullException("reader");
			}

			if (null == sourceRolePlayer)
			{
				throw new ArgumentNullException("sourceRolePlayer");
			}

			if (null == partition)
			{
				throw new ArgumentNullException("partition");
			}

			#endregion
			Moniker newMoniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// MonikerTagName is empty, and an XML element always has a non-empty local name.
				// This branch therefore does not match, and lookups fall through to the
				// derived-class table.
				if (string.Compare(tagName, MonikerTagName,
					  StringComparison.CurrentCulture) == 0) // found
				{
					newMoniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == this.derivedClassMonikers)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo newClass = null;
					if (derivedClassMonikers.TryGetValue(tagName, out newClass) && newClass != null)
					{
						// Create instance of the derived fla
                        NamedElementReferencesClrAttributesSerializer serializer = serializationContext.Directory.GetSerializer(newClass.Id) as NamedElementReferencesClrAttributesSerializer;
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return newMoniker;
		}

		/// <summary>
		/// Create an instance of a relationship moniker and its RolePlayerMonikers.
		/// This is the inverse of calling WriteMoniker on Relationship bases.
		/// Naming is here so the XmlTag determines which serializer CreateMonkerInstance to call.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="sourceRolePlayer">Role player of the incoming role.</param>
		/// <param name="relDomainClassId">DomainClass of relationship to create.</param>
		/// <param name="partition">Partition to assign for new Moniker instance.</param>
		/// <returns></returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, System.Guid relDomainClassId, Partition partition)
		{
			// This link has no moniker form of its own, so creating one is not supported.
			throw new NotSupportedException();
		}

		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Maps descendant moniker tags to class info for TryCreateMonikerInstance. The table is
		/// built once, on first need, and cached like the instance table.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Unlike the instance table, abstract descendants are not filtered out here. Only an
			// empty moniker tag excludes a descendant.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(NamedElementReferencesClrAttributes.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (DomainClassInfo info in allDerivedClasses)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
					if (serializer != null)
					{
						string moniker = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(moniker))
						{
							derivedClassMonikers.Add(moniker, info);
						}
					}
				}
			}
		}
		/// <summary>
		/// Stub method - NamedElementReferencesClrAttributes instances don't have monikers.
		/// Should never be called, as perhaps it should be OK to
		/// query this state on an relationship serializer.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="element">ModelElement to serialize a moniker for.</param>
		/// <param name="writer">XmlWriter we're serializing to produce an XML document.</param>
		/// <param name="sourceRolePlayer">Role player of incoming role that we're 
		/// serializing information for.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer of relationship that we're serializing
		/// a reference to.</param>
		public override void WriteMoniker(SerializationContext serializationContext,
			ModelElement element,
			XmlWriter writer,
			ModelElement sourceRolePlayer,
			DomainRelationshipXmlSerializer relSerializer)
		{
			// A reference to this link is reported through the serialization messages instead of
			// being written, because the link carries no id or moniker.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "NamedElementReferencesClrAttributes");
		}

		#endregion

		#region Xml Normal serialization methods

		/// <summary>
		/// Stub method - NamedElementReferencesClrAttributes instances aren't
		/// serialized as embedding links.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter we're serializing to produce an XML document.</param>
        /// <param name="rootElementSettings">Contains element info for Domain Model instances.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// The link is written as a reference from its NamedElement, never as an embedded
			// element, so this path is not supported.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Serialization method for properties serialized as Xml Attributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter we're serializing to produce an XML document.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Serialization method for elements which are serialized as Xml Elements.
        /// For example, properties, roles, and child relationships.  ReferenceRelationships
        /// are not currently supported as child relationships by the DSL framework.
		/// </summary>
		/// <returns></returns>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="element">ModelElement to serialize.</param>
		/// <param name="writer">XmlWriter we're serializing to produce an XML document.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#endregion

		#region Xml Reference serialization methods

		/// <summary>
		/// Returns the qualified name of this <paramref name="element"/>, 
		/// relative to where it was declared in the file.  This qualified 
		/// name is the prefix for all monikers in file that are referring 
		/// the this <paramref name="element"/>.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <returns>String containing file qualified name to element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validation

			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}

			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			#endregion
			// The link has no name of its own. Its qualified name is its NamedElement's name, or
			// an empty string when no NamedElement is set.
			NamedElementReferencesClrAttributes thisRel = element as NamedElementReferencesClrAttributes;
			ModelElement rolePlayer = thisRel.NamedElement;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, rolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// Drives creation of the qualifier portion of a Moniker by calling
		/// the qualifier method on its target element type.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement to serialize.</param>
		/// <returns>String containing the moniker's qualifier.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Validation

			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}

			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			#endregion
			// The qualifier is taken from the NamedElement in the same way, and is empty when
			// there is none.
			NamedElementReferencesClrAttributes thisRel = element as NamedElementReferencesClrAttributes;
			ModelElement rolePlayer = thisRel.NamedElement;
			if (rolePlayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, rolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// This is the inverse of SerializeReferences -- it takes the string and creates a reference.
		/// This implementation calls SimpleMonikerResolver.  Overrride for more complex serialization.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="sourceElement">ModelElement that is the source of the new reference.</param>
		/// <param name="domainClassId">DomainClassId of element being referenced.</param>
		/// <param name="monikerString">Xml reference string defining the target.</param>
		/// <param name="store">Store to associate new Moniker with.</param>
		/// <returns></returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, System.Guid domainClassId, string monikerString, Store store)
		{
			#region Validation

			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (null == sourceElement)
			{
				throw new ArgumentNullException("sourceElement");
			}

			if (String.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}

			if (null == store)
			{
				throw new ArgumentNullException("store");
			}

			#endregion
			MonikerKey key = null;
			// A fully qualified string is used as it stands. Otherwise the source element's
			// qualifier is prefixed to it.
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, NamedElementReferencesClrAttributes.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// For example, qualifier "ModelA" and reference "Entity1" give the key
				// "ModelA/Entity1". This is the reverse of the shortening in SerializeReference.
				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString),
					NamedElementReferencesClrAttributes.DomainClassId, domainClassId, store);
			}

			return new Moniker(key, store);
		}

		/// <summary>
		/// Serializes the string reference to a link.
		/// </summary>
		/// <param name="serializationContext">SerializationContext describing the context of this
		/// serialization e.g. whether we're serializing for Save, Undo, Clipboard, etc.</param>	
		/// <param name="sourceElement">Element to serialize its reference to.</param>
		/// <param name="targetElement">Element that is target of the serialization.</param>
		/// <returns>string</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			#region Validation

			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (null == sourceElement)
			{
				throw new ArgumentNullException("sourceElement");
			}

			if (null == targetElement)
			{
				throw new ArgumentNullException("targetElement");
			}

			#endregion
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string monikerQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// With an empty qualifier there is nothing to strip, and the full qualified name is
			// written.
			if (!string.IsNullOrEmpty(monikerQualifier))
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// References are shortened only when the source and target share the same
				// qualifier, so that MonikerizeReference rebuilds the same key from the source's
				// qualifier.
				if (string.Compare(monikerQualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
				{
					// Removes the qualifier and the "/" after it. For example, "ModelA/Entity1"
					// with qualifier "ModelA" (length 6) becomes Substring(7), which is "Entity1".
					string shortForm = qualifiedName.Substring(monikerQualifier.Length + 1);
					// The short form is kept only if it does not itself look fully qualified.
					// Otherwise it would be read back without the prefix and resolve to a
					// different key.
					if (!SimpleMonikerResolver.IsFullyQualified(shortForm))
					{
						qualifiedName = shortForm;
					}
				}
			}
			return qualifiedName;
		}

		/// <summary>
		/// Property that indicates if this serializer serializes element ids,
		/// and therefore supports monikers.
		/// </summary>
		public override bool SerializesId
		{
			// No id is written for this link. This is consistent with WriteMoniker reporting an
			// error and CreateMonikerInstance throwing.
			get { return false; }
		}

		/// <summary>
		/// Property that indicates the serializer uses the full form of the
		/// serialized name. Could be the ResolveAs, could be the Id.
		/// </summary>
		public override bool UsesFullForm
		{
			// Written references use the short form when SerializeReference can shorten them, not
			// always the full qualified name.
			get { return false; }
		}

		#endregion
	}
}
