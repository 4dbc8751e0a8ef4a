namespace LannoTo.ORDesigner
{
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	using System;
	using System.IO;
	using System.Globalization;
	using System.Xml;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Serializer for Association
	/// </summary>
	internal class AssociationSerializer : DomainRelationshipXmlSerializer
	{
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#region Constructor.
		/// <summary>
		/// Default Constructor
		/// </summary>
		public AssociationSerializer()
			: base()
		{
			// The constructor only forwards to the custom hook, so any setup for this serializer
			// belongs in CustomConstructor.
			CustomConstructor();
		}

		/// <summary>
		/// Private default constructor
		/// </summary>
		private void DefaultConstructor()
		{

		}
		#endregion // Constructor.

		#region Read methods.
		#region ReadXmlTagName Method.
		/// <summary>
		/// Serializer XmlTagName.
		/// </summary>
		public override string XmlTagName
		{
			get
			{
				// The tag name goes through the custom hook. Both lookup tables and the
				// root-element match compare against it, so changing it changes which XML elements
				// are recognised as associations.
				return CustomXmlTagName;
			}
		}

		/// <summary>
		/// Private default XmlTagName.
		/// </summary>
		private string DefaultXmlTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Association";
			}
		}
		#endregion // Read.
		#endregion // Read methods.
		#region Monikers.
		#region MonikerTagName Method.
		/// <summary>
		/// TagName for Moniker element.
		/// </summary>
		public override string MonikerTagName
		{
			get
			{
				// The moniker tag is matched with a culture-sensitive comparison in
				// DefaultTryCreateMonikerInstance. An element whose name differs from this value
				// is only accepted if a derived class registers it.
				return CustomMonikerTagName;
			}
		}

		/// <summary>
		/// Default TagName for Moniker element.
		/// </summary>
		private string DefaultMonikerTagName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "AssociationMoniker";
			}
		}
		#endregion

		#region MonikerAttributeName Method.
		/// <summary>
		/// AttributeName for Moniker Attribute.
		/// </summary>
		public override string MonikerAttributeName
		{
			get
			{
				// This attribute holds the reference string on both the read side
				// (DefaultCreateMonikerInstance) and the write side (DefaultWriteMoniker), so the
				// two must stay on the same name.
				return CustomMonikerAttributeName;
			}
		}

		/// <summary>
		/// Default AttributeName for Moniker Attribute.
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
		#endregion // Monikers.
		#region Read methods.
		#region ReadRootElement Method.
		/// <summary>
		/// Read an element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Reading always goes through CustomRead. That method reads attributes and resolves
			// the parent from the "Type" attribute instead of walking child elements.
			CustomRead(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Read method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Parameter Validation
			if(serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if(element == null)
			{
				throw new ArgumentNullException("element");
			}
			if(reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			#endregion

			// Attributes are read before any child element is consumed, because the reader is
			// still positioned on the association element at this point.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if(serializationContext.Result.Failed == false)
			{
				if(reader.IsEmptyElement == false)
				{
					// The target role player moniker is expected as the first child. Any remaining
					// child elements are then handed to ReadElements until a non-element node or a
					// failure stops the loop.
					SerializationUtilities.SkipToFirstChild(reader);

					ReadTargetRolePlayer(serializationContext, element, reader);
					while(serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						if(serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
						{
							// A child that ReadElements left unconsumed is reported and skipped,
							// so the loop always advances and cannot spin on the same node.
							ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
				else
				{
					// An empty element cannot carry the role player moniker, so the link is
					// reported as dangling.
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, XmlTagName);
				}
			}
			// The whole association element is skipped at the end, whatever happened inside, so
			// the caller resumes after it.
			SerializationUtilities.Skip(reader);
		}
		#endregion // ReadRootElement Method.

		#region RoleTargetRolePlayer Read Method.
		/// <summary>
		/// Read the target role player moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// By default, we call custom method.
			CustomReadTargetRolePlayer(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Read method for the target role player moniker.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		private void DefaultReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		#region Parameter Validation
		if(serializationContext == null)
		{
			throw new ArgumentNullException("serializationContext");
		}
		if(element == null)
		{
			throw new ArgumentNullException("element");
		}
		if(reader == null)
		{
			throw new ArgumentNullException("reader");
		}
		#endregion

			Moniker rolePlayerMoniker = null;
			// Role player monikers are parsed with the serializer registered for DataClassBase, so
			// any class derived from it can be the child end.
			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
			while(serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				
				// The parent end is passed as the source for resolving a relative moniker, so
				// Parent should already be set or resolvable when this runs.
				rolePlayerMoniker = rolePlayerSerializer.TryCreateMonikerInstance(serializationContext, reader, ((Association)element).Parent, Association.DomainClassId, element.Partition);
				if(rolePlayerMoniker != null)
				{
					// Only the first recognised moniker is used as the Child role. The loop breaks
					// right after it, and any later elements are left for ReadElements.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, Association.ChildDomainRoleId, rolePlayerMoniker);
					SerializationUtilities.Skip(reader);
					break;
				}
				// Unrecognised elements ahead of the moniker are reported and skipped one by one,
				// so the search continues past them.
				ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
				SerializationUtilities.Skip(reader);
			}

			// Reaching this point with no moniker means no child end was found, and the link is
			// reported as dangling.
			if (rolePlayerMoniker == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, XmlTagName);
			}
		}
		#endregion // RoleTargetRolePlayer Read Method.

		#region ReadPropertiesFromAttributes Read method.
		/// <summary>
		/// Read the properties for the element instance from reader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Attribute reading goes to the custom version. The attribute-to-property mapping
			// there is not the same as in DefaultReadPropertiesFromAttributes.
			CustomReadPropertiesFromAttributes(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Read method for ReadPropertiesFromAttributes.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		private static void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Association instance = element as Association;
			if(serializationContext.Result.Failed == false)
			{
				// Each attribute is optional. A missing attribute leaves the property at its
				// current value, and a value that cannot be converted is reported as ignored
				// instead of failing the read.
				string serializedValue = reader.GetAttribute("Name");
				if(serializedValue != null)
				{
					string deserializedValue;
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.Name = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Name", typeof(System.String), serializedValue);
					}
				}
			}
			if(serializationContext.Result.Failed == false)
			{
				string serializedValue = reader.GetAttribute("ThisKey");
				if(serializedValue != null)
				{
					string deserializedValue;
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.FKSource = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ThisKey", typeof(System.String), serializedValue);
					}
				}
			}
			if(serializationContext.Result.Failed == false)
			{
				string serializedValue = reader.GetAttribute("OtherKey");
				if(serializedValue != null)
				{
					string deserializedValue;
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.FKTarget = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "OtherKey", typeof(System.String), serializedValue);
					}
				}
			}
			if(serializationContext.Result.Failed == false)
			{
				string serializedValue = reader.GetAttribute("DeleteRule");
				if(serializedValue != null)
				{
					System.Data.Rule deserializedValue;
					// DeleteRule is converted through SerializationUtilities, so an unknown enum
					// name produces an ignored-value message rather than an exception.
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.DeleteRule = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "DeleteRule", typeof(System.Data.Rule), serializedValue);
					}
				}
			}
			if(serializationContext.Result.Failed == false)
			{
				// The attribute names here are lower-case ("tableName", "dataClassName"), unlike
				// the "TableName" attribute used by the custom reader and writer.
				string serializedValue = reader.GetAttribute("tableName");
				if(serializedValue != null)
				{
					string deserializedValue;
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.TableName = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "tableName", typeof(System.String), serializedValue);
					}
				}
			}
			if(serializationContext.Result.Failed == false)
			{
				string serializedValue = reader.GetAttribute("dataClassName");
				if(serializedValue != null)
				{
					string deserializedValue;
					if(SerializationUtilities.TryGetValue(SerializationUtilities.UnescapeXmlString(serializedValue), out deserializedValue))
					{
						instance.DataClassName = deserializedValue;
					}
					else
					{
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "dataClassName", typeof(System.String), serializedValue);
					}
				}
			}
		}
		#endregion // ReadPropertiesFromAttributes Read method.

		#region ReadElements Method.
		/// <summary>
		/// Read the child elements from XML.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			CustomReadElements(serializationContext, element, reader);
		}
		/// <summary>
		/// Default Read method for ReadElements.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		private static void DefaultReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Association instance = element as Association;

			if(serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				// Child elements are only read while the reader sits on an element.
				// ReadChildElements stops at the first tag it does not know, and the caller
				// handles that tag.
				ReadChildElements(serializationContext, instance, reader);
			}
		}
		#endregion // ReadElements Method.

		#region ReadChildElements Methods.
		private static void ReadChildElements(SerializationContext serializationContext, Association element, XmlReader reader)
		{
			while (serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				// Only two wrapper tags are known. Any other tag returns, so that DefaultRead can
				// report it as unexpected.
				switch (reader.LocalName)
				{
					case @"ChildCollectionProperty":
						// An empty wrapper element holds no link, so it is skipped without
						// creating anything.
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
						}
						else
						{
							// The wrapper is entered, its link is read, and then the rest of the
							// wrapper is skipped. This leaves the reader positioned after the
							// wrapper's end tag.
							SerializationUtilities.SkipToFirstChild(reader);
							ReadAssociationHasForwardPropertyInstance(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;
					case @"ParentReferenceProperty":
						if (reader.IsEmptyElement)
						{
							SerializationUtilities.Skip(reader);
						}
						else
						{
							SerializationUtilities.SkipToFirstChild(reader);
							ReadAssociationHasReversePropertyInstance(serializationContext, element, reader);
							SerializationUtilities.Skip(reader);
						}
						break;
					default:
						return;
				}
			}
		}
		#region ReadAssociationHasForwardPropertyInstance Method.
		private static void ReadAssociationHasForwardPropertyInstance(SerializationContext serializationContext, Association element, XmlReader reader)
		{
			// An association holds at most one forward-property link. If one already exists, the
			// whole wrapper content is skipped, so duplicates in the file are ignored.
			if (DomainRoleInfo.GetElementLinks<AssociationHasForwardProperty>(element, AssociationHasForwardProperty.AssociationDomainRoleId).Count > 0)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			while (serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(AssociationHasForwardProperty.DomainClassId);
				// The full form is tried first: an element that the link's own serializer
				// recognises is created and read in place.
				AssociationHasForwardProperty instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationHasForwardProperty;
				if (instance != null)
				{
					DomainRoleInfo.SetRolePlayer(instance, AssociationHasForwardProperty.AssociationDomainRoleId, element);
					DomainClassXmlSerializer instanceSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					// Read is dispatched by the actual domain class of the created link, so a
					// derived link type is read by its own serializer.
					instanceSerializer.Read(serializationContext, instance, reader);
				}
				else
				{
					DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
					// As a fallback, a bare moniker to an AssociationProperty is accepted. The
					// relative reference is resolved against this association.
					Moniker targetInstanceMoniker = monikerSerializer.TryCreateMonikerInstance(serializationContext, reader, element, AssociationHasForwardProperty.DomainClassId, element.Partition);
					if (targetInstanceMoniker != null)
					{
						// The short form is accepted, but it is reported because this relationship
						// is declared full-form (UsesFullForm returns true).
						ORDesignerSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(AssociationHasForwardProperty));
						RoleAssignment[] roleAssignments = new RoleAssignment[]
                        {
                             new RoleAssignment(AssociationHasForwardProperty.AssociationDomainRoleId, element),
                             new RoleAssignment(AssociationHasForwardProperty.AssociationPropertyDomainRoleId, targetInstanceMoniker),
                        };
						// Constructing the link with these role assignments is what attaches it to
						// the store. The local variable itself is never used afterwards.
						AssociationHasForwardProperty newInstance = new AssociationHasForwardProperty(element.Partition, roleAssignments);
						SerializationUtilities.Skip(reader);
						break;
					}
					else
					{
						// Elements that are neither the full form nor a moniker are skipped, and
						// the loop tries the next sibling.
						SerializationUtilities.Skip(reader);
						continue;
					}
				}
				// After one link has been read, the loop ends, so at most one link is taken from
				// each wrapper.
				break;
			}
		}
		#endregion // ReadAssociationHasForwardPropertyInstance Method.

		#region ReadAssociationHasReversePropertyInstance Method.
		private static void ReadAssociationHasReversePropertyInstance(SerializationContext serializationContext, Association element, XmlReader reader)
		{
			// The same single-link rule as the forward property applies to the reverse property.
			// An existing link causes the wrapper content to be skipped.
			if (DomainRoleInfo.GetElementLinks<AssociationHasReverseProperty>(element, AssociationHasReverseProperty.AssociationDomainRoleId).Count > 0)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			while (serializationContext.Result.Failed == false && reader.EOF == false && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(AssociationHasReverseProperty.DomainClassId);
				// The full form is tried first. Failing that, the moniker short form below is
				// used.
				AssociationHasReverseProperty instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationHasReverseProperty;
				if (instance != null)
				{
					DomainRoleInfo.SetRolePlayer(instance, AssociationHasReverseProperty.AssociationDomainRoleId, element);
					DomainClassXmlSerializer instanceSerializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
					// The serializer is chosen by the runtime domain class so that derived reverse
					// links keep their own format.
					instanceSerializer.Read(serializationContext, instance, reader);
				}
				else
				{
					DomainClassXmlSerializer monikerSerializer = serializationContext.Directory.GetSerializer(AssociationProperty.DomainClassId);
					// A moniker-only reference is resolved relative to this association, and the
					// link is created from it.
					Moniker targetInstanceMoniker = monikerSerializer.TryCreateMonikerInstance(serializationContext, reader, element, AssociationHasReverseProperty.DomainClassId, element.Partition);
					if (targetInstanceMoniker != null)
					{
						ORDesignerSerializationBehaviorSerializationMessages.ExpectingFullFormRelationship(serializationContext, reader, typeof(AssociationHasReverseProperty));
						RoleAssignment[] roleAssignments = new RoleAssignment[]
                        {
                             new RoleAssignment(AssociationHasReverseProperty.AssociationDomainRoleId, element),
                             new RoleAssignment(AssociationHasReverseProperty.AssociationPropertyDomainRoleId, targetInstanceMoniker)
                        };
						// The link is added to the store by this constructor, and the variable is
						// not read afterwards.
						AssociationHasReverseProperty newInstance = new AssociationHasReverseProperty(element.Partition, roleAssignments);
						SerializationUtilities.Skip(reader);
						break;
					}
					else
					{
						// Unrecognised elements are skipped and the search continues with the next
						// sibling.
						SerializationUtilities.Skip(reader);
						continue;
					}
				}
				// One link per wrapper: the loop stops once a full-form link has been read.
				break;
			}
		}
		#endregion // ReadAssociationHasReversePropertyInstance Method.
	
		#endregion // ReadChildElements Methods.

		#region TryCreateInstance Methods.

		/// <summary>
		/// TryCreateInstance method - creates a ModelElement instance for the XmlReader
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of ModelElement</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomTryCreateInstance(serializationContext, reader, partition);
		}
		/// <summary>
		/// Default TryCreateInstance method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="partition">Partition instance.</param>
		private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Parameter Validation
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
			#endregion
			// Passing false allows a plain "Association" tag to match as well as tags registered
			// by derived classes.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}
		/// <summary>
		/// TryCreateDerivedInstance method - creates a derived ElementLink instance for the XmlReader.
		/// It handles subtypes of Association.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of ElementLink</returns>
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			// Parameter Validation
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			if (partition == null)
			{
				throw new ArgumentNullException("partition");
			}
			// Passing true matches only tags of derived classes, so a plain "Association" element
			// returns null here.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			// Null is returned when the context has failed, at end of file, or when the reader is
			// not on an element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// The tag comparison is culture-sensitive, not ordinal. The derived-class
				// dictionary uses the same kind of comparer.
				if (!derivedTypesOnly && string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// check for derived class
					if (this.derivedClasses == null)
					{
						// The derived-tag table is built lazily on first need and then cached for
						// the lifetime of this serializer instance.
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}

					DomainClassInfo derivedClass = null;
					if (this.derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// The registered serializer for a derived class is assumed to derive from
						// AssociationSerializer. A different type would make derivedSerializer
						// null.
						AssociationSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AssociationSerializer;
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}
		#endregion // TryCreateInstance Methods.
		
		#region CreateInstance Methods.
		/// <summary>
		/// Create an instance of ElementLink from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance</param>
		/// <param name="reader">XmlReader instance</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of ModelElement</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return CustomCreateInstance(serializationContext, reader, partition);
		}
		
		/// <summary>
		/// Create an instance of ElementLink from the XmlReader.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance</param>
		/// <param name="reader">XmlReader instance</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of ModelElement</returns>
		private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both ends start as placeholders. The child end is filled from the role player
			// moniker, and the parent end is filled from the "Type" attribute in CustomRead.
			RoleAssignment[] relationshipRoleTypes = new RoleAssignment[]
			{
				RoleAssignment.CreatePlaceholderRoleAssignment(Association.ParentDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(Association.ChildDomainRoleId)
			};
			return new Association(partition, relationshipRoleTypes);		}
		#endregion // CreateInstance Methods.
		#region Lookup Table(s).
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// The culture-sensitive comparer matches the comparison used in
			// InternalTryCreateInstance, so lookups behave the same way.
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Association.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = thisClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					System.Type derivedType = derivedClass.ImplementationClass;
					// Abstract descendants are skipped because no instance can be created for
					// them. The moniker table does not apply this filter.
					if (derivedType.IsAbstract)
					{
						continue;
					}
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string tag = derivedSerializer.XmlTagName;
						// Descendants without a serializer or without a tag are left out, so
						// elements with their tags are not recognised here.
						if (!string.IsNullOrEmpty(tag))
						{
							// Dictionary.Add throws if two descendants report the same tag, which
							// stops the table from being built.
							this.derivedClasses.Add(tag, derivedClass);
						}
					}
				}
			}
		}
		#endregion Lookup Table(s).
		#endregion // Read methods.

		#region Monikers.
		#region TryCreateMonikerInstance Methods.
		/// <summary>
		/// TryCreateMonikerInstance method
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relDomainClassId">Guid instance.</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of Moniker</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// TryCreateMonikerInstance method
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relDomainClassId">Guid instance.</param>
		/// <param name="partition">Partition instance.</param>
		private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Parameter Validation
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
			#endregion
			Moniker retVal = null;
			// Null is returned without a message when the context has failed or the reader is not
			// on an element. Callers treat null as "not a moniker".
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				// The base moniker tag is tried first. Only other tags go to the derived-class
				// table.
				if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					retVal = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// check for derived class
					if (this.derivedClassMonikers == null)
					{
						// The moniker table is built lazily and cached, like the instance table.
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo derivedClass = null;
					if (this.derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// As with instance creation, the derived class's serializer must be an
						// AssociationSerializer.
						AssociationSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as AssociationSerializer;
						retVal = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// CreateMonikerInstance method
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relDomainClassId">Guid instance.</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Instance of Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}
		/// <summary>
		/// CreateMonikerInstance method
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relDomainClassId">Guid instance.</param>
		/// <param name="partition">Partition instance.</param>
		private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// A missing or empty attribute is reported as a missing moniker and yields null. It
			// does not throw.
			string monikerAsString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (string.IsNullOrEmpty(monikerAsString))
			{
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			// The relationship's own serializer decides how the string becomes a key. Relative
			// strings are qualified against sourceRolePlayer.
			DomainRelationshipXmlSerializer relationshipXmlSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
			Moniker monikerInstance = relationshipXmlSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, Association.DomainClassId, monikerAsString, partition.Store);
			// Set the correct location
			monikerInstance.Location = serializationContext.Location;
			// Try to get line / column directly from the reader
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				monikerInstance.Line = lineInfo.LineNumber;
				monikerInstance.Column = lineInfo.LinePosition;
			}
			return monikerInstance;
		}
		#endregion // TryCreateMonikerInstance Methods.
		#region Lookup Table(s).
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This table includes abstract descendants, unlike the instance table, because a
			// moniker can refer to an element of any descendant type.
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Association.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = thisClass.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string tag = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(tag))
						{
							// A duplicate moniker tag among descendants makes Add throw.
							this.derivedClassMonikers.Add(tag, derivedClass);
						}
					}
				}
			}
		}
		#endregion // Lookup Table(s).
		#region Write Methods.
		#region WriteMoniker Method.
		/// <summary>
		/// WriteMoniker method that writes a moniker for the element to XmlWriter. This method is called from other places
		/// to indicate that local reference to this element instance is to be created.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer instance.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
		}
		/// <summary>
		/// Default WriteMoniker method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		/// <param name="sourceRolePlayer">ModelElement instance.</param>
		/// <param name="relSerializer">DomainRelationshipXmlSerializer instance.</param>
		private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region ParameterValidation.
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
			#endregion

			// The reference is made relative to sourceRolePlayer where SerializeReference can do
			// so.
			string serializedMoniker = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
			writer.WriteStartElement(this.MonikerTagName);
			writer.WriteAttributeString(this.MonikerAttributeName, serializedMoniker);
			writer.WriteEndElement();
		}
		#endregion // WriteMoniker Method.
		#region Write Method.
		/// <summary>
		/// Write method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		/// <param name="rootElementSettings">RootElementSettings instance.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			CustomWrite(serializationContext, element, writer, rootElementSettings);
		}
		/// <summary>
		/// Default Write method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		/// <param name="rootElementSettings">RootElementSettings instance.</param>
		private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region ParameterValidation.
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
			#endregion

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
			{
				// The schema namespace is applied only when the settings supply a non-empty one.
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			}
			else
			{
				writer.WriteStartElement(XmlTagName);
			}
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				// Use 4 as the field width to ensure zero padding is maintained for serialized output.
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			WritePropertiesAsAttributes(serializationContext, element, writer);
			Association instance = element as Association;
			ModelElement target = instance.Child;
			DomainClassXmlSerializer rolePlayerXmlSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
			// The child end is written as a moniker relative to the parent end, which matches how
			// the read side resolves it.
			rolePlayerXmlSerializer.WriteMoniker(serializationContext, target, writer, instance.Parent, this);
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		#endregion // Write Method.

		#region WriteProperties Method.

		/// <summary>
		/// WritePropertiesAsAttributes method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			CustomWritePropertiesAsAttributes(serializationContext, element, writer);
		}
		/// <summary>
		/// Default WritePropertiesAsAttributes method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		private static void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Association instance = element as Association;
			if (!serializationContext.Result.Failed)
			{
				string nameDomainPropertyValue = instance.Name;
				if (!serializationContext.Result.Failed)
				{
					// Name is written even when it is null or empty, unlike the other string
					// properties, which are omitted when empty.
					writer.WriteAttributeString("Name", nameDomainPropertyValue);
				}
			}

			if (!serializationContext.Result.Failed)
			{
				string thisKeyDomainPropertyValue = instance.FKSource;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(thisKeyDomainPropertyValue))
				{
					writer.WriteAttributeString("ThisKey", thisKeyDomainPropertyValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string otherKeyDomainPropertyValue = instance.FKTarget;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(otherKeyDomainPropertyValue))
				{
					writer.WriteAttributeString("OtherKey", otherKeyDomainPropertyValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				System.Data.Rule deleteRuleDomainPropertyValue = instance.DeleteRule;
				string deleteRuleDomainPropertyValueSerialized = SerializationUtilities.GetString<System.Data.Rule>(serializationContext, deleteRuleDomainPropertyValue);
				if (!serializationContext.Result.Failed)
				{
					// A DeleteRule of "None" is omitted unless the context asks for default-valued
					// properties, so a missing attribute reads back as the default.
					if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(deleteRuleDomainPropertyValueSerialized, @"None") != 0)
					{
						writer.WriteAttributeString("DeleteRule", deleteRuleDomainPropertyValueSerialized);
					}
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string tableNameDomainPropertyValue = instance.TableName;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(tableNameDomainPropertyValue))
				{
					writer.WriteAttributeString("tableName", tableNameDomainPropertyValue);
				}
			}
			if (!serializationContext.Result.Failed)
			{
				string dataClassNameDomainPropertyValue = instance.DataClassName;
				if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(dataClassNameDomainPropertyValue))
				{
					writer.WriteAttributeString("dataClassName", dataClassNameDomainPropertyValue);
				}
			}
		}
		#endregion // WriteProperties Method.

		#region WriteElements Method.
		/// <summary>
		/// WriteElements method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			CustomWriteElements(serializationContext, element, writer);
		}
		/// <summary>
		/// Default WriteElements method.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <param name="writer">XmlWriter instance.</param>
		private static void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Association instance = element as Association;

			if (!serializationContext.Result.Failed)
			{
				// Nothing is written once the context has failed.
				WriteChildElements(serializationContext, instance, writer);
			}
		}
		#endregion // WriteElements Method.

		#region Write Child Elements Methods.
		private static void WriteChildElements(SerializationContext serializationContext, Association element, XmlWriter writer)
		{
			// The forward-property link is wrapped in a ChildCollectionProperty element. The
			// wrapper is written only when the link exists.
			AssociationHasForwardProperty instanceHasForward = AssociationHasForwardProperty.GetLinkToChildCollectionProperty(element);
			if (!serializationContext.Result.Failed && instanceHasForward != null)
			{
				writer.WriteStartElement("ChildCollectionProperty");
				DomainClassXmlSerializer instanceHasForwardSerializer = serializationContext.Directory.GetSerializer(instanceHasForward.GetDomainClass().Id);
				instanceHasForwardSerializer.Write(serializationContext, instanceHasForward, writer);
				writer.WriteEndElement();
			}
			// The reverse-property link is wrapped in a ParentReferenceProperty element. Each
			// wrapper holds exactly one link, matching the one-link rule on read.
			AssociationHasReverseProperty instanceHasReverse = AssociationHasReverseProperty.GetLinkToParentReferenceProperty(element);
			if (!serializationContext.Result.Failed && instanceHasReverse != null)
			{
				writer.WriteStartElement("ParentReferenceProperty");
				DomainClassXmlSerializer instanceHasReverseSerializer = serializationContext.Directory.GetSerializer(instanceHasReverse.GetDomainClass().Id);
				instanceHasReverseSerializer.Write(serializationContext, instanceHasReverse, writer);
				writer.WriteEndElement();
			}
		}
		#endregion Write Child Elements Methods.
		#endregion // Write Methods.

		#region CalculateQualifiedName.
		/// <summary>
		/// Calculates a qualified name for an element.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Instance of qualified string.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomCalculateQualifiedName(directory, element);
		}
		/// <summary>
		/// Default CalculateQualifiedName.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Instance of qualified string.</returns>
		private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameter Validation
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion

			Association instance = element as Association;

			string domainProperty = instance.Name;
			string monikerInformation = null;
			// Association names are qualified by the parent end only.
			ModelElement monikerRolePlayer = instance.Parent;
			if (monikerRolePlayer != null)
			{
				DomainClassXmlSerializer monikerSerializer = directory.GetSerializer(monikerRolePlayer.GetDomainClass().Id);
				monikerInformation = monikerSerializer.CalculateQualifiedName(directory, monikerRolePlayer);
			}
			if (string.IsNullOrEmpty(monikerInformation))
			{
				// With no parent, or a parent whose qualified name is empty, the result is rooted,
				// for example "/FK_Order".
				return string.Format(CultureInfo.CurrentCulture, "/{0}", domainProperty);
			}
			else
			{
				if (SimpleMonikerResolver.IsFullyQualified(monikerInformation))
				{
					// A fully qualified parent name is used as is, for example "Parent" + "/" +
					// "FK_Order".
					return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", monikerInformation, domainProperty);
				}
				else
				{
					// A parent name that is not fully qualified gets a leading slash: parent
					// "Customer" and name "FK_Order" give "/Customer/FK_Order".
					return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", monikerInformation, domainProperty);
				}
			}
		}
		#endregion // CalculateQualifiedName.
		#region GetMonikerQualifier.
		/// <summary>
		/// Obtains the type qualifier for the monikers corresponding to elements.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Instance of qualified string.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return CustomGetMonikerQualifier(directory, element);
		}
		/// <summary>
		/// Default GetMonikerQualifier.
		/// </summary>
		/// <param name="directory">DomainXmlSerializerDirectory instance.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Instance of qualified string.</returns>
		private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Parameter Validation
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			#endregion
			Association instance = element as Association;
			ModelElement monikerRolePlayer = instance.Parent;
			if (monikerRolePlayer != null)
			{
				DomainClassXmlSerializer monikerSerializer = directory.GetSerializer(monikerRolePlayer.GetDomainClass().Id);
				return monikerSerializer.GetMonikerQualifier(directory, monikerRolePlayer);
			}
			else
			{
				// Without a parent there is no qualifier. SerializeReference then writes the full
				// qualified name.
				return String.Empty;
			}
		}
		#endregion // GetMonikerQualifier.
		#region MonikerizeReference.
		/// <summary>
		/// Create a Moniker for the given reference string
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="sourceElement">ModelElement instance.</param>
		/// <param name="domainClassId">Guid instance.</param>
		/// <param name="monikerString">Moniker string.</param>
		/// <param name="store">Store instance.</param>
		/// <returns>Instance of Moniker string.</returns>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			#region Parameter Validation
			if (serializationContext == null)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (sourceElement == null)
			{
				throw new ArgumentNullException("sourceElement");
			}
			// An empty string is rejected here with ArgumentNullException, not ArgumentException.
			if (string.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}
			if (store == null)
			{
				throw new ArgumentNullException("store");
			}
			#endregion
			MonikerKey key = null;
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				// A fully qualified string is used unchanged as the key.
				key = new MonikerKey(monikerString, Association.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer monikerProviderSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string partialQualifier = monikerProviderSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				// A relative string is prefixed with the source element's qualifier: qualifier "Q"
				// and reference "FK" give key "Q/FK".
				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", partialQualifier, monikerString), Association.DomainClassId, domainClassId, store);
			}
			return new Moniker(key, store);
		}
		#endregion // MonikerizeReference.

		#region SerializeReference.
		/// <summary>
		/// Serialize a reference to a domain class instance.
		/// This method tries to be smart and make the reference relative to the monikerProviderInstance if possible.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="sourceElement">ModelElement instance.</param>
		/// <param name="targetElement">ModelElement instance.</param>
		/// <returns>Instance of SerializeReference serialized string.</returns>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
			#region Parameter Validation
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
			#endregion
			DomainClassXmlSerializer rolePlayerSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string serializedValue = rolePlayerSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string monikerQualifier = rolePlayerSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);

			// A reference is shortened only when target and source share the same non-empty
			// qualifier.
			if (!string.IsNullOrEmpty(monikerQualifier))
			{
				// If the monikerProviderSerializer is same as the target element serializer, we don't to include the moniker qualifier in the reference.
				DomainClassXmlSerializer monikerProviderSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string monikerProviderQualifier = monikerProviderSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (string.Compare(monikerQualifier, monikerProviderQualifier, StringComparison.CurrentCulture) == 0)
				{
					// The qualifier and the following slash are removed: qualifier "Q" and name
					// "Q/A/B" give "A/B". The name must be longer than the qualifier, or Substring
					// throws.
					string nestedReference = serializedValue.Substring(monikerQualifier.Length + 1);
					// The shortened form is kept only if it would not itself look fully qualified.
					// Otherwise it would resolve differently when read back.
					if (!SimpleMonikerResolver.IsFullyQualified(nestedReference))
					{
						serializedValue = nestedReference;
					}
				}
			}
			return serializedValue;
		}
		#endregion // SerializeReference.
		#endregion // Monikers.
		#region Properties
		/// <summary>
		/// Flag that determines if we write guid-based Id.
		/// </summary>
		public override bool SerializesId
		{
			// No GUID Id attribute is written, so associations are identified only through their
			// monikers and names.
			get { return false; }
		}

		/// <summary>
		/// Flag that determines if full-form serialization should be used
		/// </summary>
		public override bool UsesFullForm
		{
			// Full form means the link is written as its own element with a nested role player
			// moniker. The moniker-only short form is reported on read.
			get { return true; }
		}
		#endregion //// Properties

		#region Custom methods.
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

		private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Parameter Validation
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
			#endregion

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (serializationContext.Result.Failed == false)
			{
				string typeName = reader.GetAttribute("Type");
				if (typeName == null)
				{
					// "Type" is required. Its absence aborts the read with an exception instead of
					// a serialization message.
					throw new ArgumentNullException("Type");
				}
				AssociationSerializer associationSerializer = new AssociationSerializer();
				// The child's qualified name is used as the template for the parent's reference,
				// so Child must be available when this runs.
				DataClass child = ((Association)element).Child;
				DataClassSerializer dataClassSerializer = new DataClassSerializer();
				string parentReference = dataClassSerializer.CalculateQualifiedName(serializationContext.Directory, child);
				// The last path segment is replaced by the parent type name: child "/Model/Order"
				// with Type "Customer" gives "/Model/Customer".
				string[] referenceParts = parentReference.Split('/');
				referenceParts[referenceParts.Length - 1] = typeName;
				parentReference = string.Join("/", referenceParts);
				// The parent reference is turned into a moniker by a fresh AssociationSerializer,
				// relative to the child, and resolved later like any other moniker.
				Moniker parentMoniker = associationSerializer.MonikerizeReference(serializationContext, child, DataClassBase.DomainClassId, parentReference, element.Store);
				DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, Association.ParentDomainRoleId, parentMoniker);

				AssociationPropertySerializer propertySerializer = new AssociationPropertySerializer();
				// The reference property is built from the same association element's reader, so
				// its attributes come from the association tag.
				AssociationProperty property = propertySerializer.TryCreateInstance(serializationContext, reader, element.Partition) as AssociationProperty;
				// If TryCreateInstance returned null, property is null and Read and the
				// assignments below would fail.
				propertySerializer.Read(serializationContext, property, reader);
				((Association)element).ParentReferenceProperty = property;
				// The back-link from the property to this association is set explicitly, in
				// addition to the ParentReferenceProperty link.
				property.ForwardAssociation = (Association)element;
			}
		}

		private void CustomReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			DefaultReadTargetRolePlayer(serializationContext, element, reader);
		}

		private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Association instance = element as Association;
			// The attribute value is taken raw here, with no XML unescaping, unlike the default
			// reader.
			string name = reader.GetAttribute("Name");
			if (name != null)
			{
				instance.Name = name;
			}
			string deleteRule = reader.GetAttribute("DeleteRule");
			if (deleteRule != null)
			{
				// Enum.Parse is case-sensitive here and throws on an unknown name, which aborts
				// the read.
				instance.DeleteRule = (System.Data.Rule)Enum.Parse(typeof(System.Data.Rule), deleteRule);
			}
			string cardinality = reader.GetAttribute("Cardinality");
			if (cardinality != null)
			{
				// "one" matches in any casing (ToLower uses the current culture). The other
				// cardinality names must match exactly, and unknown values leave Cardinality
				// unchanged.
				if (cardinality.ToLower() == "one" || cardinality == "OneToOne")
				{
					instance.Cardinality = CardinalityEnum.OneToOne;
				}
				else if (cardinality == "ManyToMany")
				{
					instance.Cardinality = CardinalityEnum.ManyToMany;
				}
				else if (cardinality == "OneToMany")
				{
					instance.Cardinality = CardinalityEnum.OneToMany;
				}
			}
			string thisKey = reader.GetAttribute("ThisKey");
			if (thisKey != null)
			{
				// ThisKey is stored in FKTarget and OtherKey in FKSource, which is the reverse of
				// the default reader's mapping.
				instance.FKTarget = thisKey;
			}
			string otherKey = reader.GetAttribute("OtherKey");
			if (otherKey != null)
			{
				instance.FKSource = otherKey;
			}
			string tableName = reader.GetAttribute("TableName");
			// An empty TableName is treated the same as a missing one.
			if (!string.IsNullOrEmpty(tableName))
			{
				instance.TableName = tableName;
			}
		}

		private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return DefaultTryCreateInstance(serializationContext, reader, partition);
		}

		private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return DefaultCreateInstance(serializationContext, reader, partition);
		}

		/// <summary>
		/// Child elements are not read by this serializer, so the content nested under the
		/// association is left to the caller's skipping.
		/// </summary>
		private void CustomReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region ParameterValidation.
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
			#endregion

			// No start element is written here, so this attribute lands on whatever element the
			// caller currently has open.
			if (rootElementSettings != null && rootElementSettings.Version != null)
			{
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			}
			Association instance = element as Association;
			ModelElement target = instance.Child;
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
		}

		private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
			Association instance = element as Association;
			// The enum's default value is not written, so a missing Cardinality attribute reads
			// back as the default.
			if (instance.Cardinality != default(CardinalityEnum))
			{
				writer.WriteAttributeString("Cardinality", instance.Cardinality.ToString());
			}
			// ParentReferenceProperty must be set; a null value throws here.
			writer.WriteAttributeString("Member", instance.ParentReferenceProperty.Name);
			// The parent's name is written as "Type". CustomRead uses it to replace the last
			// segment of the child's qualified name.
			writer.WriteAttributeString("Type", instance.Parent.Name);
			writer.WriteAttributeString("IsForeignKey", "true");
			// Any non-default access modifier is written as "Internal", whatever its actual value.
			if (instance.ParentReferenceProperty.AccessModifier != default(LannoTo.CodeGenerator.AccessModifier))
			{
				writer.WriteAttributeString("AccessModifier", "Internal");
			}
			if (!string.IsNullOrEmpty(instance.TableName))
			{
				writer.WriteAttributeString("TableName", instance.TableName);
			}
		}

		private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return DefaultCalculateQualifiedName(directory, element);
		}

		private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return DefaultGetMonikerQualifier(directory, element);
		}

		private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
		}

		private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Association instance = element as Association;
			if (!serializationContext.Result.Failed)
			{
				AssociationHasReverseProperty instanceHasReverse = AssociationHasReverseProperty.GetLinkToParentReferenceProperty(instance);
				if (!serializationContext.Result.Failed && instanceHasReverse != null)
				{
					// A derived link type is written through its own serializer. For the plain
					// link type, only the property element is written.
					if (instanceHasReverse.GetType() != typeof(AssociationHasReverseProperty))
					{
						serializationContext.Directory.GetSerializer(instanceHasReverse.GetDomainClass().Id).Write(serializationContext, instanceHasReverse, writer);
					}
					else
					{
						ModelElement reverseProperty = instanceHasReverse.AssociationProperty;
						serializationContext.Directory.GetSerializer(reverseProperty.GetDomainClass().Id).Write(serializationContext, reverseProperty, writer);
					}
				}
				AssociationHasForwardProperty instanceHasForward = AssociationHasForwardProperty.GetLinkToChildCollectionProperty(instance);
				// The forward property is written only for bidirectional associations.
				if (!serializationContext.Result.Failed && instanceHasForward != null && instance.BiDirectional)
				{
					ModelElement forwardProperty = instanceHasForward.AssociationProperty;
					serializationContext.Directory.GetSerializer(forwardProperty.GetDomainClass().Id).Write(serializationContext, forwardProperty, writer);
				}
			}
		}

		private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// sourceRolePlayer is ignored; the reference is made relative to the association's
			// Child instead.
			DefaultWriteMoniker(serializationContext, element, writer, ((Association)element).Child, relSerializer);
		}
		#endregion // Custom methods.
	}
}
