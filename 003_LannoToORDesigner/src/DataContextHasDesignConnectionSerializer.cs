namespace LannoTo.ORDesigner {
	#region DataContextHasDesignConnectionSerializer class

	/// <summary>
	/// A class responsible for XML serialization (both reading and writing) and monikerization for 
	/// relationship DataContextHasDesignConnection.
	/// </summary>
	internal class DataContextHasDesignConnectionSerializer : global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Lookup table of derived relationship classes by XML tag name.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of derived relationship classes by moniker tag name.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		///<summary>
		/// Constructor
		///</summary>
		public DataContextHasDesignConnectionSerializer() : base()
		{
		}

		#region DataContextHasDesignConnectionSerializer properties

		/// <summary>
		/// Determines the XML tag name of the serialized relationship element.
		/// The <see cref="TryCreateInstance"/> method uses this property to find the correct serializer for a 
		/// given element within the metamodel.
		/// </summary>
		public override string XmlTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// InternalTryCreateInstance compares this name with the element's local name under
				// current-culture rules, so renaming it changes which XML elements are recognised.
				return "DataContextHasDesignConnection";
			}
		}

		/// <summary>
		/// The XML tag name of the serialized relationship moniker. This relationship serializes no moniker tag,
		/// so the value is empty.
		/// </summary>
		public override string MonikerTagName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{		
				// Because this is empty, no derived class contributes this relationship's moniker
				// tag, and the direct match in TryCreateMonikerInstance fits only an empty local
				// name.
				return string.Empty;
			}
		}

		/// <summary>
		/// The XML attribute name that identifies an element as being serialized as a moniker.
		/// This relationship uses none, so the value is empty.
		///</summary>
		public override string MonikerAttributeName
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}


		#endregion // DataContextHasDesignConnectionSerializer properties

		#region Read, and XML Reading Methods

		/// <summary>
		/// Read in serialized instance of this element 
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the deserialization including serialization results and serialized directory.
		///</param>
		///<param name="reader">
		/// An XmlReader used to validate data being read
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented by this serializer instance.
		///</param>
		public override void Read(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			#region Initialize
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			#endregion // Initialize

			// Attributes are read first, while the reader still sits on the relationship's start
			// tag; once SkipToFirstChild runs they are no longer reachable.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			#region Read this Element From the Serialization File
			// Once the context reports failure nothing more is read from this element, but the
			// closing Skip below still runs so the reader stays in step with the document.
			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					global::Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

					// The role-player reference must be the first child; any elements after it are
					// passed to ReadElements.
					this.ReadTargetRolePlayer(serializationContext, element, reader);

					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);

						// ReadElements is a no-op by default, so any element still under the
						// reader after it returns is reported as unexpected and skipped; this
						// keeps the loop from spinning on the same element.
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
						{
							global::LannoTo.ORDesigner.ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);//Skip the unexpected element
						}
					}
				}
				else
				{
					// For a relationship, if reader.IsEmptyElement is true, that mean the relationship has
					// no target role playing element information - the target role playing element has not been serialized
					// due to dangling relationship or some serialized file corruption.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataContextHasDesignConnection");
				}
			}
			#endregion

			// This Skip runs on every path, including the empty-element and failed cases, so the
			// reader always ends past this relationship's element.
			global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);//Skip End tag
		}

		/// <summary>
		/// Read in target role player of the relationship.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the deserialization including serialization results and serialized directory.
		///</param>
		///<param name="reader">
		/// An XmlReader used to validate data being read
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented by this serializer instance.
		///</param>
		protected virtual void ReadTargetRolePlayer(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}

			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			{
				// The DesignConnection serializer decides whether each child element is a
				// reference it can monikerize; this serializer only walks the children.
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer relDesignConnectionSerializer = serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.DesignConnection.DomainClassId);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
				{
					// The relationship's DesignConnection role player is passed as the source, and
					// the relationship's own class id is passed so the moniker is created for this
					// relationship type.
					monikerInstance = relDesignConnectionSerializer.TryCreateMonikerInstance(serializationContext, reader, ((global::LannoTo.ORDesigner.DataContextHasDesignConnection)element).DesignConnection, global::LannoTo.ORDesigner.DataContextHasDesignConnection.DomainClassId, element.Partition);

					if (monikerInstance != null)
					{
						// This preplaces the DataContext role
						global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayerMoniker(element as global::Microsoft.VisualStudio.Modeling.ElementLink, global::LannoTo.ORDesigner.DataContextHasDesignConnection.DataContextDomainRoleId, monikerInstance);
						// The matched reference element is consumed before breaking, so that any
						// element after it is read by ReadElements in Read.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						break;
					}
					else
					{
						global::LannoTo.ORDesigner.ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// Unrecognised children are reported and skipped one at a time until a
						// moniker is found, the reader leaves element content, or the result has
						// failed.
						global::Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
				// A null moniker here covers every exit from the loop without a match, including a
				// failed result or end of stream, and is reported as a dangling relationship.
				if (monikerInstance == null)
				{
					// No role player moniker was found - due to dangling relationship or 
					// some serialized file corruption.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataContextHasDesignConnection");
				}
			}
		}

		/// <summary>
		/// You can customize this method to read properties as XML attributes of this relationship
		/// element.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the deserialization including
		/// serialization results and serialized directory.
		///</param>
		///<param name="reader">
		/// An XmlReader used to validate data being read
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented
		/// by this serializer instance.
		///</param>
		protected virtual void ReadPropertiesFromAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// You can customize this method to read child elements of this relationship
		/// element.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the deserialization including serialization results and serialized
		/// directory.
		///</param>
		///<param name="reader">
		/// An XmlReader used to validate data being read
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented by this serializer instance.
		///</param>
		protected virtual void ReadElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// Creates an instance of this relationship, or of a derived relationship, for the element
		/// the reader is currently located on. Returns null if this serializer cannot instantiate it.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			// The element's tag is matched first against this relationship and then against the
			// derived types.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>
		/// Creates an instance of a derived relationship for the element the reader is currently
		/// located on. Returns null if no derived serializer can instantiate it.
		/// </summary>
		public override global::Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}

			// The as-cast to ElementLink returns null if a derived serializer produced a non-link
			// element.
			return this.InternalTryCreateInstance(serializationContext, reader, partition, true) as global::Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Creates an instance of this relationship or of a derived relationship, depending on the
		/// XML tag name of the element the reader is currently located on.
		/// </summary>
		private global::Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			global::Microsoft.VisualStudio.Modeling.ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// With derivedTypesOnly set, even an exact match on this relationship's own tag is
				// sent to the derived lookup, so TryCreateDerivedInstance never returns a base
				// DataContextHasDesignConnection.
				if (!derivedTypesOnly && string.Compare(localName, this.XmlTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
                    // The derived-class table is built lazily on the first tag that is not this
                    // relationship's own tag, and then reused for the life of this serializer
                    // instance.
                    if (this.derivedClasses == null)
					{
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
                    global::Microsoft.VisualStudio.Modeling.DomainClassInfo dci = null;
                    // A tag absent from the table leaves element null, which tells the caller this
                    // serializer cannot create anything for the current XML element.
                    if (this.derivedClasses.TryGetValue(localName, out dci) && dci != null)
					{
						// The serializer registered for a derived class is assumed to derive from
						// this serializer; if it does not, the as-cast yields null and the next
						// line throws NullReferenceException.
						global::LannoTo.ORDesigner.DataContextHasDesignConnectionSerializer xmlSerializer = serializationContext.Directory.GetSerializer(dci.Id) as global::LannoTo.ORDesigner.DataContextHasDesignConnectionSerializer;
						element = xmlSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Create an instance of this class of relationship instance.
		/// </summary>
		/// <param name="serializationContext">
		/// Contains context information about the deserialization including
		/// serialization results and serialized directory.
		/// </param>
		/// <param name="reader">
		/// An XmlReader used to validate data being read from.
		/// </param>
		/// <param name="partition">
		/// The partition where the new instance will be created.
		/// </param>
		/// <returns>
		/// An instance of this model relationship with placeholder role assignments.
		/// </returns>
		protected override global::Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Both roles get placeholder assignments because neither role player is known yet
			// while the element is being read; Read and ReadTargetRolePlayer fill them in later.
			return new global::LannoTo.ORDesigner.DataContextHasDesignConnection(partition,
				new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] {
								global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::LannoTo.ORDesigner.DataContextHasDesignConnection.DesignConnectionDomainRoleId),
								global::Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(global::LannoTo.ORDesigner.DataContextHasDesignConnection.DataContextDomainRoleId)});
		}

		/// <summary>
		/// Constructs the table of all descendant relationship serializers; 
		/// performed only the first time it is needed.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// The table uses current-culture comparison to match the string.Compare used against
			// XmlTagName in InternalTryCreateInstance, so lookups and the direct tag check agree
			// on what counts as equal.
			this.derivedClasses = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo dci = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.DataContextHasDesignConnection.DomainClassId);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = dci.AllDescendants;
			// Only concrete descendants are registered, because CreateInstance is later called on
			// the serializer found for the tag; an abstract relationship class could not be
			// instantiated, so its tag is left out of the table.
			if (descendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo deci in descendants)
				{
					global::System.Type t = deci.ImplementationClass;
					if (!t.IsAbstract)
					{
						global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer dcs = serializationContext.Directory.GetSerializer(deci.Id);
						if (dcs != null)
						{
							// Descendants whose serializer reports a null or empty tag name are
							// skipped, so they can never be matched by tag in
							// InternalTryCreateInstance.
							string eciTagName = dcs.XmlTagName; // Can be null
							if (!string.IsNullOrEmpty(eciTagName))
							{
								// Dictionary.Add throws ArgumentException if two concrete
								// descendants report the same XML tag name, so tag names must be
								// unique across the derived relationships.
								this.derivedClasses.Add(eciTagName, deci);
							}
						}
					}
				}
			}
		}

		#endregion //DataContextHasDesignConnectionSerializer Read, and XML Reading Methods

		#region TryCreateMonikerInstance

		/// <summary>
		/// Instantiate the moniker of the relationship this serializer serializes, given its XmlReader, 
		/// and return it.
		/// </summary>
		/// <param name="serializationContext">
		/// Contains context information about the deserialization including
		/// serialization results and serialized directory.
		/// </param>
		/// <param name="reader">
		/// An XmlReader used to validate data being read from.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The source role player, already created.
		/// </param>
		/// <param name="relDomainClassId">
		/// The relationship domain class id.
		/// </param>
		/// <param name="partition">
		/// The partition where the new moniker instance will be created.
		/// </param>
		/// <returns>
		/// Instance of the Moniker class, or null if this serializer cannot instantiate the moniker given the reader.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (reader == null)
			{
				throw new global::System.ArgumentNullException("reader");
			}
			if (sourceRolePlayer == null)
			{
				throw new global::System.ArgumentNullException("sourceRolePlayer");
			}
			if (partition == null)
			{
				throw new global::System.ArgumentNullException("partition");
			}
			global::Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == global::System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// MonikerTagName is empty here, so the direct match succeeds only for an element
				// whose local name is empty; in practice every element goes to the derived-moniker
				// lookup.
				if (string.Compare(localName, this.MonikerTagName, global::System.StringComparison.CurrentCulture) == 0)
				{
					// CreateMonikerInstance on this class always throws NotSupportedException, so
					// reaching this call for this relationship ends in an exception rather than a
					// null result.
					monikerInstance = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (this.derivedClassMonikers == null)
					{
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
                    global::Microsoft.VisualStudio.Modeling.DomainClassInfo dci = null;
                    if (this.derivedClassMonikers.TryGetValue(localName, out dci) && dci != null)
					{
						// As with element creation, the registered serializer must be a
						// DataContextHasDesignConnectionSerializer or the following call throws
						// NullReferenceException.
						global::LannoTo.ORDesigner.DataContextHasDesignConnectionSerializer xmlSerializer = serializationContext.Directory.GetSerializer(dci.Id) as global::LannoTo.ORDesigner.DataContextHasDesignConnectionSerializer;
						monikerInstance = xmlSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}

		/// <summary>
		/// Creating a moniker instance is not supported for this relationship.
		/// </summary>
		/// <param name="serializationContext">
		/// Contains context information about the deserialization including serialization 
		/// results and serialized directory.
		/// </param>
		/// <param name="reader">
		/// An XmlReader used to validate data being read from.
		/// </param>
		/// <param name="sourceRolePlayer">
		/// The source role player, already created.
		/// </param>
		/// <param name="relDomainClassId">
		/// The relationship Domain Class Id this serializer represents.
		/// </param>
		/// <param name="partition">
		/// The partition where the new moniker instance would be created.
		/// </param>
		/// <returns>
		/// Never returns; always throws <see cref="System.NotSupportedException"/>.
		/// </returns>
		protected override global::Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::System.Guid relDomainClassId, global::Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Any path that reaches this method, including the direct tag match in
			// TryCreateMonikerInstance, ends in this exception.
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// Constructs the table of all descendant relationship serializers that serialize monikers; 
		/// performed only the first time it is needed.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			this.derivedClassMonikers = new global::System.Collections.Generic.Dictionary<string, global::Microsoft.VisualStudio.Modeling.DomainClassInfo>(global::System.StringComparer.CurrentCulture);
			global::Microsoft.VisualStudio.Modeling.DomainClassInfo dci = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.DataContextHasDesignConnection.DomainClassId);
			global::System.Collections.ObjectModel.ReadOnlyCollection<global::Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = dci.AllDescendants;
			if (descendants != null)
			{
				foreach (global::Microsoft.VisualStudio.Modeling.DomainClassInfo deci in descendants)
				{
					// Unlike the derived-class table, abstract descendants are not filtered out
					// here; any descendant whose serializer reports a non-empty moniker tag is
					// registered.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer dcs = serializationContext.Directory.GetSerializer(deci.Id);
					if (dcs != null)
					{
						string monTagName = dcs.MonikerTagName; // Can be null
						if (!string.IsNullOrEmpty(monTagName))
						{
							// Duplicate moniker tag names among descendants make Add throw
							// ArgumentException while building the table.
							this.derivedClassMonikers.Add(monTagName, deci);
						}
					}
				}
			}
		}

		#endregion //TryCreateMonikerInstance

		#region Write, and XML Writting Methods

		/// <summary>
		/// This relationship cannot be monikerized; reports that to the serialization context.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the serialization including serialization results
		/// and serialized directory.
		///</param>
		///<param name="element">
		/// An element this serializer is currently serializing.
		///</param>
		///<param name="writer">
		/// An XmlWriter used to validate data being written.
		///</param>
		///<param name="sourceRolePlayer">
		/// Element for which to write a moniker inside the given relationship
		///</param>
		///<param name="relSerializer">
		/// Serializer for the relationship
		///</param>
		public override void WriteMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, global::Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written; the context records the error, and the caller decides how to
			// handle the failed result.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DataContextHasDesignConnection");
		}

		/// <summary>
		/// Writing this relationship directly is not supported.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the serialization including serialization results and serialized directory.
		///</param>
		///<param name="writer">
		/// An XmlWriter used to validate data being write.
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented by this serializer instance.
		///</param>
		///<param name="rootElementSettings">
		/// DSL Definition Root Element configuration settings that may effect serialization.
		///</param>
		public override void Write(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, global::Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// This relationship cannot be written on its own; any save path that reaches this
			// method throws.
			throw new global::System.NotSupportedException();
		}

		/// <summary>
		/// You can customize this method to serialize relationship properties as XML attributes of this relationship
		/// element.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the serialization including serialization results and
		/// serialized directory.
		///</param>
		///<param name="writer">
		/// An XmlWriter used to validate data being written.
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented
		/// by this serializer instance.
		///</param>
		protected virtual void WritePropertiesAsAttributes(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}

		/// <summary>
		/// You can customize this method to serialize child elements of this relationship
		/// element.  By default, this does nothing.
		///</summary>
		///<param name="serializationContext">
		/// Contains context information about the serialization including serialization results
		/// and serialized directory.
		///</param>
		///<param name="writer">
		/// An XmlWriter used to validate data being written.
		///</param>
		///<param name="element">
		/// An instance of a class generated for the DSL Definition element represented
		/// by this serializer instance.
		///</param>
		protected virtual void WriteElements(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer)
		{
		}

		#endregion // Write, and XML Writting Methods

		#region QualifiedNameAndIdCalculation, Properties and Methods

		/// <summary>
		/// Calculates the qualified name of the relationship by delegating to the serializer
		/// of its DesignConnection role player.
		/// </summary>
		/// <param name="directory">
		/// Serializer directory with serializers for all domain class like elements.
		/// </param>
		/// <param name="element">
		/// Instance of a model element to determine the qualified name of.
		/// </param>
		/// <returns>
		/// The qualified name of the DesignConnection role player, or an empty string if it is not set.
		/// </returns>
		public override string CalculateQualifiedName(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// The as-cast gives null for an element of another type, and the DesignConnection
			// access below would then throw NullReferenceException; callers must pass this
			// relationship.
			global::LannoTo.ORDesigner.DataContextHasDesignConnection realElement = element as global::LannoTo.ORDesigner.DataContextHasDesignConnection;

			// Use the serializer of the DesignConnection role player to determine its qualified name.
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement @sourceRolePlayer = realElement.DesignConnection;
				if (@sourceRolePlayer != null)
				{
					// The name comes from the serializer registered for the role player's actual
					// domain class, so a derived DesignConnection class uses its own naming.
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer xmlSerializerSource = directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)@sourceRolePlayer.GetDomainClass()).Id);
					return xmlSerializerSource.CalculateQualifiedName(directory, @sourceRolePlayer);
				}
			}
			#region Case where the role player is not set
			// An empty string stands for a relationship whose DesignConnection role player is not
			// set.
			return string.Empty;
			#endregion // Case where the role player is not set
		}

		/// <summary>
		/// Gets the moniker qualifier of the relationship by delegating to the serializer
		/// of its DesignConnection role player.
		/// </summary>
		/// <param name="directory">
		/// Serializer directory with serializers for all domain class like elements.
		/// </param>
		/// <param name="element">
		/// Instance of a model element to determine the qualifier from.
		/// </param>
		/// <returns>
		/// The moniker qualifier of the DesignConnection role player, or an empty string if it is not set.
		/// </returns>
		public override string GetMonikerQualifier(global::Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, global::Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new global::System.ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// As in CalculateQualifiedName, a non-DataContextHasDesignConnection element leads to
			// a NullReferenceException on the next property access.
			global::LannoTo.ORDesigner.DataContextHasDesignConnection realElement = element as global::LannoTo.ORDesigner.DataContextHasDesignConnection;
			// Use the serializer of the DesignConnection role player to determine its moniker qualifier.
			{
				global::Microsoft.VisualStudio.Modeling.ModelElement @sourceRolePlayer = realElement.DesignConnection;
				if (@sourceRolePlayer != null)
				{
					global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer xmlSerializerSource = directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)@sourceRolePlayer.GetDomainClass()).Id);
					return xmlSerializerSource.GetMonikerQualifier(directory, @sourceRolePlayer);
				}
			}
			#region Case where the role player is not set
			return string.Empty;
			#endregion // Case where the role player is not set
		}

		/// <summary>
		/// Make a new moniker inside of the current store from a moniker reference string that was 
		/// serialized out. If the moniker string is not fully qualified, it is qualified with the
		/// moniker qualifier of the source element.
		/// </summary>
		/// <param name="serializationContext">
		/// Library maintained deserialization context.
		/// </param>
		/// <param name="sourceElement">
		/// The element that determines the qualifier. Cannot be null.
		/// </param>
		/// <param name="domainClassId">
		/// A target element domain class
		/// </param>
		/// <param name="monikerString">
		/// Moniker string to be resolved.
		/// </param>
		/// <param name="store">
		/// Store to create a moniker in, currently being serialized.
		/// </param>
		/// <returns>
		/// Newly created instance of a moniker for the current store.
		/// </returns>
		public override global::Microsoft.VisualStudio.Modeling.Moniker MonikerizeReference(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::System.Guid domainClassId, string monikerString, global::Microsoft.VisualStudio.Modeling.Store store)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			// An empty moniker string is rejected with ArgumentNullException, the same exception
			// as for null.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new global::System.ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new global::System.ArgumentNullException("store");
			}
			global::Microsoft.VisualStudio.Modeling.MonikerKey monikerKey = null;

			// A fully qualified string is used as it is; otherwise it is prefixed with the source
			// element's qualifier and a slash. For example, qualifier "A" and moniker "B" give the
			// key "A/B".
			if (global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				// monikerString is fully-qualified - no need to use qualified moniker
				monikerKey = new global::Microsoft.VisualStudio.Modeling.MonikerKey(monikerString, global::LannoTo.ORDesigner.DataContextHasDesignConnection.DomainClassId, domainClassId, store);
			}
			else
			{
				// monikerString is partially qualified - need to resolve qualifier relative to source element
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer qualifierSerializer = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)sourceElement.GetDomainClass()).Id);
				// The qualifier comes from the serializer registered for the source element's own
				// domain class, not from this relationship's serializer.
				string qualifier = qualifierSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				monikerKey = new global::Microsoft.VisualStudio.Modeling.MonikerKey(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), global::LannoTo.ORDesigner.DataContextHasDesignConnection.DomainClassId, domainClassId, store);
			}

			return new global::Microsoft.VisualStudio.Modeling.Moniker(monikerKey, store);
		}

		/// <summary>
		/// Serializes a reference to the target element, relative to the source element's
		/// moniker qualifier when both share the same qualifier.
		/// </summary>
		/// <param name="serializationContext">
		/// Contains context information about the serialization including serialization 
		/// results and serialized directory.
		/// </param>
		/// <param name="sourceElement">
		/// Source element of the relationship.
		/// </param>
		/// <param name="targetElement">
		/// Target element of the relationship.
		/// </param>
		/// <returns>
		/// String describing the element
		/// </returns>
		public override string SerializeReference(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ModelElement targetElement)
		{
			if (serializationContext == null)
			{
				throw new global::System.ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new global::System.ArgumentNullException("sourceElement");
			}
			if (targetElement == null)
			{
				throw new global::System.ArgumentNullException("targetElement");
			}
			// Determine the qualified name of the target element; if the source and target share
			// the same qualifier, return the target name relative to that qualifier.
			global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer xmlSerializerTarget = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)targetElement.GetDomainClass()).Id);
			string qualifiedNameTarget = xmlSerializerTarget.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = xmlSerializerTarget.GetMonikerQualifier(serializationContext.Directory, targetElement);
			// A reference is shortened only when the target has a non-empty qualifier equal to the
			// source's, so references across different qualifiers stay fully qualified.
			if (!string.IsNullOrEmpty(targetQualifier))
			{
				global::Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer xmlSerializerSource = serializationContext.Directory.GetSerializer(((global::Microsoft.VisualStudio.Modeling.DomainObjectInfo)sourceElement.GetDomainClass()).Id);
				string sourceQualifier = xmlSerializerSource.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(targetQualifier, sourceQualifier, global::System.StringComparison.CurrentCulture) == 0)
				{
					// This assumes the target's qualified name starts with its qualifier followed
					// by one separator. For example, qualifier "A" and name "A/B" give "B"; a name
					// no longer than the qualifier plus one character makes Substring throw.
					string qualifiedNameTargetRelative = qualifiedNameTarget.Substring(targetQualifier.Length + 1);
					// The shortened form is kept only if it does not itself look fully qualified,
					// since otherwise MonikerizeReference would not prefix it with the qualifier
					// again when reading.
					if (!global::Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(qualifiedNameTargetRelative))
					{
						qualifiedNameTarget = qualifiedNameTargetRelative;
					}
				}
			}
			return qualifiedNameTarget;
		}

		#region SerializesId property

		/// <summary>
		/// Determine whether this serializer serializes ids. This serializer does not.
		/// </summary>
		public override bool SerializesId
		{
			get
			{
				// Without ids the relationship is identified only through its role players when
				// read back.
				return false;
			}
		}

		#endregion

		#region UsesFullForm property

		/// <summary>
		/// Determine whether this serializer uses the full form. This serializer does not.
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				return false;
			}
		}

		#endregion

		#endregion // QualifiedNameAndIdCalculation, Properties and Methods
	}

	#endregion // DataContextHasDesignConnectionSerializer class
} // LannoTo.ORDesigner
