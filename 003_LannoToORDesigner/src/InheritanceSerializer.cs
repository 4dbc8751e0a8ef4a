namespace LannoTo.ORDesigner
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Xml;

	using Microsoft.VisualStudio.Modeling;


	#region Serializer class

	/// <summary>
	/// Serializer for <see cref="T:LannoTo.ORDesigner.Inheritance"/>.
	/// </summary>
	internal class InheritanceSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public InheritanceSerializer()
		{
		}

		#endregion

		#region Implementation of abstract properties

		/// <summary>
		/// Name of the XML element that stores instances of this class in XML.
		/// </summary>
		public override string XmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return "inheritance"; }
		}

		/// <summary>
		/// Name of the XML element that stores the moniker when instances of this class are referenced.
		/// </summary>
		/// <remarks>
		/// Return <see cref="F:System.String.Empty"/> if instances of this class do not have a moniker element.
		/// </remarks>
		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Name of the attribute that stores the moniker string when instances of this class are referenced.
		/// </summary>
		/// <remarks>
		/// Return <see cref="F:System.String.Empty"/> if instances of this class do not have a moniker attribute.
		/// </remarks>
		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return string.Empty; }
		}

		#endregion

		#region Implementation of XML reading methods

		/// <summary>
		/// Constructs an instance of <see cref="T:LannoTo.ORDesigner.Inheritance"/> from an XML document in the specified <see cref="System.Xml.XmlReader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An uninitialized element that should be initialized by reading from the document.</param>
		/// <param name="reader">XML Reader focused immediately before the element created by this serializer.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			// Read all properties from XmlAttributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// Read all properties from XmlElements
			if (serializationContext.Result.Failed == false)
			{
				// An empty element such as <inheritance propertyBag="..."/> cannot hold the base
				// class reference, so it is reported as a dangling relationship rather than read.
				if (!reader.IsEmptyElement)
				{
					// Move reader to the first child element
					SerializationUtilities.SkipToFirstChild(reader);

					// Read the target role player
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Read any nested elements
					while (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The base class element is always expected first; anything after it goes
						// to ReadElements, which reads nothing here, so every later element falls
						// through to the unexpected-element report below.
						ReadElements(serializationContext, element, reader);

						// Report any additional elements that were not read above
						if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							// Skipping the unknown element keeps the loop advancing; without it
							// the same element would be reported forever.
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// The element is still consumed by the Skip below, so reading goes on with the
					// next sibling even after this report.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "Inheritance");
				}
			}

			// Position the reader at the next element to process and exit.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the target role player from the current XML document.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An uninitialized element that should be initialized by reading from the document.</param>
		/// <param name="reader">XML Reader focused immediately before the element created by this serializer.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			// Holds the last moniker tried; if every child element was rejected or the loop never
			// ran, it is still null below and the relationship is reported as dangling.
			Moniker monikerForTargetRolePlayer = null;
			// The base class end is read through the serializer for DataClassBase, so any data
			// class or a class derived from it can be named as the base.
			DomainClassXmlSerializer serializerForTargetRolePlayer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
			while (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// Each candidate child is resolved relative to the derived class already set on
				// this link, which is the source role player for the reference.
				monikerForTargetRolePlayer = serializerForTargetRolePlayer.TryCreateMonikerInstance(serializationContext, reader, ((Inheritance)element).DerivedClasses, Inheritance.DomainClassId, element.Partition);

				if (monikerForTargetRolePlayer != null)
				{
					// Only a placeholder moniker is recorded here; the actual base class element
					// is bound later when monikers are resolved, so a wrong reference surfaces
					// then, not during this read.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, Inheritance.BaseClassDomainRoleId, monikerForTargetRolePlayer);

					// If you have read the model element, go to next element
					SerializationUtilities.Skip(reader);
					// Only the first child that yields a moniker is taken as the base class; any
					// further elements are left for the caller's loop in Read, which reports them
					// as unexpected.
					break;
				}
				else
				{
					// There should only be one role player for the target...
					ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					// Each rejected child is skipped so the loop moves forward; without this the
					// reader would stay on the same element and the loop would never end.
					SerializationUtilities.Skip(reader);
				}
			}

			// There should be an element here!
			if (monikerForTargetRolePlayer == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "Inheritance");
			}
		}

		/// <summary>
		/// Reads properties of <paramref name="element"/> from the current XML document.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An uninitialized element that should be initialized by reading from the document.</param>
		/// <param name="reader">XML Reader focused immediately before the element created by this serializer.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The cast is not checked; a ModelElement that is not an Inheritance gives a null
			// instance and fails only when a property is assigned.
			Inheritance instance = element as Inheritance;
			if (!serializationContext.Result.Failed)
			{
				string attributeValue = null;
				Hashtable hashtableOfValues;
				attributeValue = reader.GetAttribute("propertyBag");
				// A missing propertyBag attribute leaves the property at its default; only a value
				// that is present but cannot be parsed is reported.
				if (attributeValue != null)
				{
					// The attribute text is unescaped before parsing, matching the escaped form
					// produced on write.
					if (SerializationUtilities.TryGetValue<Hashtable>(SerializationUtilities.UnescapeXmlString(attributeValue), out hashtableOfValues))
					{
						instance.PropertyBag = hashtableOfValues;
					}
					else
					{
						// A value that cannot be parsed is reported as ignored rather than failing
						// the whole load, and the original raw text is passed for the message.
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "propertyBag", typeof(Hashtable), attributeValue);
					}
				}
            }
		}

		/// <summary>
		/// Attribute needs to be overridden in order to read elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">An uninitialized element that should be initialized by reading from the document.</param>
		/// <param name="reader">XML Reader focused immediately before the element created by this serializer.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		#endregion

		#region Implementation of XML instance creation methods

		/// <summary>
		/// Creates an empty instance of this class in the specified <paramref name="partition"/>,
		/// without reading the element(s) from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader focused immediately before the element created by this serializer.</param>
		/// <param name="partition">The <see cref="T:Partition"/> in which to create the new instance of the element.</param>
		/// <returns>Uninitialized instance of a class derived from <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/>.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			// Passing false lets this serializer's own tag match directly before derived tags are
			// considered.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Creates an empty instance of derived classes of this class in the specified <paramref name="partition"/>,
		/// without reading the element(s) from the specified <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader focused immediately before the element created by this serializer.</param>
		/// <param name="partition">The <see cref="T:Partition"/> in which to create the new instance of the element.</param>
		/// <returns>Uninitialized instance of a class derived from <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/>.</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			// Passing true skips this class's own tag, so only tags of concrete derived
			// relationships can produce an instance.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement instance = null;

			if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				// Tag matching uses culture-sensitive comparison, the same rule as the lookup
				// table built below.
				if ((derivedTypesOnly == false) && string.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					instance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// The derived-class table is built once, on first use, and then cached for
						// the life of this serializer instance.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// A tag that matches neither this class nor a known derived class returns
					// null, letting the caller try another serializer.
					if (derivedClasses.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null)
					{
						InheritanceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as InheritanceSerializer;
						// The cast is not checked; it assumes every serializer registered for a
						// derived class of Inheritance is itself an InheritanceSerializer.
						instance = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return instance;
		}

		/// <summary>
		/// Create an instance of this class without qualified roles in the specified partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader focused immediately before the element created by this serializer.</param>
		/// <param name="partition">The <see cref="T:Partition"/> in which to create the new instance of the element.</param>
		/// <returns>Uninitialized instance of a class derived from <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/>.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both ends start as placeholders; the derived class end is filled in by the caller
			// and the base class end by ReadTargetRolePlayer.
			return new Inheritance(
					partition,
					RoleAssignment.CreatePlaceholderRoleAssignment(Inheritance.DerivedClassesDomainRoleId),
					RoleAssignment.CreatePlaceholderRoleAssignment(Inheritance.BaseClassDomainRoleId));
		}

		/// <summary>
		/// Constructs a dictionary of derived classes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(Inheritance.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = (domainClassInfo.AllDescendants);
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendantInfo in allDescendants)
				{
					Type implementationClass = descendantInfo.ImplementationClass;
					// Abstract descendants are left out because no instance of them can be created
					// from a tag.
					if (implementationClass.IsAbstract == false)
					{
						DomainClassXmlSerializer serializerForXmlTagLookup = serializationContext.Directory.GetSerializer(descendantInfo.Id);
						if (serializerForXmlTagLookup != null)
						{
							string derivedClassXmlTag = serializerForXmlTagLookup.XmlTagName;
							// Descendants with no tag name cannot be matched on read, so they are
							// left out.
							if (!string.IsNullOrEmpty(derivedClassXmlTag))
							{
								// Add throws if two concrete descendants share a tag name, so tag
								// names must be unique across the hierarchy.
								derivedClasses.Add(derivedClassXmlTag, descendantInfo);
							}
						}
					}
				}
			}
		}

		#endregion

		#region Implementation of Moniker Instantiation method

		/// <summary>
		/// Create the moniker for this class from the XML serialization data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader focused immediately before the element created by this serializer.</param>
		/// <param name="sourceRolePlayer">the <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> which serves as a navigating source role player for the qualified role corresponding to the instance being created in this method.</param>
		/// <param name="relDomainClassId">The monikerized instance must have the same relationship class id as this.</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> to which the element being monikerized belongs.</param>
		/// <returns>Moniker.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new System.ArgumentNullException("partition");
			}
			Moniker monikerResult = null;

			if (serializationContext.Result.Failed == false && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;

				// MonikerTagName is empty for this class, so a real element's local name never
				// matches here and only derived classes with a moniker tag can produce a moniker.
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerResult = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
					{
						// Built lazily and cached, like the derived-class table above.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClassInfo = null;
					// An unknown tag returns null rather than failing, so the caller can report
					// it.
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClassInfo) && derivedClassInfo != null)
					{
						InheritanceSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClassInfo.Id) as InheritanceSerializer;
						monikerResult = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return monikerResult;
		}

		/// <summary>
		/// Create the moniker for this class from the XML serialization data.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader focused immediately before the element created by this serializer.</param>
		/// <param name="sourceRolePlayer">the <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> which serves as a navigating source role player for the qualified role corresponding to the instance being created in this method.</param>
		/// <param name="relDomainClassId">The monikerized instance must have the same relationship class id as this.</param>
		/// <param name="partition">The <see cref="T:Microsoft.VisualStudio.Modeling.Partition"/> to which the element being monikerized belongs.</param>
		/// <returns>Moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// Inheritance links are never referenced by moniker, so this path is not supported;
			// the base class ends up here only if a derived tag matches.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Constructs a dictionary of derived class monikers.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">Domain data directory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(Inheritance.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = (domainClassInfo.AllDescendants);
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendantInfo in allDescendants)
				{
					// Unlike the instance table, abstract descendants are kept, since a moniker
					// names an existing element and nothing needs to be created.
					DomainClassXmlSerializer serializerForXmlTagLookup = serializationContext.Directory.GetSerializer(descendantInfo.Id);
					if (serializerForXmlTagLookup != null)
					{
						string derivedClassMonikerTag = serializerForXmlTagLookup.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassMonikerTag))
						{
							// Duplicate moniker tags among descendants make Add throw.
							derivedClassMonikers.Add(derivedClassMonikerTag, descendantInfo);
						}
					}
				}
			}
		}


		#endregion

		#region Serialization Writers

		/// <summary>
		/// Write the moniker element and the attributes associated with the element for the specified <paramref name="element"/>.
		/// This moniker is for use by references to this element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">The <see cref="T:LannoTo.ORDesigner.Inheritance"/> to monikerize.</param>
		/// <param name="writer">Xml writer positioned at the element for the XmlTagName of this instance.</param>
		/// <param name="sourceRolePlayer">the <see cref="T:Microsoft.VisualStudio.Modeling.ModelElement"/> which is the role player playing the opposite role of this instance.</param>
		/// <param name="relSerializer">this instance of the relationship serializer which is writing the monikerized class.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Only a message is reported and nothing is written, since links of this kind cannot
			// be referenced by moniker.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Inheritance");
		}

		/// <summary>
		/// Writes <paramref name="element"/> and all its children to the current XML document.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter positioned immediately before the element created by this serializer.</param>
		/// <param name="rootElementSettings">RootElementSettings settings for root element serialization.`This can be null for nonroot elements.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (writer == null)
			{
				throw new System.ArgumentNullException("writer");
			}
			// Write start tag and namespace prefix only on root element.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The namespace is written only when this link is serialized as a document root
				// with a target namespace; nested entries inherit the namespace of their parent.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// ToString(4) writes all four version parts, for example 1.0.0.0.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			// Write properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// The cast is not checked; a non-Inheritance element yields null and fails on the next
			// line.
			Inheritance instance = element as Inheritance;

			// Write target as moniker
			ModelElement target = instance.BaseClass;
			// The base class reference is written by the base class's own serializer, so its
			// moniker form follows that class, not this relationship.
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
			// The derived class is passed as the source role player so the moniker can be written
			// relative to it.
			serializer.WriteMoniker(serializationContext, target, writer, instance.DerivedClasses, this);
			// Child elements are skipped once writing the moniker has failed, but the end tag
			// below is still written so the document stays well formed.
			if (serializationContext.Result.Failed == false)
			{
				// Write any serialized role players
				WriteElements(serializationContext, element, writer);
			}

			// End the tag for this relationship entry.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write all properties of the specified <see cref="T:LannoTo.ORDesigner.Inheritance"/> element as XML Attributes
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter positioned at the start of the element.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Inheritance instance = element as Inheritance;
			if (!serializationContext.Result.Failed)
			{
				Hashtable hashtableOfValues = instance.PropertyBag;
				// Conversion failures are recorded on the context instead of thrown, so the result
				// is checked before the attribute is written.
				string valueAsString = SerializationUtilities.GetString<Hashtable>(serializationContext, hashtableOfValues);
				if (!serializationContext.Result.Failed)
				{
					// The attribute is written only when conversion succeeded, which keeps a
					// partly built value out of the file.
					writer.WriteAttributeString("propertyBag", valueAsString);
				}
			}
		}

		/// <summary>
		/// Writes child elements to the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized.</param>
		/// <param name="writer">XmlWriter positioned immediately after the start of the element.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#endregion

		#region Serialization Helpers

		/// <summary>
		/// Calculate the qualified name that navigates from the start of the
		/// model manifest file to this instance.  This needs to be overridden
		/// for elements and references that construct a moniker out of qualified roles.
		/// </summary>
		/// <param name="directory">Directory which is being used to look up serializers.</param>
		/// <param name="element">Element to calculate a qualified name for.</param>
		/// <returns>The A/B/C string</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			Inheritance instance = element as Inheritance;
			// A link's qualified name is that of its derived class, because the link is stored
			// inside that class's entry.
			ModelElement roleplayer = instance.DerivedClasses;
			if (roleplayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(roleplayer.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, roleplayer);
			}
			// With no derived class set, no path can be built and an empty name is returned.
			return string.Empty;
		}

		/// <summary>
		/// Get the moniker qualification.
		/// </summary>
		/// <param name="directory">Directory which is being used to look up serializers.</param>
		/// <param name="element">Element to calculate a qualifier for.</param>
		/// <returns>The A/B/C string for the serialized form of this element.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (directory == null)
			{
				throw new System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			Inheritance instance = element as Inheritance;
			// The qualifier is taken from the derived class for the same reason as the qualified
			// name above.
			ModelElement roleplayer = instance.DerivedClasses;
			if (roleplayer != null)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(roleplayer.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, roleplayer);
			}
			return string.Empty;
		}

		/// <summary>
		/// Get a project reference for a moniker found in another model.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">Source element that is the parent of this reference.</param>
		/// <param name="domainClassId">Class Id of the element referenced by the moniker.</param>
		/// <param name="monikerString">Fully qualified moniker string found in the serialization context document, or an immediate moniker.</param>
		/// <param name="store">Store being used to hold the moniker targets.</param>
		/// <returns>Moniker.</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new System.ArgumentNullException("sourceElement");
			}
			// An empty string is rejected as well as null, both reported as a null argument.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new System.ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new System.ArgumentNullException("store");
			}
			MonikerKey monikerKey = null;
			// A fully qualified string is used as it is; a short form is prefixed with the
			// qualifier of the source element.
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				monikerKey = new MonikerKey(monikerString, Inheritance.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string monikerQualifier = serializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// For example, qualifier "Model" and moniker "Customer" give the key
				// "Model/Customer".
				monikerKey = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", monikerQualifier, monikerString), Inheritance.DomainClassId, domainClassId, store);
			}
			return new Moniker(monikerKey, store);
		}

		/// <summary>
		/// Do additional handling to calculate the serialized form of the source element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="sourceElement">Element being serialized.</param>
		/// <param name="targetElement">Target element of a reference.</param>
		/// <returns>String that was passed into this method or a shorter form.</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new System.ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new System.ArgumentNullException("targetElement");
			}
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string serializedRef = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string monikerQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// A reference is shortened only when the target has a qualifier and it equals the
			// source's qualifier, in other words both live under the same parent.
			if (!string.IsNullOrEmpty(monikerQualifier))
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(monikerQualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
				{
					// Removes the shared qualifier and the '/' after it; for example
					// "Model/Customer" with qualifier "Model" leaves "Customer".
					string remainingReference = serializedRef.Substring(monikerQualifier.Length + 1);
					// The short form is kept only if it could not itself be mistaken for a fully
					// qualified moniker on read; otherwise the full name stays.
					if (!SimpleMonikerResolver.IsFullyQualified(remainingReference))
					{
						serializedRef = remainingReference;
					}
				}
			}
			return serializedRef;
		}

		#endregion

		#region Properties controlling serialization.

		/// <summary>
		/// Whether we serialize domain id.
		/// </summary>
		public override bool SerializesId
		{
			// No id attribute is written, so links are matched by their role players, not by a
			// stored identifier.
			get { return false; }
		}

		/// <summary>
		/// This element serializes it's parental references as moniker strings on child references.
		/// </summary>
		public override bool UsesFullForm
		{
			// References to the base class are written as full moniker elements rather than as a
			// bare attribute.
			get { return true; }
		}

		#endregion

		#region Instance fields

		/// <summary>
		/// Contains all the derived classes of Inheritance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses = null;

		/// <summary>
		/// Contains all the derived class monikers of Inheritance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers = null;

		#endregion
	}

	#endregion
}
