/*
 * Reads and writes the AssociationHasReverseProperty link between an association and an
 * association property as XML in a Visual Studio DSL model store. Many overridden or virtual
 * members forward to a private Custom member, which then calls a Default member holding the
 * standard logic; only CustomTryCreateInstance and CustomReadElements have their own code. Reading
 * runs Read, then ReadTargetRolePlayer for the target moniker, then ReadElements for each further
 * child element. Writing runs Write, which emits the link element around a moniker for its target.
 * Two lookup tables, built on first use, map descendant classes' tag names to their class info.
 */
#pragma warning disable 1591
namespace LannoTo.ORDesigner
{
	/// <summary>
	/// DomainRelationship XML serializer for AssociationHasReverseProperty.
	/// </summary>
	public class AssociationHasReversePropertySerializer : Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Maps the XML tag name of each non-abstract descendant domain class to its class info. It
		/// stays null until InternalTryCreateInstance first needs it.
		/// ConstructDerivedClassesLookupTable then fills it once for this serializer instance, and
		/// later elements reuse it.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tag names of descendant domain classes to their class info.
		/// ConstructDerivedClassMonikersLookupTable builds it on the first
		/// DefaultTryCreateMonikerInstance call whose element name differs from this class's
		/// MonikerTagName.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;

		public AssociationHasReversePropertySerializer()
		{
			// Goes through CustomConstructor to DefaultConstructor, whose body is empty, so a new
			// serializer starts with both lookup tables null.
			CustomConstructor();
		}

		private void DefaultConstructor()
		{
		}

		public override string XmlTagName
		{
			get
			{
				// Resolves through CustomXmlTagName to DefaultXmlTagName. So
				// "AssociationHasReverseProperty" is both the tag DefaultWrite emits and the tag
				// CustomTryCreateInstance and InternalTryCreateInstance match when reading.
				return CustomXmlTagName;
			}
		}

		private string DefaultXmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "AssociationHasReverseProperty";
			}
		}

		public override string MonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// An empty moniker tag goes together with WriteMoniker reporting an error and
				// DefaultCreateMonikerInstance throwing NotSupportedException: this class gives
				// the link no moniker form of its own.
				return string.Empty;
			}
		}

		public override string MonikerAttributeName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Empty;
			}
		}

		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Forwards via CustomRead to DefaultRead, which holds the read sequence.
			CustomRead(serializationContext, element, reader);
		}

		private void DefaultRead(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (reader == null)
				throw new System.ArgumentNullException("reader");

			// Attributes are read first, while the reader still sits on the link's start tag.
			// ReadPropertiesFromAttributes ends in an empty Default method, so no attribute
			// changes the link here.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!serializationContext.Result.Failed)
			{
				// An empty element such as <AssociationHasReverseProperty/> has no child that
				// could name the target. It takes the else branch and is reported as a dangling
				// relationship.
				if (!reader.IsEmptyElement)
				{
					// Moves onto the first child. ReadTargetRolePlayer must run before the element
					// loop because it scans the leading children for the target reference.
					Microsoft.VisualStudio.Modeling.SerializationUtilities.SkipToFirstChild(reader);
					ReadTargetRolePlayer(serializationContext, element, reader);
					// Each pass lets ReadElements consume what it recognises. If the reader is
					// still on an element afterward, that element was not handled, so it is
					// reported and skipped. This moves the reader forward on every pass instead of
					// looping on the same node.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
						{
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AssociationHasReverseProperty");
				}
			}
			// Runs on each path that does not throw, including the failed and empty cases. It
			// leaves the caller's reader past this whole link element.
			Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
		}

		protected virtual void ReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Forwards via CustomReadTargetRolePlayer to DefaultReadTargetRolePlayer.
			CustomReadTargetRolePlayer(serializationContext, element, reader);
		}

		private void DefaultReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (reader == null)
				throw new System.ArgumentNullException("reader");

			Microsoft.VisualStudio.Modeling.Moniker targetRoleMoniker = null;
			// The target role player is an AssociationProperty. Its serializer, looked up by
			// domain class id, decides whether a child element is a reference to one.
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetRoleSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
			// Scans sibling elements until one yields a moniker. Example: for children X then Y
			// where only Y is a reference, X is reported as unexpected and skipped, then Y's
			// moniker is set and the loop stops.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				// The link's Association is passed as the source role player, together with this
				// relationship's domain class id and the link's partition.
				targetRoleMoniker = targetRoleSerializer.TryCreateMonikerInstance(serializationContext, reader, ((AssociationHasReverseProperty)element).Association, AssociationHasReverseProperty.DomainClassId, element.Partition);
				if (targetRoleMoniker != null)
				{
					// Records only a moniker for the AssociationProperty role. The element it
					// names is resolved later through the store's moniker resolution, not here.
					Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayerMoniker(element as Microsoft.VisualStudio.Modeling.ElementLink, AssociationHasReverseProperty.AssociationPropertyDomainRoleId, targetRoleMoniker);
					Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
					break;
				}
				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				Microsoft.VisualStudio.Modeling.SerializationUtilities.Skip(reader);
			}
			// The moniker is still null when the children ran out, the context failed, or a
			// non-element node ended the scan. The link then has no target and is reported as
			// dangling.
			if (targetRoleMoniker == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AssociationHasReverseProperty");
			}
		}

		protected virtual void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Forwards to an empty Default method, so no attributes are read for this link.
			CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		private static void DefaultReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
		}

		protected virtual void ReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Forwards to CustomReadElements, which reads an inline association property element.
			CustomReadElements(serializationContext, element, reader);
		}

		private static void DefaultReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
		}

		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Goes to CustomTryCreateInstance, which matches only this class's own tag and does
			// not consult the derived-class table.
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}

		private Microsoft.VisualStudio.Modeling.ModelElement DefaultTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (partition == null)
				throw new System.ArgumentNullException("partition");

			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		public override Microsoft.VisualStudio.Modeling.ElementLink TryCreateDerivedInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (partition == null)
				throw new System.ArgumentNullException("partition");

			// Passing true skips the own-tag check, so only tags of descendant classes produce an
			// instance. The cast to ElementLink yields null if the result is not a link.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as Microsoft.VisualStudio.Modeling.ElementLink;
		}

		/// <summary>
		/// Returns null in three cases: the context has failed, the reader is at end or not on an
		/// element, or no tag matches. Example: with derivedTypesOnly false and the reader on
		/// &lt;AssociationHasReverseProperty&gt;, the first branch creates the link directly. A
		/// descendant's tag is found in the lookup table, and that class's serializer creates the
		/// instance.
		/// </summary>
		private Microsoft.VisualStudio.Modeling.ModelElement InternalTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition, bool derivedTypesOnly)
		{
			Microsoft.VisualStudio.Modeling.ModelElement result = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				// Compares tags by current culture, the same comparer the derivedClasses
				// dictionary uses for its lookups.
				if (!derivedTypesOnly && string.Compare(localName, XmlTagName, System.StringComparison.CurrentCulture) == 0)
				{
					result = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					if (derivedClasses == null)
					{
						// Built on first need and kept, so every later element this serializer
						// reads uses the same table.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						// The descendant's serializer is cast to this class, and CreateInstance is
						// called on it so the descendant's own creation logic runs.
						AssociationHasReversePropertySerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AssociationHasReversePropertySerializer;
						result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return result;
		}

		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Forwards via CustomCreateInstance to DefaultCreateInstance.
			return CustomCreateInstance(serializationContext, reader, partition);
		}

		private Microsoft.VisualStudio.Modeling.ModelElement DefaultCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Both roles get placeholders so the link can exist before its role players are known.
			// ReadTargetRolePlayer's moniker or CustomReadElements fills the AssociationProperty
			// role later. Nothing in this class sets the Association role.
			return new AssociationHasReverseProperty(partition, new Microsoft.VisualStudio.Modeling.RoleAssignment[]
			{
				Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(AssociationHasReverseProperty.AssociationDomainRoleId),
				Microsoft.VisualStudio.Modeling.RoleAssignment.CreatePlaceholderRoleAssignment(AssociationHasReverseProperty.AssociationPropertyDomainRoleId)
			});
		}

		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Builds a new table each time it runs. Its current-culture comparer matches the tag
			// comparison in InternalTryCreateInstance.
			derivedClasses = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(AssociationHasReverseProperty.DomainClassId);
			// AllDescendants covers every level below this class, not only direct subclasses. A
			// null collection leaves the table empty.
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = thisClass.AllDescendants;
			if (descendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in descendants)
				{
					System.Type descendantType = descendant.ImplementationClass;
					// Abstract implementation classes are left out because no instance of them can
					// be created from a tag.
					if (!descendantType.IsAbstract)
					{
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (descendantSerializer != null)
						{
							string descendantXmlTagName = descendantSerializer.XmlTagName;
							// Descendants without a serializer, or with a null or empty tag, are
							// left out. Two descendants with the same tag would make
							// Dictionary.Add throw ArgumentException.
							if (!string.IsNullOrEmpty(descendantXmlTagName))
							{
								derivedClasses.Add(descendantXmlTagName, descendant);
							}
						}
					}
				}
			}
		}

		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Forwards via CustomTryCreateMonikerInstance to DefaultTryCreateMonikerInstance.
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Microsoft.VisualStudio.Modeling.Moniker DefaultTryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			if (sourceRolePlayer == null)
				throw new System.ArgumentNullException("sourceRolePlayer");
			if (partition == null)
				throw new System.ArgumentNullException("partition");

			Microsoft.VisualStudio.Modeling.Moniker result = null;
			// Returns null unless the context has not failed and the reader is on an element. A
			// name matching a descendant's moniker tag is handed to that descendant's serializer.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (string.Compare(localName, MonikerTagName, System.StringComparison.CurrentCulture) == 0)
				{
					result = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Built on first need and kept, the same way as the derivedClasses table.
					if (derivedClassMonikers == null)
					{
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					Microsoft.VisualStudio.Modeling.DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null)
					{
						AssociationHasReversePropertySerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AssociationHasReversePropertySerializer;
						result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return result;
		}

		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Microsoft.VisualStudio.Modeling.Moniker DefaultCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			// Always throws NotSupportedException, so this class never builds a moniker for the
			// link from XML.
			throw new System.NotSupportedException();
		}

		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory)
		{
			// Unlike the XML tag table, abstract descendants are kept here if their serializer has
			// a non-empty moniker tag. Duplicate moniker tags make Dictionary.Add throw
			// ArgumentException.
			derivedClassMonikers = new System.Collections.Generic.Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(System.StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(AssociationHasReverseProperty.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = thisClass.AllDescendants;
			if (descendants != null)
			{
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo descendant in descendants)
				{
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (descendantSerializer != null)
					{
						string descendantMonikerTagName = descendantSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(descendantMonikerTagName))
						{
							derivedClassMonikers.Add(descendantMonikerTagName, descendant);
						}
					}
				}
			}
		}

		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer)
		{
			// Only reports an error to the serialization context and writes nothing to the writer.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AssociationHasReverseProperty");
		}

		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// Forwards via CustomWrite to DefaultWrite.
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}

		private void DefaultWrite(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (writer == null)
				throw new System.ArgumentNullException("writer");

			// The namespace is applied only when the root settings carry a non-empty target
			// namespace. Otherwise the tag is written without a namespace argument.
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

			// Writes nothing, since the attribute step ends in an empty Default method.
			WritePropertiesAsAttributes(serializationContext, element, writer);

			AssociationHasReverseProperty link = element as AssociationHasReverseProperty;
			// The target AssociationProperty is written as a moniker, not in full, by the
			// serializer for its actual domain class. The link's Association is passed as the
			// source element and this serializer as the relationship serializer.
			Microsoft.VisualStudio.Modeling.ModelElement targetElement = link.AssociationProperty;
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			targetSerializer.WriteMoniker(serializationContext, targetElement, writer, link.Association, this);

			// Child elements are written only if writing the moniker left the context unfailed.
			// The end tag is written in either case, so the start tag is always closed.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}

			writer.WriteEndElement();
		}

		protected virtual void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}

		private static void DefaultWritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
		}

		protected virtual void WriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			// Forwards to an empty Default method, so no child elements follow the target moniker.
			CustomWriteElements(serializationContext, element, writer);
		}

		private static void DefaultWriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
		}

		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Forwards via CustomCalculateQualifiedName to DefaultCalculateQualifiedName.
			return CustomCalculateQualifiedName(directory, element);
		}

		private string DefaultCalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");

			AssociationHasReverseProperty link = element as AssociationHasReverseProperty;
			// The link takes the qualified name of its Association role player, computed by that
			// element's own serializer. A link with no Association yields an empty string.
			Microsoft.VisualStudio.Modeling.ModelElement sourceElement = link.Association;
			if (sourceElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(sourceElement.GetDomainClass().Id);
				return sourceSerializer.CalculateQualifiedName(directory, sourceElement);
			}
			return string.Empty;
		}

		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			return CustomGetMonikerQualifier(directory, element);
		}

		private string DefaultGetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
				throw new System.ArgumentNullException("directory");
			if (element == null)
				throw new System.ArgumentNullException("element");

			AssociationHasReverseProperty link = element as AssociationHasReverseProperty;
			// Uses the same delegation as DefaultCalculateQualifiedName. The qualifier comes from
			// the Association's serializer, or is empty when the link has no Association.
			Microsoft.VisualStudio.Modeling.ModelElement sourceElement = link.Association;
			if (sourceElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(sourceElement.GetDomainClass().Id);
				return sourceSerializer.GetMonikerQualifier(directory, sourceElement);
			}
			return string.Empty;
		}

		public override Microsoft.VisualStudio.Modeling.Moniker MonikerizeReference(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, System.Guid domainClassId, string monikerString, Microsoft.VisualStudio.Modeling.Store store)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (sourceElement == null)
				throw new System.ArgumentNullException("sourceElement");
			// An empty moniker string is rejected with ArgumentNullException, just like a null
			// one.
			if (string.IsNullOrEmpty(monikerString))
				throw new System.ArgumentNullException("monikerString");
			if (store == null)
				throw new System.ArgumentNullException("store");

			Microsoft.VisualStudio.Modeling.MonikerKey key = null;
			// A fully qualified string is used unchanged as the key. Example: a relative "Name"
			// with source qualifier "Q" becomes "Q/Name" through the {0}/{1} format.
			if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				// The key pairs the moniker text with this relationship's domain class id and the
				// requested target domain class id.
				key = new Microsoft.VisualStudio.Modeling.MonikerKey(monikerString, AssociationHasReverseProperty.DomainClassId, domainClassId, store);
			}
			else
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				key = new Microsoft.VisualStudio.Modeling.MonikerKey(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), AssociationHasReverseProperty.DomainClassId, domainClassId, store);
			}
			return new Microsoft.VisualStudio.Modeling.Moniker(key, store);
		}

		public override string SerializeReference(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement sourceElement, Microsoft.VisualStudio.Modeling.ModelElement targetElement)
		{
			if (serializationContext == null)
				throw new System.ArgumentNullException("serializationContext");
			if (sourceElement == null)
				throw new System.ArgumentNullException("sourceElement");
			if (targetElement == null)
				throw new System.ArgumentNullException("targetElement");

			// Starts from the target's full qualified name. It shortens that name only when both
			// elements share a non-empty qualifier.
			Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string moniker = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!string.IsNullOrEmpty(targetQualifier))
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string sourceQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(targetQualifier, sourceQualifier, System.StringComparison.CurrentCulture) == 0)
				{
					// Drops the qualifier and the one separator after it. Example: target
					// qualifier "Q" and moniker "Q/Name" give "Name". This relies on the qualified
					// name starting with the qualifier followed by one character.
					string relativeMoniker = moniker.Substring(targetQualifier.Length + 1);
					// If the shortened text would itself read as fully qualified, the full moniker
					// is kept. MonikerizeReference uses such text as is and would not add the
					// source qualifier back.
					if (!Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(relativeMoniker))
					{
						moniker = relativeMoniker;
					}
				}
			}
			return moniker;
		}

		public override bool SerializesId
		{
			get
			{
				// Reports that the link carries no Id in XML; DefaultWrite writes no Id attribute.
				return false;
			}
		}

		public override bool UsesFullForm
		{
			get
			{
				// Reports the full form, matching DefaultWrite, which wraps the target moniker in
				// its own AssociationHasReverseProperty element.
				return true;
			}
		}

		private void CustomConstructor()
		{
			DefaultConstructor();
		}

		private System.String CustomXmlTagName
		{
			get
			{
				return DefaultXmlTagName;
			}
		}
			
		private void CustomRead(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			DefaultRead(serializationContext, element, reader);
		}
			
		private void CustomReadTargetRolePlayer(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			DefaultReadTargetRolePlayer(serializationContext, element, reader);
		}

		private void CustomReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
		}

		private Microsoft.VisualStudio.Modeling.ModelElement CustomTryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)

		{
			// Matches the local name against XmlTagName, the tag that writing uses.
			if (reader.LocalName == XmlTagName)
			{
				// Any other name returns null, including names of descendant classes; those are
				// handled only through TryCreateDerivedInstance.
				return CreateInstance(serializationContext, reader, partition);
			}
			else
			{
				return null;
			}
		}

		private Microsoft.VisualStudio.Modeling.ModelElement CustomCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return DefaultCreateInstance(serializationContext, reader, partition);
		}

		private void CustomReadElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlReader reader)
		{
			// Looks up the AssociationProperty serializer on every call. It is cast to its
			// concrete type so that its XmlTagName and TryCreateInstance can be used.
			AssociationPropertySerializer appropSer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId) as AssociationPropertySerializer;
			// Only an association property element is read and assigned to the link; any other
			// element is left to the caller, which reports it as unexpected.
			if (reader.LocalName == appropSer.XmlTagName)
			{
				// Creates the property element, fills it from the same reader, and assigns it as
				// the link's AssociationProperty. DefaultRead's loop then checks whether the
				// reader still sits on an element.
				AssociationProperty aps = appropSer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationProperty;
				appropSer.Read(serializationContext, aps, reader);
				(element as AssociationHasReverseProperty).AssociationProperty = aps;
			}
		}

		private Microsoft.VisualStudio.Modeling.Moniker CustomTryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private Microsoft.VisualStudio.Modeling.Moniker CustomCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, System.Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition)
		{
			
			// Always ends in the NotSupportedException thrown by DefaultCreateMonikerInstance.
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private void CustomWrite(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings)
		{
			// Forwards to DefaultWrite.
			DefaultWrite(serializationContext, element, writer, rootElementSettings);
		}
			
		private static void CustomWritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
		}
		
		private static void CustomWriteElements(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, System.Xml.XmlWriter writer)
		{
			DefaultWriteElements(serializationContext, element, writer);
		}
		
		private System.String CustomGetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Forwards to DefaultGetMonikerQualifier, which delegates to the Association's
			// serializer.
			return DefaultGetMonikerQualifier(directory, element);
		}

		private System.String CustomCalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			// Forwards to DefaultCalculateQualifiedName, which delegates to the Association's
			// serializer.
			return DefaultCalculateQualifiedName(directory, element);
		}
	}
}
#pragma warning restore 1591
