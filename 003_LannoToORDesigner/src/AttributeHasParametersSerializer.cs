/*
 * Reads the XML form of the AttributeHasParameters link, which joins a ClrAttribute to an
 * AttributeParameter in a DSL modeling store, and builds names and monikers for it. Read checks
 * its arguments and reads attributes, then steps into the children. ReadTargetRolePlayer then asks
 * the AttributeParameter serializer to turn a child element into a moniker for the target end, and
 * any other children are reported and skipped. Instance and moniker creation match the element's
 * tag against this class's own tag or against tag-to-descendant tables that are built on first use
 * and kept in two fields. Write throws NotSupportedException and WriteMoniker only records a
 * CannotMonikerizeElement message. Qualified names and qualifiers come from the ClrAttribute role
 * player's serializer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
	/// <summary>AttributeHasParametersSerializer serializes and deserializes AttributeHasParameters relationships.</summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public class AttributeHasParametersSerializer : DomainRelationshipXmlSerializer
	{
		#region Constructor, domain-specific properties

		/// <summary>AttributeHasParametersSerializer Constructor</summary>
		public AttributeHasParametersSerializer()
		{
		}

		#endregion
		#region Base class overrides: properties

		/// <summary>See DomainClassXmlSerializer.XmlTagName</summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				// InternalTryCreateInstance compares this tag to the element's local name with a
				// case-sensitive current-culture comparison. A match creates an instance of
				// exactly this relationship type, and any other tag is looked up among
				// descendants.
				return "attributeHasParameters";
			}
		}

		/// <summary>See DomainClassXmlSerializer.MonikerTagName</summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				// Both lookup-table builders skip any serializer whose tag name is null or empty,
				// so this value keeps this class out of derivedClassMonikers.
				return String.Empty;
			}
		}

		/// <summary>See DomainClassXmlSerializer.MonikerAttributeName</summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return String.Empty;
			}
		}

		#endregion
		#region Read methods

		/// <summary>See DomainClassXmlSerializer.Read</summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// The three arguments are checked before any reading, so the reader has not moved when
			// one of these exceptions is thrown.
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

			// Read property attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// A failure recorded while reading attributes skips all child handling, but the final
			// Skip below still moves the reader past this element.
			if (!serializationContext.Result.Failed)
			{
				// An empty element has no child that could name the AttributeParameter, so the
				// link is reported as dangling instead of being read further.
				if (!reader.IsEmptyElement)
				{
					// The reader is moved onto the first child because ReadTargetRolePlayer
					// expects the target reference before any other child elements.
					SerializationUtilities.SkipToFirstChild(reader);

					// Read role player
					ReadTargetRolePlayer(serializationContext, element, reader);

					// Whatever ReadElements leaves unread is reported and skipped. This ensures
					// every pass moves the reader forward and the loop cannot stop on the same
					// element forever.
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
					ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AttributeHasParameters");
				}
			}
			// The rest of this relationship element is skipped, so the caller's reader ends up
			// after it on every path, including failure.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>Role player reader for AttributeHasParameters.AttributeParameter</summary>
		protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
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

			// Sibling elements are tried in order until one yields a moniker. Each element that
			// does not yield one is reported as unexpected and skipped.
			Moniker roleMoniker = null;
			// The AttributeParameter serializer decides whether the current element is a reference
			// it understands. The link's ClrAttribute is passed as the source role player so that
			// relative references can be qualified against it.
			DomainClassXmlSerializer domainClassSerializer = serializationContext.Directory.GetSerializer(AttributeParameter.DomainClassId);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				roleMoniker = domainClassSerializer.TryCreateMonikerInstance(serializationContext, reader, ((AttributeHasParameters)element).ClrAttribute, AttributeHasParameters.DomainClassId, element.Partition);
				if (roleMoniker != null)
				{
					// The target end is stored as a moniker, not as an element. The break leaves
					// any later siblings for the loop in Read.
					DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, AttributeHasParameters.AttributeParameterDomainRoleId, roleMoniker);
					SerializationUtilities.Skip(reader);
					break;
				}
				else
				{
					ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// A null moniker means the loop ended through failure, end of input or a non-element
			// node before any reference matched, so the link has no target and is reported as
			// dangling.
			if (roleMoniker == null)
			{
				ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "AttributeHasParameters");
			}
		}

		/// <summary>Property attribute reader for AttributeHasParameters</summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>'children' reader reader for AttributeHasParameters</summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>See DomainRelationshipXmlSerializer.TryCreateInstance</summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Generated code.")]
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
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

			// Passing false lets an element carrying this class's own tag be created directly, in
			// addition to descendant tags.
			return InternalTryCreateInstance(serializationContext, reader, partition, false);
		}

		/// <summary>See DomainRelationshipXmlSerializer.TryCreateDerivedInstance</summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Generated code.")]
		public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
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

			// Passing true matches descendant tags only. The as-cast returns null when nothing
			// matched.
			return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
		}

		/// <summary>
		/// For example, with derivedTypesOnly false and the local name "attributeHasParameters",
		/// CreateInstance runs here. Any other name is looked up in derivedClasses. A name with no
		/// entry returns null and leaves the reader where it was.
		/// </summary>
		private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
		{
			ModelElement element = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (!derivedTypesOnly && (String.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0))
				{
					element = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// The table is built once per serializer instance, on the first name that is
					// not this class's own, from the DomainDataDirectory of the partition passed
					// at that time. Later calls reuse it.
					if (derivedClasses == null)
					{
						// Construct a lookup table.
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (derivedClasses.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// The descendant's own serializer creates the element, so the new link has
						// that descendant's concrete type.
						AttributeHasParametersSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as AttributeHasParametersSerializer;
						element = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>Create an instance for AttributeHasParameters</summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Generated code.")]
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Both ends start as placeholder role assignments because the role players are not
			// known yet when the element is created. ReadTargetRolePlayer later sets the
			// AttributeParameter end as a moniker.
			return new AttributeHasParameters(partition,
				RoleAssignment.CreatePlaceholderRoleAssignment(AttributeHasParameters.ClrAttributeDomainRoleId),
				RoleAssignment.CreatePlaceholderRoleAssignment(AttributeHasParameters.AttributeParameterDomainRoleId)
			);
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// Using the current-culture comparer makes lookups agree with the String.Compare call
			// used for this class's own tag.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(AttributeHasParameters.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					Type type = descendant.ImplementationClass;
					// Abstract descendants cannot be instantiated from a tag, so they get no
					// entry.
					if (!type.IsAbstract)
					{
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
						if (serializer != null)
						{
							string descendantXmlTagName = serializer.XmlTagName;
							// A descendant without a tag name cannot be recognised in XML and is
							// left out. Add throws ArgumentException if two descendants share a
							// tag name.
							if (!String.IsNullOrEmpty(descendantXmlTagName))
							{
								derivedClasses.Add(descendantXmlTagName, descendant);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Maps an XML tag name to a concrete descendant domain class. It stays null until
		/// InternalTryCreateInstance first needs it.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		#endregion
		#region Moniker methods

		/// <summary>See DomainRelationshipXmlSerializer.TryCreateMonikerInstance</summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Generated code.")]
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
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

			Moniker monikerInstance = null;
			// The matching works like InternalTryCreateInstance but uses moniker tag names and
			// creates monikers instead of elements. When nothing matches, the result is null and
			// the reader does not move.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;
				if (String.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					monikerInstance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// This table is built lazily once per serializer instance, just like
					// derivedClasses.
					if (derivedClassMonikers == null)
					{
						// Construct a lookup table.
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					}
					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(localName, out domainClassInfo) && domainClassInfo != null)
					{
						// The descendant's serializer builds the moniker, so a derived
						// relationship's moniker format is decided by that serializer.
						AttributeHasParametersSerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as AttributeHasParametersSerializer;
						monikerInstance = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return monikerInstance;
		}

		/// <summary>Create an instance of the relationship moniker. AttributeHasParameters does not define a corresponding moniker and this implementation will throw.</summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// This type has no moniker form, so every call throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the element table, this table keeps abstract descendants; only those whose
		/// serializer has no moniker tag name are left out.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClassInfo = domainDataDirectory.GetDomainClass(AttributeHasParameters.DomainClassId);
			ReadOnlyCollection<DomainClassInfo> allDescendants = domainClassInfo.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo descendant in allDescendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendant.Id);
					if (serializer != null)
					{
						string descendantMonikerTagName = serializer.MonikerTagName;
						if (!String.IsNullOrEmpty(descendantMonikerTagName))
						{
							derivedClassMonikers.Add(descendantMonikerTagName, descendant);
						}
					}
				}
			}
		}
		/// <summary>
		/// Maps a moniker tag name to a descendant domain class. It stays null until
		/// TryCreateMonikerInstance first needs it.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion
		#region Write methods

		/// <summary>See DomainRelationshipXmlSerializer.WriteMoniker</summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Nothing is written. The call only records a CannotMonikerizeElement message in the
			// serialization context.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "AttributeHasParameters");
		}

		/// <summary>See DomainRelationshipXmlSerializer.Write</summary>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Required for proper serialization.")]
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			// Every call throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>Property attribute Writer for AttributeHasParameters</summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>'child' writer for AttributeHasParameters</summary>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		#endregion
		#region Monikerization methods

		///<summary>See DomainClassXmlSerializer.CalculateQualifiedName</summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			// The link's qualified name is the qualified name of its ClrAttribute, computed by
			// that player's own serializer. A link without that player yields an empty string.
			AttributeHasParameters domainRel = (element as AttributeHasParameters);
			ModelElement rolePlayer = domainRel.ClrAttribute;
			if (null != rolePlayer)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return serializer.CalculateQualifiedName(directory, rolePlayer);
			}
			return String.Empty;
		}

		///<summary>See DomainClassXmlSerializer.GetMonikerQualifier</summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			if (null == directory)
			{
				throw new ArgumentNullException("directory");
			}
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			// The qualifier is taken from the ClrAttribute role player's serializer in the same
			// way, and is empty when that player is absent.
			AttributeHasParameters domainRel = (element as AttributeHasParameters);
			ModelElement rolePlayer = domainRel.ClrAttribute;
			if (null != rolePlayer)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
				return serializer.GetMonikerQualifier(directory, rolePlayer);
			}
			return String.Empty;
		}
		///<summary>See DomainXmlSerializer.MonikerizeReference</summary>
		public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
		{
			if (null == serializationContext)
			{
				throw new ArgumentNullException("serializationContext");
			}
			if (null == sourceElement)
			{
				throw new ArgumentNullException("sourceElement");
			}
			// An empty moniker string is rejected with the same ArgumentNullException as a null
			// one.
			if (String.IsNullOrEmpty(monikerString))
			{
				throw new ArgumentNullException("monikerString");
			}
			if (null == store)
			{
				throw new ArgumentNullException("store");
			}

			MonikerKey key = null;
			// A fully qualified string becomes the key unchanged. Otherwise it is prefixed with
			// the source element's qualifier; for example, qualifier "Q" and monikerString "name"
			// give the key "Q/name".
			if (SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				key = new MonikerKey(monikerString, AttributeHasParameters.DomainClassId, domainClassId, store);
			}
			else
			{
				DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = elementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				key = new MonikerKey(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString), AttributeHasParameters.DomainClassId, domainClassId, store);
			}
			Moniker moniker = new Moniker(key, store);
			return moniker;
		}

		///<summary>See DomainClassXmlSerializer.SerializeReference</summary>
		public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
		{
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

			// The full qualified name is returned unless source and target share a qualifier. For
			// example, a target name "A/B" with qualifier "A", and a source qualifier of "A", give
			// the delta "B". The +1 skips the "/" separator. The delta is used only when it is not
			// itself fully qualified.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
			string qualifiedName = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);
			string targetQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
			if (!String.IsNullOrEmpty(targetQualifier))
			{
				DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
				string qualifier = elementSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
				if (String.Compare(targetQualifier, qualifier, StringComparison.CurrentCulture) == 0)
				{
					string delta = qualifiedName.Substring(targetQualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(delta))
						qualifiedName = delta;
				}
			}
			return qualifiedName;
		}

		/// <summary>Returns 'false' to indicate that AttributeHasParameters does not serialize its own identifier.</summary>
		public override bool SerializesId
		{
			get
			{
				// Returning false means the serializer neither writes nor expects an identifier
				// for this link.
				return false;
			}
		}

		/// <summary>Returns 'false' to indicate that AttributeHasParameters does not serialize its 'full form'.</summary>
		public override bool UsesFullForm
		{
			get
			{
				// Returning false means this link is not serialized in its full form.
				return false;
			}
		}

		#endregion
	} // class AttributeHasParametersSerializer
} // namespace LannoTo.ORDesigner
