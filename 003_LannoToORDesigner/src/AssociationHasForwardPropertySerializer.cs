using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Versioning;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Provides serialization support for domain class AssociationHasForwardProperty.
	/// </summary>
	public partial class AssociationHasForwardPropertySerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the AssociationHasForwardPropertySerializer class.
		/// </summary>
		public AssociationHasForwardPropertySerializer()
		{
			// Every public entry point forwards to a Custom* method in the companion partial file,
			// which in turn may call the matching Default* method; changing behaviour means
			// editing the Custom* side, not the Default* bodies.
			CustomConstructor();
		}

		/// <summary>
		/// Reached only through CustomConstructor; the serializer keeps no state beyond the two
		/// lazily built lookup tables, so there is nothing to initialize here.
		/// </summary>
		private void DefaultConstructor()
		{
		}

		#endregion

		#region Reading methods

		/// <summary>
		/// Returns the name of the XML element tag, namespace qualified. The default namespace is not used.
		/// </summary>
		public override string XmlTagName
		{
			get
			{ 
				// Both reading and writing compare or emit this tag, so any change here alters the
				// element name in saved files and stops older files from matching in
				// InternalTryCreateInstance.
				return CustomXmlTagName;
			}
		}

		private string DefaultXmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Matched against reader.LocalName with a culture-sensitive, case-sensitive
				// comparison, so the XML must use exactly this spelling.
				return "AssociationHasForwardProperty";
			}
		}

		/// <summary>
		/// Returns the name of the Moniker XML element tag, namespace qualified. The default namespace is not used.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough] 
			get
			{
				// An empty moniker tag means no element can match it as a reference to this link,
				// and derived moniker lookup tables skip empty keys, so this class never
				// contributes a moniker mapping.
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the name of the Moniker element tag, namespace qualified. The default namespace is not used.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// Empty for the same reason as MonikerTagName: links of this type are not referred
				// to by name.
				return string.Empty;
			}
		}

		/// <summary>
		/// Primary XML deserialization method.
		/// </summary>
		/// <remarks>
		/// The reader is positioned at the start element. This method should
		/// set properties on the element that are specified in the XML. It should also
		/// call ReadElements to get any nested elements, ReadTargetAsMoniker to get
		/// the target of this relationship from a Moniker, or ReadTargetAsElement to read
		/// the entire child target directly.
		/// 
		/// The serializer should either leave the reader at the same depth as when the method
		/// was called (i.e read the end element also) or should use the Skip
		/// method to skip over the nested elements this instance's elements. This means that
		/// when using ReadTargetAsElement the method should NOT skip the ending
		/// tag but when reading children, the method should call Skip.
		/// 
		/// The Microsoft.VisualStudio.Modeling.SerializationResult passed into
		/// the method should be used to report errors and problems that happen during the load.
		/// All loading continues directly afterwards so any error detected here
		/// will be reported and the usual post deserialization event handlers
		/// are called.
		/// </remarks>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Not called in the shown code: CustomRead replaces it and differs by not reporting a
		/// dangling link for an empty element.
		/// </summary>
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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

			// Attributes must be read while the reader is still on the start element; any movement
			// into children first would lose them.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// After a failure the body is not parsed, but the trailing Skip still runs so the
			// caller stays at the right depth.
			if (!serializationContext.Result.Failed)
			{
				// Set pointers to child objects
				if (!reader.IsEmptyElement)
				{
					// Moves from the start tag onto the first child so the role-player reader sees
					// the target moniker as its current element.
					SerializationUtilities.SkipToFirstChild(reader);

					// The target must come first in the child list; any element before it is
					// reported as unexpected and skipped inside ReadTargetRolePlayer.
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Each pass either consumes children through ReadElements or skips one
					// unexpected element, so the loop always advances the reader and ends at the
					// parent's end tag or EOF.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot name its target, so the link would keep only a
					// placeholder role player.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, XmlTagName);
				}
			}

			// Skip past closing element tag
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target linked to a relationship using the TargetAsMoniker style.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomReadTargetRolePlayer(serializationContext, element, reader);
		}

		/// <summary>
		/// Not called in the shown code; CustomReadTargetRolePlayer replaces it and reports no
		/// dangling link.
		/// </summary>
		private void DefaultReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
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

			Moniker monikerInstance = null;
			// The serializer registered for AssociationProperty is asked to recognise the moniker,
			// because the target role player is of that class.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.AssociationProperty.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Returns null when the current element is not a recognised moniker, which sends
				// the loop to the unexpected-element branch below.
				monikerInstance = targetSerializer.TryCreateMonikerInstance(serializationContext, reader, ((AssociationHasForwardProperty)element).Association, global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId, element.Partition);
				if (monikerInstance != null)
				{
						// Only a moniker is stored here; the real target is bound later when the
						// store resolves monikers, so the target need not be loaded yet.
						DomainRoleInfo.SetRolePlayerMoniker((ModelElement)element as ElementLink, global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationPropertyDomainRoleId, monikerInstance);
						SerializationUtilities.Skip(reader);
					// Only the first recognised moniker is used; any further children are left for
					// the caller's loop.
					break;
				}

				// Unrecognize element
				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				// Skipping keeps the loop advancing; without it the same unrecognised element
				// would be tested forever.
				SerializationUtilities.Skip(reader);
			}

			// Reached with null when the children run out or reading failed before a moniker was
			// found.
			if (monikerInstance == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, XmlTagName);
			}
		}

		/// <summary>
		/// Reads the properties of the element that are serialized as Xml attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from the TryCreateInstance method. May not be null.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// The link has no properties stored as attributes, so there is nothing to read.
		/// </summary>
		private static void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Reads the elements that are children of the current element.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The element created from TryCreateNewInstance which should receive the results from reading</param>
		/// <param name="reader">The XmlReader to use to read the XML.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomReadElements(serializationContext, element, reader);
		}

		/// <summary>
		/// The link has no nested elements of its own beyond the target moniker.
		/// </summary>
		private static void DefaultReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		#region Factory methods

		/// <summary>
		/// If the serializer can create instances of this element type, it tries to create the instance if it recognizes it.
		/// If it does not recognize the element, it should leave the reader unmodifed and
		/// return null. If it recognizes it and can create it, it may only then create it in
		/// the partition passed to the method and return the same partition. If it can't
		/// create it, it should report any errors encountered and emit null.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">XmlReader positioned at the start element of the element.</param>
		/// <param name="partition">Partition in which to create the new element instance.</param>
		/// <returns>A newly created ModelElement corresponding to the XML, or null if the element cannot be recognized.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Not called in the shown code; CustomTryCreateInstance recognises only this class's own
		/// tag, not those of derived classes.
		/// </summary>
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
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

			// False lets an element whose tag is this class's own tag be created directly, as well
			// as derived classes.
			return InternalTryCreateInstance(serializationContext, reader, partition, false /* derivedTypesOnly */);
		}

		/// <summary>
		/// Reads the ModelElement corresponding to the current element only if it corresponds to domain
		/// classes (not the domain class AssociationHasForwardProperty itself) that are derived
		/// from domain class AssociationHasForwardProperty.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">XmlReader positioned at the start element.</param>
		/// <param name="partition">Partition in which to create the new element instance if required.</param>
		/// <returns>A newly created ModelElement if a derived element type is found, or null if none is found.</returns>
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

			return InternalTryCreateInstance(serializationContext, reader, partition, true /* derivedTypesOnly */) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			if (!serializationContext.Result.Failed)
			{
				if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					string elementName = reader.LocalName;
					// Only the local name is compared, so a namespace prefix on the tag does not
					// stop a match.
					if (!derivedTypesOnly && String.Compare(elementName, XmlTagName, StringComparison.CurrentCulture) == 0)
					{
						element = CreateInstance(serializationContext, reader, partition);
					}
					else
					{
						// The table is built once on first use and then reused for every later
						// element this serializer instance sees.
						if (derivedClasses == null)
						{
							ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
						}

						DomainClassInfo derivedType = null;
						// A tag absent from the table yields null, which callers treat as "not
						// recognised" and leave the reader unmoved.
						if (derivedClasses.TryGetValue(elementName, out derivedType) && derivedType != null)
						{
							// Assumes every derived class's serializer derives from this one; a
							// serializer of another type would make helper null and throw here.
							AssociationHasForwardPropertySerializer helper = serializationContext.Directory.GetSerializer(derivedType.Id) as AssociationHasForwardPropertySerializer;
							element = helper.CreateInstance(serializationContext, reader, partition);
						}
					}
				}
			}

			return element;
		}

#pragma warning disable 169
		/// <summary>
		/// Reads the XML and uses this to create an instance of this domain class (but not derived classes).
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">XmlReader positioned at the ModelElement's start element.</param>
		/// <param name="partition">Partition in which to create the element.</param>
		/// <returns>The most derived instance of the type specified by the XML. </returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}

		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both ends start as placeholders; Read fills the target end from a moniker and the
			// source end is set by whoever owns the link.
			return new AssociationHasForwardProperty(partition, new RoleAssignment[] { RoleAssignment.CreatePlaceholderRoleAssignment(global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationDomainRoleId), RoleAssignment.CreatePlaceholderRoleAssignment(global::LannoTo.ORDesigner.AssociationHasForwardProperty.AssociationPropertyDomainRoleId) });
		}
#pragma warning restore 169

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Keys are compared with the same culture-sensitive rule used for tag matching above,
			// keeping lookup consistent with the direct comparison.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach(DomainClassInfo derivedType in allDescendants)
				{
					// Abstract classes cannot be created, so they get no entry and their tags are
					// never recognised.
					Type fallbackTypeInfo = derivedType.ImplementationClass;

					// Only need to create mappings for types that can be instantiated
					if (!fallbackTypeInfo.IsAbstract)
					{
						// The mapping is from XML element name to domain class info
						DomainClassXmlSerializer derivedSerializerInfo = serializationContext.Directory.GetSerializer(derivedType.Id);
						if (derivedSerializerInfo != null)
						{
							string key = derivedSerializerInfo.XmlTagName;
							// Serializers that report an empty tag are left out, so an empty
							// element name can never select a derived class.
							if (!String.IsNullOrEmpty(key))
							{
								// Two derived classes with the same tag make Add throw, so derived
								// tags must be unique.
								derivedClasses.Add(key, derivedType);
							}
						}
					}
				}
			}
		}

		#endregion

		#region Monikers and referencing

		/// <summary>
		/// Read a Moniker for this relationship type from the XmlReader, or
		/// if the current element is not a Moniker or if the Moniker is for a non-derived class
		/// of this relationship, return null. 
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">The XmlReader to use to read the XML. May not be null.</param>
		/// <param name="sourceRolePlayer">The source relationship player for the moniker. May not be null.</param>
		/// <param name="relDomainClassId">The expected Id of the relationship, or the derived relationship, that is being referenced.</param>
		/// <param name="partition">The partition in which to create any objects involved in reading the moniker.</param>
		/// <returns>The requested Moniker, or null if it is not recognized.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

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

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string elementName = reader.LocalName;
				// With MonikerTagName empty this direct match never succeeds for a named XML
				// element, so only derived monikers can be created.
				if (String.Compare(elementName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily and kept for the life of the serializer, like the
					// derivedClasses table.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedType = null;
					if (derivedClassMonikers.TryGetValue(elementName, out derivedType) && derivedType != null)
					{
						AssociationHasForwardPropertySerializer helper = serializationContext.Directory.GetSerializer(derivedType.Id) as AssociationHasForwardPropertySerializer;
						// Like the creation lookup, this requires each derived serializer to be an
						// AssociationHasForwardPropertySerializer.
						moniker = helper.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}				
			}

			return moniker;
		}

		/// <summary>
		/// Creates a derived-class-specific Moniker instance for this element and populate it with associated properties from the XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="reader">The XmlReader to use to create the Moniker. May not be null.</param>
		/// <param name="sourceRolePlayer">The source relationship player for the moniker. May not be null.</param>
		/// <param name="relDomainClassId">The expected Id of the relationship, or the derived relationship, that is being referenced.</param>
		/// <param name="partition">The partition in which to create any objects involved in reading the moniker.</param>
		/// <returns>Derived-class-specific Moniker instance for this element.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Reached only if a moniker for this exact class is requested; the link cannot be
			// referenced by name.
			throw new NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach(DomainClassInfo derivedType in allDescendants)
				{
					// The mapping is from XML element name to domain class info
					DomainClassXmlSerializer derivedSerializerInfo = serializationContext.Directory.GetSerializer(derivedType.Id);
					if (derivedSerializerInfo != null)
					{
						string key = derivedSerializerInfo.MonikerTagName;
						if (!String.IsNullOrEmpty(key))
						{
							// A duplicate moniker tag among derived classes makes Add throw.
							derivedClassMonikers.Add(key, derivedType);
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region Writing

		/// <summary>
		/// Writes the Moniker for this relationship that identifies element.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The ModelElement for this relationship type being serialized. May not be null.</param>
		/// <param name="writer">The XmlWriter to use to write the XML. May not be null.</param>
		/// <param name="sourceRolePlayer">The source element of the relationship. May not be null.</param>
		/// <param name="relSerializer">The actual serializer based on this object being used. May not be null.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// The link cannot be written as a reference; this reports the problem through the
			// context instead of writing anything.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AssociationHasForwardProperty");
		}

		/// <summary>
		/// Full-form Xml serialization for an element. The method writes the element tag and attributes itself (even if there are none), but it must not write
		/// the closing end tag. This allows the driving code to handle appropriate settings for an empty element tag. 
		/// The method needs to:
		/// - Write out the XML tag for the element (using writer.WriteStartElement.)
		/// - Write the properties for the element attributes
		/// - Call WriteElements to write nested elements
		/// - Will not skip the ending tag for this element when done. It will not finish the start tag when done.
		/// The rootElementSettings parameter is only not null if serialization is happening in the context of the root element. In this case
		/// the top-level method is responsible for things like writing the schema information, using these settings.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">ModelElement being serialized</param>
		/// <param name="writer">XmlWriter object to use</param>
		/// <param name="rootElementSettings">If non-null, the method should ignore the element being passed in, and use the element and settings from these settings instead.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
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

			// A schema namespace is applied only when writing the root element; nested elements
			// are written without a namespace.
			if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) writes all four version parts, such as 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			WritePropertiesAsAttributes(serializationContext, element, writer);

			// The element must be an AssociationHasForwardProperty with a target set; otherwise
			// relInstance or targetRolePlayer is null and the next calls throw.
			AssociationHasForwardProperty relInstance = element as AssociationHasForwardProperty;
			ModelElement targetRolePlayer = relInstance.AssociationProperty;

			DomainClassXmlSerializer childTypeSerializer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
			// The target is written as a moniker from its own serializer, with the association as
			// source so a relative name can be formed; this is the child that ReadTargetRolePlayer
			// expects first.
			childTypeSerializer.WriteMoniker(serializationContext, targetRolePlayer, writer, relInstance.Association, this);
			
			// Nested elements are skipped once writing the moniker has failed, but the end tag is
			// still written so the XML stays well formed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the properties on the element that are declared to be serialized as XML attributes.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">The ModelElement being serialized.</param>
		/// <param name="writer">XmlWriter object to use to write the attributes.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		private static void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Writes the ModelElements that are children of the element. Any ModelElement property elements that are declared
		/// to be serialized using XML elements should write them here.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="element">ModelElement to get property values from.</param>
		/// <param name="writer">XmlWriter to use to write XML</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			CustomWriteElements(serializationContext, element, writer);
		}

		private static void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Determines the qualified name to use in a Moniker for an instance of this type. The SimpleMonikerResolver class
		/// includes a version of this method which is suitable for classes which do not need to describe their own names and
		/// defer this to their parent classes, but can be overridden for special cases. Note that a class should always use this method
		/// rather than calling SimpleMonikerResolver directly since it's possible that subclasses will override this method and want to
		/// call base.CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">The XmlSerializerDirectory to use to look up serializers for intermediate elements.</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// The link has no name of its own; its qualified name is that of the association at its
		/// source end, or empty if no source is set.
		/// </summary>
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

			// A non-matching element makes relInstance null and the next line throws.
			AssociationHasForwardProperty relInstance = element as AssociationHasForwardProperty;

			ModelElement sourceRolePlayer = relInstance.Association;
			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer helper = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				return helper.CalculateQualifiedName(directory, sourceRolePlayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// Determines the qualifier to use in a Moniker for an instance of this type. The SimpleMonikerResolver class
		/// includes a version of this method which is suitable for classes which do not need to describe their own names and
		/// defer this to their parent classes, but can be overridden for special cases. Note that a class should always use this method
		/// rather than calling SimpleMonikerResolver directly since it's possible that subclasses will override this method and want to
		/// call base.CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">The XmlSerializerDirectory to use to look up serializers for intermediate elements.</param>
		/// <param name="element">The element being serialized.</param>
		/// <returns>The qualified name string</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// Same delegation as the qualified name: the qualifier comes from the source association,
		/// or is empty when there is none.
		/// </summary>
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

			AssociationHasForwardProperty relInstance = element as AssociationHasForwardProperty;

			ModelElement sourceRolePlayer = relInstance.Association;
			if (sourceRolePlayer != null)
			{
				DomainClassXmlSerializer helper = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				return helper.GetMonikerQualifier(directory, sourceRolePlayer);
			}
			return string.Empty;
		}
		
		#endregion

		/// <summary>
		/// Returns a Moniker that references a target domain element specified by monikerString, using the
		/// store to resolve fragment Monikers. This method creates a "fully qualified" MonikerKey. Inheritance
		/// classes should use this method in the meta-model rather than calling "new MonikerKey()" directly.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="sourceElement">The source element, which may be used to help obtain a fully qualified moniker</param>
		/// <param name="domainClassId">The expected DomainClass Id for the moniker.</param>
		/// <param name="monikerString">The string to convert to a moniker, typically an attribute value from the serialized form of this element.</param>
		/// <param name="store">The store for which to create the moniker.</param>
		/// <returns>A newly created Moniker</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			MonikerKey key = null;

			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			// An empty string is rejected as well as null, under the same exception type.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}

			if (store == null)
			{
				throw new ArgumentNullException("store");
			}

			// A fully qualified string is used as is; a relative one gets the source element's
			// qualifier prepended.
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string monikerQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// For example, qualifier "Model" and moniker "Orders" give the key "Model/Orders".
				key = new MonikerKey(string.Format("{0}/{1}", monikerQualifier, monikerString), global::LannoTo.ORDesigner.AssociationHasForwardProperty.DomainClassId, domainClassId, store);
			}
			return new Moniker(key, store);

		}

		/// <summary>
		/// Returns a qualified name for the target of a reference suitable for serialization into the sourceElement's XML.
		/// </summary>
		/// <param name="serializationContext">The serialization context to use to report errors and warnings.</param>
		/// <param name="sourceElement">The element being serialized which contains the reference.</param>
		/// <param name="targetElement">The element whose name needs to be serialized.</param>
		/// <returns>A string appropriate for serializing the target reference to XML.</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}

			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}

			if (targetElement == null)
			{
				throw new ArgumentNullException("targetElement");
			}

			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);

			// Get the qualifier that we would use for targetElement to see if a fragment qualified reference is appropriate
			string targetElementQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// An empty qualifier means the target has no namespace, so the full qualified name is
			// always written.
			if (!String.IsNullOrEmpty(targetElementQualifier))
			{
				// We need to see if this target is in the same namespace as the sourceElement, and if it is, just serialize out a fragment path.
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceElementQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);

				if (String.Compare(targetElementQualifier, sourceElementQualifier, StringComparison.CurrentCulture) == 0)
				{
					// Drops the qualifier and its separator: "Model/Orders" with qualifier "Model"
					// gives "Orders". This assumes the qualified name starts with the qualifier
					// followed by one separator character.
					string possibleFragmentQualifiedName = qualifiedName.Substring(targetElementQualifier.Length + 1);

					// Just in case we're using the default namespace, and the calculated qualified name ends up being fully qualified,
					// we need to make sure we only use it for fragment references if it's relative. The cost of this check here is
					// analagous to the cost inside of ResolveMoniker for checking to be sure it is fully qualified.
					if (!SimpleMonikerResolver.IsFullyQualified(possibleFragmentQualifiedName))
					{
						qualifiedName = possibleFragmentQualifiedName;
					}
				}
			}

			return qualifiedName;
		}

		/// <summary>
		/// True if this object writes its own Id. For some objects this must be false because the parent
		/// object does the writing and parses it back itself for re-establishing the link.
		/// For instance, a Reference relationship doesn't write the RelationshipElement's id in the 
		/// relationship element for the Reference, because parsing it back here would cause problems. Instead, the
		/// relationship element creates a relative moniker with the same Id and passes it here to determine
		/// the rest of the Moniker. If a serializer does not serialize its own Id, it must override
		/// ConstructMonikerMethod.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// False: the link writes no Id of its own, so reloading it depends on its position
				// and its target moniker rather than an Id attribute.
				return false;
			}
		}

		/// <summary>
		/// True if the XML output of a source element should always contain a fully qualified name to a target uniquely
		/// identified by a Moniker. Usually this property should be true, but some DSLs choose to have shorthand references
		/// which are resolved with better known resolution rules apart from their monikers. The simplest generalized name
		/// for such a moniker is the fragment qualified moniker.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// True requests fully qualified names for targets rather than shorthand
				// references.
				return true;
			}
		}

		#region Private state
			/// <summary>
			/// Filled on first use by ConstructDerivedClassesLookupTable; null until then.
			/// </summary>
			private Dictionary<string, DomainClassInfo> derivedClasses;
			/// <summary>
			/// Filled on first use by ConstructDerivedClassMonikersLookupTable; null until then.
			/// </summary>
			private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion
	}
}
