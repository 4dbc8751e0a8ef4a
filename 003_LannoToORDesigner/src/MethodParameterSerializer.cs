using System;
namespace LannoTo.ORDesigner
{
	#region MethodParameterSerializer

	/// <summary>
	/// MethodParameter serializer.
	/// </summary>
	internal class MethodParameterSerializer : NamedElementSerializer
	{
		#region Constructor, Domain-specific symbol Names

		/// <summary>
		/// MethodParameter serialization constructor.
		/// </summary>
		public MethodParameterSerializer() 
		{
			CustomConstructor();
		}

		/// <summary>
		/// Left empty; the constructor reaches it through CustomConstructor.
		/// </summary>
		private void DefaultConstructor()
		{
		}

		/// <summary>
		/// Get name of XML element for serialization. This name defines the element name of XML element representing the MethodParameter instance.
		///	For deserialization to work, this should be same as the Name that is returned by XmlTagName property on the MethodParameterSerializer.
		/// </summary>	
		public override string XmlTagName
		{
			get
			{
				return CustomXmlTagName;
			}
		}

		/// <summary>
		/// Must equal the tag name CustomTryCreateInstance checks for. CustomWrite uses this
		/// literal for non-return parameters, but it also writes "Return", which is not this tag
		/// name.
		/// </summary>
		private string DefaultXmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Parameter";
			}
		}

		/// <summary>
		/// Get name of XML element for moniker. For deserialization to work, this should be same as the Name that is returned by MonikerTagName property on the MethodParameterSerializer.
		/// </summary>
		public override string MonikerTagName
		{
			get
			{
				return CustomMonikerTagName;
			}
		}

		/// <summary>
		/// The element name of a short-form reference, written by DefaultWriteMoniker and matched
		/// by DefaultTryCreateMonikerInstance.
		/// </summary>
		private string DefaultMonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "ParameterMoniker";
			}
		}

		/// <summary>
		/// Get name of XML attribute for moniker resolution. For deserialization to work, this should be same as the MonikerAttributeName property specified  in the MethodParameterSerializer.
		/// </summary>
		public override string MonikerAttributeName
		{
			get
			{
				return CustomMonikerAttributeName;
			}
		}

		/// <summary>
		/// The attribute that holds the moniker value. The writer and the reader both use this
		/// property, so changing it keeps them in step but breaks existing files.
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

		#region XML Read methods
		
		/// <summary>
		/// Read a XML representation of MethodParameter instance. This MethodParameter serializer reader will be invoked for an element whose name matches 
		/// the XmlTagName property specified in the
		/// MethodParameterSerializer.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element for deserialization</param>
		/// <param name="reader">XmlReader to use for reading XML representation of element</param>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			CustomRead(serializationContext, element, reader);
		}

		/// <summary>
		/// Not reached through Read, which goes to CustomRead. If it is used, attributes are read
		/// first, then child elements until a non-element node or a failure. Each unexpected
		/// element is reported and skipped so the loop moves on, and the last Skip consumes the end
		/// tag, or the whole empty element.
		/// </summary>
		private void DefaultRead(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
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

			// An empty element such as <Parameter /> has no children, and SkipToFirstChild must
			// not be called on it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);

				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					// If we did not just read an element, throw an error.
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
                        ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Read XML attributes representing properties on MethodParameter.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		/// <summary>
		/// Each attribute is read only while no earlier step has failed. A value that cannot be
		/// converted is logged as ignored, and the property keeps its current value instead of
		/// aborting the read.
		/// </summary>
		private void DefaultReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The "as" cast gives null for a non-MethodParameter element, and the first property
			// assignment would then throw NullReferenceException.
			MethodParameter instanceOfMethodParameter = element as MethodParameter;
			#region Properties
			// DBName
			if (!serializationContext.Result.Failed)
			{
				string valueOfDBName = reader.GetAttribute("DBName");
				if (valueOfDBName != null)
				{
					string unescapedValueOfDBName;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(
						Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueOfDBName), out unescapedValueOfDBName))
						instanceOfMethodParameter.DBName = unescapedValueOfDBName;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "DBName", typeof(System.String), valueOfDBName);
				}
			}

			// DbType
			if (!serializationContext.Result.Failed)
			{
				string valueOfDBType = reader.GetAttribute("DbType");
				if (valueOfDBType != null)
				{
					string unescapedValueOfDBType;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(
						Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueOfDBType), out unescapedValueOfDBType))
						instanceOfMethodParameter.DBType = unescapedValueOfDBType;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "DbType", typeof(System.String), valueOfDBType);
				}
			}

			// Type
			if (!serializationContext.Result.Failed)
			{
				string valueOfCLRType = reader.GetAttribute("Type");
				if (valueOfCLRType != null)
				{
					string unescapedValueOfCLRType;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<string>(
						Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueOfCLRType), out unescapedValueOfCLRType))
						instanceOfMethodParameter.CLRType = unescapedValueOfCLRType;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Type", typeof(System.String), valueOfCLRType);
				}
			}

			// Direction
			if (!serializationContext.Result.Failed)
			{
				string valueOfDirection = reader.GetAttribute("Direction");
				if (valueOfDirection != null)
				{
					LannoTo.CodeGenerator.ParameterDirection unescapedValueOfDirection;
					// The value must parse as a ParameterDirection enum name; otherwise it is
					// reported and ignored. This attribute is read under the same name,
					// "Direction", that CustomWrite uses.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<LannoTo.CodeGenerator.ParameterDirection>(
						Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(valueOfDirection), out unescapedValueOfDirection))
						instanceOfMethodParameter.Direction = unescapedValueOfDirection;
					else
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Direction", typeof(LannoTo.CodeGenerator.ParameterDirection), valueOfDirection);
				}
			}

			#endregion
		}

		/// <summary>
		/// Read child XML elements for a MethodParameter Element
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element</param>
		/// <param name="reader">XmlReader</param>
		protected override void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			this.CustomReadElements(serializationContext, element, reader);
		}

		private void DefaultReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			MethodParameter instanceOfMethodParameter = element as MethodParameter;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				ReadChildElements(serializationContext, instanceOfMethodParameter, reader);
			}
		}
		
		/// <summary>
		/// Read child XML elements for class MethodParameter
		/// </summary>
		private static void ReadChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, MethodParameter element, System.Xml.XmlReader reader)
		{
			// Matches the "memberProperty" wrapper written by WriteChildElements. Any other
			// element name is left unread here, and DefaultRead then reports it as unexpected.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element && string.Compare(reader.LocalName, "memberProperty", System.StringComparison.CurrentCulture) == 0)
			{
				// Skip element content and child element content if pointer is on empty element (e.g. <ex />)
				if (reader.IsEmptyElement)
				{
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
				else
				{
					// The wrapper's content is the moniker or relationship element. The final Skip
					// steps past the wrapper's end tag.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					// Read Ordinary relationship 'MethodParameterHasMemberProperty'
					ReadMethodParameterHasMemberPropertyInstance(serializationContext, element, reader);
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// At most one MethodParameterHasMemberProperty link is created per parameter. If a link
		/// already exists, the whole element is skipped rather than adding a second link.
		/// </summary>
		private static void ReadMethodParameterHasMemberPropertyInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, MethodParameter element, System.Xml.XmlReader reader)
		{
			// If a parent type already has a child relationship instance, skip.
			if (Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<MethodParameterHasMemberProperty>(element, MethodParameterHasMemberProperty.MethodParameterDomainRoleId).Count > 0)
			{
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
				return;
			}

			// Tries each child element in turn until one yields a link. Elements that yield
			// neither a moniker nor a relationship instance are skipped, so later siblings still
			// get their chance.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetClassSerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
				// The short form, a MemberProperty moniker, is tried first. The moniker is
				// resolved later, so the target need not exist yet when this line runs.
				Microsoft.VisualStudio.Modeling.Moniker targetInstanceMoniker = targetClassSerializer.TryCreateMonikerInstance(serializationContext, reader, element, global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.DomainClassId, element.Partition);
				if (targetInstanceMoniker != null)
				{
					// Creating the link with a moniker role assignment defers binding the
					// MemberProperty role until moniker resolution.
					new MethodParameterHasMemberProperty(element.Partition,
						new Microsoft.VisualStudio.Modeling.RoleAssignment(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MethodParameterDomainRoleId, element),
						new Microsoft.VisualStudio.Modeling.RoleAssignment(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MemberPropertyDomainRoleId, targetInstanceMoniker));
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					// Only the first valid link is used. The reader has already skipped past it,
					// and any remaining siblings are left for the caller's Skip.
					break;
				}
				else
				{
					System.Type embedType = typeof(MethodParameterHasMemberProperty);
					Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer embedSerializer = serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
					
					// This is the fallback when the child is a full relationship element instead
					// of a moniker. The cast gives null if the created instance is of another
					// type, and the element is then skipped.
					MethodParameterHasMemberProperty instantiatedElement = embedSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as MethodParameterHasMemberProperty;
					if (instantiatedElement != null)
					{
						// Ignore any XML suggestions of a different type and just use what we've got.
						if (instantiatedElement.GetType() == embedType)
						{
							ORDesignerSerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(MethodParameterHasMemberProperty));
						}

						// Set the parent side of the relationship
						Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(instantiatedElement, global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.MethodParameterDomainRoleId, element);
						// Now serialize the child object
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(instantiatedElement.GetDomainClass().Id);
						elementSerializer.Read(serializationContext, instantiatedElement, reader);
						break;
					}
					else
					{
						Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion

		#region XML Create methods
		/// <summary>
		/// Factory method used for creating an instance of a MethodParameter element while deserialization, given a XmlReader.
		/// Note that the instance may not entirely populated during creation, so this method should not be relied upon to do anything other
		/// than instantiate a MethodParameter.
		/// This factory method understands XML suggestion about type if a type has derived types, and reads an extended type instance accordingly.
		/// It creates an instance of the MethodParameterorg type only if this MethodParameterSerializer doesn't have derived types.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader positioned on XmlElement representing the domain element.</param>
		/// <param name="partition">Partition in which element should be created during deserialization. This is the partition specified in the MethodParameterSerializer.Read</param>
		/// <returns>Created element.</returns>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// A tag equal to XmlTagName creates a MethodParameter directly. Any other tag is looked up
		/// among the concrete derived classes by their own tag names, and an unknown tag gives
		/// null.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.ModelElement DefaultTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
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

			Microsoft.VisualStudio.Modeling.ModelElement instantiatedElement = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				if (string.Compare(readerLocalName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					instantiatedElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The lookup table is built lazily, once per serializer instance, on the first
					// unmatched tag.
					if (derivedClasses == null)
					{
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(readerLocalName, out derivedClass) && derivedClass != null)
					{
						MethodParameterSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as MethodParameterSerializer;
						instantiatedElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return instantiatedElement;
		}
		
		/// <summary>
		/// Factory method used for creating an instance of class MethodParameter during deserialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XmlReader positioned on an element</param>
		/// <returns>Created element</returns>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}

		private Microsoft.VisualStudio.Modeling.ModelElement DefaultCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Created with no property assignments, so every property holds its domain default
			// until Read fills it.
			return new MethodParameter(partition, new Microsoft.VisualStudio.Modeling.PropertyAssignment[0]);
		}

		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Construct a lookup table of all the derived classes of the current type. This is done only if needed.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Dictionary.Add throws if two derived classes share an XML tag name. Abstract classes
			// are left out because they cannot be instantiated.
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.MethodParameter.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass in allDerivedClasses)
				{
					System.Type derivedImplClass = derivedDomainClass.ImplementationClass;
					if (!derivedImplClass.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (serializer != null)
						{
							string xmlTag = serializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTag))
							{				
								derivedClasses.Add(xmlTag, derivedDomainClass);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Factory method used for creating an instance of moniker corresponding to class MethodParameter during deserialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML reader</param>
		/// <param name="sourceRolePlayer">Source role player, used for resolving a moniker reference</param>
		/// <param name="relDomainClassId">Domain class Id of relationship containing the source role player, used for resolving a moniker reference</param>
		/// <param name="partition">Partition where reference element has to be resolved, used for resolving a moniker reference</param>
		/// <returns>Moniker instance</returns>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Returns a moniker instance for this domain class for this subclass, if it if derived, else null.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML reader</param>
		/// <param name="sourceRolePlayer">Source role player, used for resolving a moniker reference</param>
		/// <param name="relDomainClassId">Domain class Id of relationship containing the source role player, used for resolving a moniker reference</param>
		/// <param name="partition">Partition where reference element has to be resolved, used for resolving a moniker reference</param>
		/// <returns>Moniker instance or null</returns>
		private Microsoft.VisualStudio.Modeling.Moniker DefaultTryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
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

			Microsoft.VisualStudio.Modeling.Moniker monikerInstance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string readerLocalName = reader.LocalName;
				if (string.Compare(readerLocalName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built lazily and once, like derivedClasses. Abstract descendants are
					// included here, because a moniker may refer to any descendant.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(readerLocalName, out derivedClass) && derivedClass != null)
					{
						MethodParameterSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as MethodParameterSerializer;
						monikerInstance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return monikerInstance;
		}

		/// <summary>
		/// Factory method used for creating an instance of moniker corresponding to class MethodParameter during deserialization
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML reader</param>
		/// <param name="sourceRolePlayer">Source role player, used for resolving a moniker reference</param>
		/// <param name="relDomainClassId">Domain class Id of relationship containing the source role player, used for resolving a moniker reference</param>
		/// <param name="partition">Partition where reference element has to be resolved, used for resolving a moniker reference</param>
		/// <returns>Moniker instance</returns>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// The moniker value is the "Name" attribute. A missing or empty value is reported and
		/// gives null, so the caller falls back to reading a full relationship element.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.Moniker DefaultCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			string monikerValue = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerValue))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}

			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			// The reference is resolved relative to the source role player through the
			// relationship's serializer, so one name can refer to different targets under
			// different parents.
			Microsoft.VisualStudio.Modeling.Moniker instanceMoniker = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, global::LannoTo.ORDesigner.MethodParameter.DomainClassId, monikerValue, partition.Store);
			// Location, line and column are recorded so that an unresolved moniker can be reported
			// at its position in the file. Line info is available only when the reader implements
			// IXmlLineInfo.
			instanceMoniker.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			if (lineInfo != null)
			{
				instanceMoniker.Line = lineInfo.LineNumber;
				instanceMoniker.Column = lineInfo.LinePosition;
			}

			return instanceMoniker;
		}

		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// Construct a lookup table of all the derived classes' monikers of the current type. This is done only if needed.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(global::LannoTo.ORDesigner.MethodParameter.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> allDerivedClasses = domainClass.AllDescendants;
			if (allDerivedClasses != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo derivedDomainClass in allDerivedClasses)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (serializer != null)
					{
						string xmlTag = serializer.MonikerTagName;
						if (!string.IsNullOrEmpty(xmlTag))
						{
							derivedClassMonikers.Add(xmlTag, derivedDomainClass);
						}
					}
				}
			}
		}
		#endregion 

		#region XML Write methods
		/// <summary>
		/// Write a moniker to XML representation of class MethodParameter 
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element</param>
		/// <param name="writer">XmlWriter to use for writing the XML representation of element moniker</param>
		/// <param name="sourceRolePlayer">Source role player for the relationship in which the element is being written.</param>
		/// <param name="relSerializer">Serializer for the relationship being serialized.</param>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		/// <summary>
		/// Writes &lt;ParameterMoniker Name="..."/&gt;. The reference string comes from the
		/// relationship serializer, so it is relative to sourceRolePlayer, and
		/// DefaultCreateMonikerInstance must resolve it against the same player.
		/// </summary>
		private void DefaultWriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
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
			string monikerString = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerString);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write a XML representation of MethodParameter instance. This MethodParameter serializer will be invoked if Embedded by a parent.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element to serialize</param>
		/// <param name="writer">XmlWriter to use for writing the XML representation of element</param>
		/// <param name="rootElementSettings">Settings for a serializing a root element</param>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Not reached through Write, which goes to CustomWrite. If it is used, child elements are
		/// written only when writing the attributes did not fail, and the end tag is always written
		/// so the XML stays well formed.
		/// </summary>
		private void DefaultWrite(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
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
				// ToString(4) writes all four version parts, for example 1.0.0.0. It throws if the
				// Version has fewer than four parts defined.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}

			WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write the element properties as XML attributes
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Domain element to serialize</param>
		/// <param name="writer">XmlWriter to use for writing the XML representation of element</param>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		/// <summary>
		/// Each string property is written only when it is non-empty, so null and "" both omit the
		/// attribute and read back as the existing default.
		/// </summary>
		private void DefaultWritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			MethodParameter instanceOfMethodParameter = element as MethodParameter;

			#region Properties
			// DBName
			if (!serializationContext.Result.Failed)
			{
				string valueOfDBName = instanceOfMethodParameter.DBName;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(valueOfDBName))
				{
					writer.WriteAttributeString("DBName", valueOfDBName);
				}
			}

			// DbType
			if (!serializationContext.Result.Failed)
			{
				string valueOfDbType = instanceOfMethodParameter.DBType;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(valueOfDbType))
				{
					writer.WriteAttributeString("DbType", valueOfDbType);
				}
			}

			// Type
			if (!serializationContext.Result.Failed)
			{
				string valueOfType = instanceOfMethodParameter.CLRType;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(valueOfType))
				{
					writer.WriteAttributeString("Type", valueOfType);
				}
			}

			// Direction
			if (!serializationContext.Result.Failed)
			{
				LannoTo.CodeGenerator.ParameterDirection valueOfDirection = instanceOfMethodParameter.Direction;
				string labelOfDirection = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString<LannoTo.CodeGenerator.ParameterDirection>(serializationContext, valueOfDirection);
				// In is treated as the default and omitted unless the context asks for default
				// values to be written. The comparison is ordinal against the enum label.
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(labelOfDirection, "In") != 0))
				{
					writer.WriteAttributeString("Direction", labelOfDirection);
				}
			}

			#endregion
		}

		///<summary>
		/// Write the child element for MethodParameter instance.
		///</summary>
		///<param name="serializationContext">Serialization context</param>
		///<param name="element">Domain element instance</param>
		///<param name="writer">XmlWriter to use for writing the XML representation of element</param>
		protected override void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			this.CustomWriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Write the child elements for class MethodParameter
		/// </summary>
		private void DefaultWriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			MethodParameter instanceOfMethodParameter = element as MethodParameter;
			if (!serializationContext.Result.Failed)
			{
				WriteChildElements(serializationContext, instanceOfMethodParameter, writer);
			}
		}

		/// <summary>
		/// Write child elements for class MethodParameter
		/// </summary>
		private static void WriteChildElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, MethodParameter element, System.Xml.XmlWriter writer)
		{
			// Ordinary relationship instance 'MethodParameterHasMemberProperty'
			MethodParameterHasMemberProperty relInstance = global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.GetLinkToMemberProperty(element);
			if (!serializationContext.Result.Failed && relInstance != null)
			{
				Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(global::LannoTo.ORDesigner.MethodParameterHasMemberProperty.DomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
				writer.WriteStartElement("memberProperty");

				System.Type embedType = typeof(MethodParameterHasMemberProperty);
				if (relInstance.GetType() != embedType)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embedSerializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
					embedSerializer.Write(serializationContext, relInstance, writer);
				}
				else
				{
					Microsoft.VisualStudio.Modeling.ModelElement targetElement = relInstance.MemberProperty;
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
					targetSerializer.WriteMoniker(serializationContext, targetElement, writer, element, relationshipSerializer);
				}

				writer.WriteEndElement();
			}
		}
		#endregion

		#region ICustomSerializedElement Members
		/// <summary>
		/// Calculate a qualified name for the element. The return value is always a full name, and absolute name, and not a relative name.
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			return CustomCalculateQualifiedName(directory, element);
		}

		/// <summary>
		/// Not used by CalculateQualifiedName, which goes to CustomCalculateQualifiedName. Builds
		/// the path from the embedding chain. With no embedder, or an embedder path that is empty,
		/// "p" gives "/p". A fully qualified embedder path "/a" gives "/a/p". A relative path "a"
		/// gives "/a/p".
		/// </summary>
		private string DefaultCalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			MethodParameter theElement = element as MethodParameter; // Guaranteed by resolution

			string name = theElement.Name;
			string embedderPath = null;
			// The name is located on the element, but we don't see the embedding relationship when 
			// looking in from this side, so we need to ask the embedding element to supply us with the
			// rest of the element.
			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(theElement);
			if (embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embedderSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				// This will only work for nested embedding, but that's what we need to support here.
				embedderPath = embedderSerializer.CalculateQualifiedName(directory, embeddingElement);
			}
			if (string.IsNullOrEmpty(embedderPath))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", name);
			}
			else if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(embedderPath))
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", embedderPath, name);
			}
			else
			{
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", embedderPath, name);
			}
		}

		/// <summary>
		/// Gets the qualifier to use in moniker generation
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			return CustomGetMonikerQualifier(directory, element);
		}

		/// <summary>
		/// The qualifier comes from the nearest embedding element, recursively. A parameter with no
		/// embedder gets an empty qualifier.
		/// </summary>
		private string DefaultGetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			MethodParameter theElement = element as MethodParameter; // Guaranteed by resolution

			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(theElement);
			if (embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embedderSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				// This will only work for nested embedding, but that's what we need to support here.
				return embedderSerializer.GetMonikerQualifier(directory, embeddingElement);
			}
			return string.Empty;
		}
		#endregion

		#region Custom Code

		/// <summary>
		/// The Custom* members are the extension points; the public overrides call them, and most
		/// of them forward to the Default* implementation unchanged.
		/// </summary>
		private void CustomConstructor()
		{
			DefaultConstructor();
		}

		private string CustomXmlTagName
		{
			get
			{
				return DefaultXmlTagName;
			}
		}

		private string CustomMonikerAttributeName
		{
			get
			{
				return DefaultMonikerAttributeName;
			}
		}

		private string CustomMonikerTagName
		{
			get
			{
				return DefaultMonikerTagName;
			}
		}

		/// <summary>
		/// Replaces the default read completely. Only the attributes below are taken from the
		/// element, and the final Skip then passes over the whole element, so any child elements
		/// such as "memberProperty" are never read on this path.
		/// </summary>
		private void CustomRead(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlReader reader)
		{
			// The cast throws InvalidCastException if the element is not a MethodParameter, where
			// the default read would not fail at this point.
			MethodParameter parameterM = (MethodParameter)element;
			// The name is assigned even when the attribute is present but empty. A missing
			// attribute leaves the current name unchanged.
			string value = reader.GetAttribute("Name");
			if (value != null)
                parameterM.Name = value;

            // Type and DbType are assigned only when they are non-empty, so an empty attribute
            // keeps whatever value the element already has.
            value = reader.GetAttribute("Type");
            if (!string.IsNullOrEmpty(value))
                parameterM.CLRType = value;

            value = reader.GetAttribute("DbType");
            if (!string.IsNullOrEmpty(value))
                parameterM.DBType = value;
            
            // Only "Out" and "InOut" are recognised; the match is case-sensitive. Any other value,
            // or no attribute at all, leaves Direction as it is. This keeps the Return direction
            // that CustomTryCreateInstance sets before Read is called, and it keeps the domain
            // default for a plain parameter.
            value = reader.GetAttribute("Direction");
            if (value == "Out") 
                parameterM.Direction = LannoTo.CodeGenerator.ParameterDirection.Out;
            else if (value == "InOut")
                parameterM.Direction = LannoTo.CodeGenerator.ParameterDirection.InOut;

            // The database name is read from the "Parameter" attribute, which is the name
            // CustomWrite uses. The "DBName" attribute that the default reader handles is not
            // consulted here.
            value = reader.GetAttribute("Parameter");
            if (!string.IsNullOrEmpty(value))
                parameterM.DBName = value;
            
            // Only the exact value "Original" changes Version. Any other value leaves the current
            // version, which matches CustomWrite, because it writes this attribute only as
            // "Original".
            value = reader.GetAttribute("Version");
            if (value == "Original")
                parameterM.Version = PropertyVersion.Original;

			// Moves the reader past the end of this element, including any content, so the
			// caller's loop resumes at the next sibling.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		private void CustomReadPropertiesFromAttributes(
            Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlReader reader)
		{
			this.DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		private void CustomReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlReader reader)
		{
			this.DefaultReadElements(serializationContext, element, reader);
		}		
		
		private Microsoft.VisualStudio.Modeling.ModelElement CustomCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return DefaultCreateInstance(serializationContext, reader, partition);
        }

        private Microsoft.VisualStudio.Modeling.Moniker CustomCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Replaces the default writer. The element name encodes the return case: the Return
		/// direction is written as a "Return" element, and every other direction is written as
		/// "Parameter". No namespace and no dslVersion attribute are emitted, even when
		/// rootElementSettings carries them, and no child elements are written, so the
		/// memberProperty link is not persisted on this path.
		/// </summary>
		private void CustomWrite(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlWriter writer, 
            Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			MethodParameter parameterM = (MethodParameter)element;

            writer.WriteStartElement(parameterM.Direction == LannoTo.CodeGenerator.ParameterDirection.Return ? "Return" : "Parameter");
            // A return value has no Name, Parameter or Direction attribute. Its qualified name
            // therefore cannot be rebuilt from the file, and on read the Name is left at its
            // default.
            if (parameterM.Direction != LannoTo.CodeGenerator.ParameterDirection.Return)
            {
                // Name is written unconditionally. A null name makes WriteAttributeString write an
                // empty value.
                writer.WriteAttributeString("Name", parameterM.Name);
                if (!string.IsNullOrEmpty(parameterM.DBName))
                    writer.WriteAttributeString("Parameter", parameterM.DBName);

                // In is the implied direction. It is not written, and on read a missing Direction
                // leaves the default unchanged, which keeps the round trip.
                if (parameterM.Direction == LannoTo.CodeGenerator.ParameterDirection.Out)
                    writer.WriteAttributeString("Direction", "Out");
                else if (parameterM.Direction == LannoTo.CodeGenerator.ParameterDirection.InOut)
                    writer.WriteAttributeString("Direction", "InOut");
            } 
            // Empty Type and DbType values are omitted. This matches CustomRead, which ignores
            // empty values.
            if (!string.IsNullOrEmpty(parameterM.CLRType)) 
                writer.WriteAttributeString("Type", parameterM.CLRType);
            if (!string.IsNullOrEmpty(parameterM.DBType)) 
                writer.WriteAttributeString("DbType", parameterM.DBType);
            // Every version other than Current is written as "Original". The reader maps only
            // "Original" back, so that is the only non-Current value that survives a round trip.
            if (parameterM.Version != PropertyVersion.Current)
                writer.WriteAttributeString("Version", "Original");

            writer.WriteEndElement();
		}

		/// <summary>
		/// Write the child elements
		/// </summary>
		private void CustomWriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlWriter writer)
		{
			this.DefaultWriteElements(serializationContext, element, writer);
		}

		/// <summary>
		/// Get the root name of qualified name.
		/// </summary>
		private string CustomCalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
            Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// The qualified name is the owning method's qualified name plus "/" plus the parameter
			// name; for example, a method path P and a parameter "id" give "P/id". This assumes
			// RelatedMethod is set; a parameter without one passes null to the method serializer.
			// Two parameters with the same name under one method give the same qualified name.
			RelatedMethod rootM = ((MethodParameter)element).RelatedMethod;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer relatedMethodSerializer = directory.GetSerializer(RelatedMethod.DomainClassId);
			string qualifiedName = relatedMethodSerializer.CalculateQualifiedName(directory, rootM) + "/" + ((MethodParameter)element).Name;

			return qualifiedName;
		}

		private string CustomGetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory,
            Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			return DefaultGetMonikerQualifier(directory, element);
		}

		private void CustomWriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlWriter writer, 
            Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, 
            Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}

		private Microsoft.VisualStudio.Modeling.Moniker CustomTryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		/// <summary>
		/// Accepts two tag names, "Parameter" and "Return", and returns null for any other tag, so
		/// the derived-class lookup in DefaultTryCreateInstance is not used. The comparison uses
		/// reader.Name, the prefixed name, so an element written with a namespace prefix will not
		/// match.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.ModelElement CustomTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			MethodParameter element = null;

			if (reader.Name == "Parameter")
			{
                element = (MethodParameter)this.CreateInstance(serializationContext, reader, partition);
			}
			else if (reader.Name == "Return")
			{
                // A "Return" element carries no Direction attribute (see CustomWrite), so the
                // direction has to be set here, before Read runs. CustomRead never overwrites it
                // with a value other than Out or InOut.
                element = (MethodParameter)this.CreateInstance(serializationContext, reader, partition);
                element.Direction = LannoTo.CodeGenerator.ParameterDirection.Return;
            }

			return element;
		}

		private void CustomWritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, 
            Microsoft.VisualStudio.Modeling.ModelElement element, 
            System.Xml.XmlWriter writer)
		{
			this.DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
		}
		#endregion
	}

	#endregion

}
