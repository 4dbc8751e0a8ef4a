/*
 * Handles XML reading and writing for Member elements, but never as an element of its own: its tag
 * names are empty, and Read, Write and CreateInstance throw. TryCreateInstance and
 * TryCreateMonikerInstance match the current element's local name against tables of Member's
 * descendant classes and hand the work to the serializer registered for the matching class. Each
 * table is built on first use and kept for the life of the serializer. The attribute methods read
 * and write three modifier properties after the base class handles the named-element ones. The
 * qualified-name methods build moniker paths by walking up the chain of embedding parents.
 */
using System;
using System.Collections.Generic;
namespace LannoTo.ORDesigner {


	/// <summary>
	/// Serializer MemberSerializer for DomainClass Member.
	/// </summary>
	internal class MemberSerializer : NamedElementSerializer {
		#region Constructor, State
		/// <summary>
		/// Maps each non-abstract descendant's non-empty XmlTagName to its class info. It stays
		/// null until the first TryCreateInstance call builds it, and is then reused.
		/// </summary>
		private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClasses;
		/// <summary>
		/// Same idea keyed by MonikerTagName, built on the first TryCreateMonikerInstance call.
		/// Abstract descendants are not filtered out of this table.
		/// </summary>
		private Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo> derivedClassMonikers;
		/// <summary>
		/// MemberSerializer Constructor
		/// </summary>
		public MemberSerializer()
			: base() {
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Gets the XmlTagName.
		/// </summary>
		/// <value>Always the empty string.</value>
		public override string XmlTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				// An empty tag name means no XML element maps to Member itself. The lookup-table
				// builders skip any class whose tag name is empty, so a class is registered only
				// through a non-empty override.
				return string.Empty;
			}
		}
		/// <summary>
		/// Gets the MonikerTagName
		/// </summary>
		/// <value>Always the empty string.</value>
		public override string MonikerTagName {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				// Empty, so Member is never keyed in the moniker table; only descendants with a
				// non-empty MonikerTagName can be matched.
				return string.Empty;
			}
		}
		/// <summary>
		/// Gets the MonikerAttributeName
		/// </summary>
		/// <value>Always the empty string.</value>
		public override string MonikerAttributeName {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				// CreateMonikerInstance reads the attribute named here on whichever serializer it
				// runs on. With dispatch, that is the descendant's serializer, whose override
				// supplies the name.
				return string.Empty;
			}
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Not supported.
		/// </summary>
		public override void Read(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			// Elements are read through TryCreateInstance and the descendant serializers, so a
			// direct Read on this serializer is rejected.
			throw new System.NotSupportedException();
		}
		/// <summary>
		/// Reads the properties of the DomainClass.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlReader reader) {
			// Named-element attributes are read first. If that records a failure, each block below
			// is skipped.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// The caller must pass a Member; any other element yields null here, and the property
			// assignments below would throw.
			Member member = element as Member;
			// Every block re-checks Failed, so the first failure stops all later attribute reads.
			if (!serializationContext.Result.Failed) {
				// An absent attribute leaves AccessModifier unchanged. A present one is unescaped
				// before it is parsed.
				string accessModifierText = reader.GetAttribute("accessModifier");
				if (accessModifierText != null) {
					LannoTo.CodeGenerator.AccessModifier accessModifier;
					// On a parse failure the value is not assigned; IgnoredPropertyValue records a
					// message carrying the raw attribute text.
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<LannoTo.CodeGenerator.AccessModifier>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(accessModifierText), out accessModifier)) {
						member.AccessModifier = accessModifier;
					} else {
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "accessModifier", typeof(LannoTo.CodeGenerator.AccessModifier), accessModifierText);
					}
				}
			}
			if (!serializationContext.Result.Failed) {
				// Same pattern, parsed as MemberModifier into InheritanceModifier.
				string inheritanceModifierText = reader.GetAttribute("inheritanceModifier");
				if (inheritanceModifierText != null) {
					LannoTo.CodeGenerator.MemberModifier inheritanceModifier;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<LannoTo.CodeGenerator.MemberModifier>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(inheritanceModifierText), out inheritanceModifier)) {
						member.InheritanceModifier = inheritanceModifier;
					} else {
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "inheritanceModifier", typeof(LannoTo.CodeGenerator.MemberModifier), inheritanceModifierText);
					}
				}
			}
			if (!serializationContext.Result.Failed) {
				// Same pattern again, parsed as AccessModifier into SetterAccessModifier.
				string setterAccessModifierText = reader.GetAttribute("setterAccessModifier");
				if (setterAccessModifierText != null) {
					LannoTo.CodeGenerator.AccessModifier setterAccessModifier;
					if (Microsoft.VisualStudio.Modeling.SerializationUtilities.TryGetValue<LannoTo.CodeGenerator.AccessModifier>(Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(setterAccessModifierText), out setterAccessModifier)) {
						member.SetterAccessModifier = setterAccessModifier;
					} else {
						ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "setterAccessModifier", typeof(LannoTo.CodeGenerator.AccessModifier), setterAccessModifierText);
					}
				}
			}
		}
		/// <summary>
		/// Attempts to create an instance of an appropriate DomainClass to read information from the stream. 
		/// Selects the class from all derived classes that have a matching tag to that of the current element.
		/// </summary>
		///<returns>The model element instance, or null.</returns>
		///<param name="serializationContext">SerializationContext to be used for serialization.</param>
		///<param name="reader">Reader from which to deserialize.</param>
		///<param name="partition">Partition in which to create new instance.</param>
		public override Microsoft.VisualStudio.Modeling.ModelElement TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			// All three arguments are checked before any reader state is inspected.
			if(serializationContext == null) {
				throw new ArgumentNullException("serializationContext");
			}
			if(reader == null) {
				throw new ArgumentNullException("reader");
			}
			if(partition == null) {
				throw new ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.ModelElement element = null;
			// Returns null unless no failure is recorded, the reader is not at end of file, and it
			// sits on an element node.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				// The namespace prefix is ignored; only the local name takes part in the match.
				string name = reader.LocalName;
				// Lazy build. The directory comes from the partition of the first call, and later
				// calls reuse that table.
				if (derivedClasses == null) {
					this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				Microsoft.VisualStudio.Modeling.DomainClassInfo elementClass = null;
				// A name with no entry yields null, so an element whose tag no descendant claims
				// is not created here.
				if (derivedClasses.TryGetValue(name, out elementClass) && elementClass != null) {
					// The matched class's serializer must be a MemberSerializer or derive from it;
					// otherwise the cast gives null and the next line throws.
					MemberSerializer actualSerializer = serializationContext.Directory.GetSerializer(elementClass.Id) as MemberSerializer;
					// Runs the descendant's CreateInstance override. The version on this class
					// throws.
					element = actualSerializer.CreateInstance(serializationContext, reader, partition);
				}
			}
			return element;
		}
		/// <summary>
		/// Not supported.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.ModelElement CreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.Partition partition) {
			// Member has no element of its own, so creation only happens on descendant serializers
			// reached through TryCreateInstance.
			throw new System.NotSupportedException();
		}
	#endregion
	#region Private methods
		/// <summary>
		/// Builds a Dictionary of all derived classes keyed by XmlTagNames.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Keys are compared culture-sensitively and case-sensitively, so a tag name that
			// differs only in letter case does not match.
			this.derivedClasses = new Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(StringComparer.CurrentCulture);
			// Starts from Member's own class info and covers every descendant the directory
			// reports, at any depth.
			Microsoft.VisualStudio.Modeling.DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(Member.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = myDomainClass.AllDescendants;
			if (descendants != null) {
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo cci in descendants) {
					Type dcType = cci.ImplementationClass;
					// Abstract classes cannot be instantiated, so they never become targets for
					// element creation.
					if (!dcType.IsAbstract) {
						Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer cciSerializer = serializationContext.Directory.GetSerializer(cci.Id);
						if (cciSerializer != null) {
							string xmlTagName = cciSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName)) {
								// Add throws if two descendants report the same XmlTagName.
								this.derivedClasses.Add(xmlTagName, cci);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Attempts to create an instance of an appropriate DomainClass based on reading a Moniker from the stream.
		/// </summary>
		///<returns>The Moniker instance, or null.</returns>
		///<param name="serializationContext">SerializationContext to be used for serialization.</param>
		///<param name="reader">Reader from which to deserialize.</param>
		///<param name="sourceRolePlayer">RolePlayer for relationship serialized that contains the serialized Moniker.</param>
		///<param name="relDomainClassId">Id for the DomainClass being created.</param>
		///<param name="partition">Partition in which to create new instance.</param>
		public override Microsoft.VisualStudio.Modeling.Moniker TryCreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			// The checks match TryCreateInstance, plus the role player that owns the reference.
			if(serializationContext == null) {
				throw new ArgumentNullException("serializationContext");
			}
			if(reader == null) {
				throw new ArgumentNullException("reader");
			}
			if(sourceRolePlayer == null) {
				throw new ArgumentNullException("sourceRolePlayer");
			}
			if(partition == null) {
				throw new ArgumentNullException("partition");
			}
			Microsoft.VisualStudio.Modeling.Moniker moniker = null;
			// Same guard and lazy-table pattern as TryCreateInstance, but the lookup goes through
			// the moniker table.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == System.Xml.XmlNodeType.Element) {
				string name = reader.LocalName;
				if (derivedClassMonikers == null) {
					this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
				}
				Microsoft.VisualStudio.Modeling.DomainClassInfo monikerClass = null;
				if (derivedClassMonikers.TryGetValue(name, out monikerClass) && monikerClass != null) {
					MemberSerializer actualSerializer = serializationContext.Directory.GetSerializer(monikerClass.Id) as MemberSerializer;
					// The role player and relationship id are passed unchanged to the descendant
					// serializer's CreateMonikerInstance.
					moniker = actualSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
			}
			return moniker;
		}
		/// <summary>
		/// Creates a moniker from the moniker attribute of the current element.
		/// </summary>
		protected override Microsoft.VisualStudio.Modeling.Moniker CreateMonikerInstance(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, System.Xml.XmlReader reader, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Guid relDomainClassId, Microsoft.VisualStudio.Modeling.Partition partition) {
			// The attribute value is unescaped before use. Its name comes from the virtual
			// MonikerAttributeName of the serializer running this method.
			string monikerValue = Microsoft.VisualStudio.Modeling.SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			// A missing or empty attribute records a MissingMoniker message and yields null
			// instead of a moniker.
			if (string.IsNullOrEmpty(monikerValue)) {
				ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// The relationship id must resolve to a DomainRelationshipXmlSerializer; otherwise the
			// cast gives null and the next line throws.
			Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer;
			// The reference is resolved against Member's class id, not the descendant's id, so the
			// target may be any kind of Member.
			Microsoft.VisualStudio.Modeling.Moniker result = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, Member.DomainClassId, monikerValue, partition.Store);
			// Records where the reference came from, so later resolution messages can point at the
			// file and, when known, the line and column.
			result.Location = serializationContext.Location;
			System.Xml.IXmlLineInfo lineInfo = reader as System.Xml.IXmlLineInfo;
			// Line and column are set only when the reader exposes IXmlLineInfo.
			if (lineInfo != null) {
				result.Line = lineInfo.LineNumber;
				result.Column = lineInfo.LinePosition;
			}
			return result;
		}
		/// <summary>
		/// Builds a Dictionary of all derived class monikers keyed by XmlTagNames.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.DomainDataDirectory domainDataDirectory) {
			// Unlike the element table, this has no abstract-class check; only a missing
			// serializer or an empty MonikerTagName keeps a descendant out.
			this.derivedClassMonikers = new Dictionary<string, Microsoft.VisualStudio.Modeling.DomainClassInfo>(StringComparer.CurrentCulture);
			Microsoft.VisualStudio.Modeling.DomainClassInfo myDomainClass = domainDataDirectory.GetDomainClass(Member.DomainClassId);
			System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.VisualStudio.Modeling.DomainClassInfo> descendants = myDomainClass.AllDescendants;
			if (descendants != null) {
				foreach (Microsoft.VisualStudio.Modeling.DomainClassInfo cci in descendants) {
					Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer cciSerializer = serializationContext.Directory.GetSerializer(cci.Id);
					if (cciSerializer != null) {
						string monikerTagName = cciSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName)) {
							// Add throws if two descendants share a MonikerTagName.
							this.derivedClassMonikers.Add(monikerTagName, cci);
						}
					}
				}
			}
		}
		/// <summary>
		/// Reports that a Member cannot be written as a moniker.
		/// </summary>
		public override void WriteMoniker(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.ModelElement sourceRolePlayer, Microsoft.VisualStudio.Modeling.DomainRelationshipXmlSerializer relSerializer) {
			// Nothing is written. The problem is recorded on the context as a message rather than
			// thrown as an exception.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "Member");
		}
		/// <summary>
		/// Not supported.
		/// </summary>
		public override void Write(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer, Microsoft.VisualStudio.Modeling.RootElementSettings rootElementSettings) {
			// Writing happens through descendant serializers, so a direct Write on this serializer
			// is rejected.
			throw new System.NotSupportedException();
		}
		/// <summary>
		/// Writes the properties as attributes of the element.
		/// </summary>
		protected override void WritePropertiesAsAttributes(Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, Microsoft.VisualStudio.Modeling.ModelElement element, global::System.Xml.XmlWriter writer) {
			// Base attributes are written first, so the three modifier attributes always follow
			// them.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			// The element must be a Member; any other element makes the property reads below
			// throw.
			Member member = element as Member;
			if (!serializationContext.Result.Failed) {
				LannoTo.CodeGenerator.AccessModifier accessModifier = member.AccessModifier;
				// The enum is converted to text first, and this conversion can itself record a
				// failure. That is why Failed is checked again before writing.
				string accessModifierText = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, accessModifier);
				// The attribute is written only when WriteOptionalPropertiesWithDefaultValue is
				// set or the text differs ordinally from Public. Reading leaves the property
				// unchanged when the attribute is absent.
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(accessModifierText, "Public") != 0)) {
					writer.WriteAttributeString("accessModifier", accessModifierText);
				}
			}
			if (!serializationContext.Result.Failed) {
				LannoTo.CodeGenerator.MemberModifier inheritanceModifier = member.InheritanceModifier;
				string inheritanceModifierText = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, inheritanceModifier);
				// Here the omitted default text is None.
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(inheritanceModifierText, "None") != 0)) {
					writer.WriteAttributeString("inheritanceModifier", inheritanceModifierText);
				}
			}
			if (!serializationContext.Result.Failed) {
				LannoTo.CodeGenerator.AccessModifier setterAccessModifier = member.SetterAccessModifier;
				string setterAccessModifierText = Microsoft.VisualStudio.Modeling.SerializationUtilities.GetString(serializationContext, setterAccessModifier);
				// As with accessModifier, the text Public is omitted unless optional defaults are
				// requested.
				if (!serializationContext.Result.Failed && (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(setterAccessModifierText, "Public") != 0)) {
					writer.WriteAttributeString("setterAccessModifier", setterAccessModifierText);
				}
			}
		}

		/// <summary>
		/// Builds a path that ends in the Member's Name and is prefixed by the embedding parent's
		/// qualified name. The parent's name comes recursively from that parent's own serializer.
		/// </summary>
		public override string CalculateQualifiedName(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			Member typedElement = element as Member;
			// The element must be a Member, since Name is read through the cast.
			string myMoniker = typedElement.Name;
			string parentQualifier = null;
			// Without an embedding parent, parentQualifier stays null and the first format below
			// is used.
			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(typedElement);
			if (embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				parentQualifier = embeddingSerializer.CalculateQualifiedName(directory, embeddingElement);
			}
			// With no parent qualifier the result is /Name; a fully qualified one is joined as
			// qualifier/Name; any other gets a leading slash. For example, Name Id under a
			// non-qualified Orders gives /Orders/Id.
			if (string.IsNullOrEmpty(parentQualifier))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", myMoniker);
			else if (Microsoft.VisualStudio.Modeling.SimpleMonikerResolver.IsFullyQualified(parentQualifier))
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, myMoniker);
			else
				return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, myMoniker);
		}

		/// <summary>
		/// Member adds nothing of its own to the qualifier; it returns whatever its embedding
		/// parent reports.
		/// </summary>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, Microsoft.VisualStudio.Modeling.ModelElement element)
		{
			if (directory == null)
			{
				throw new ArgumentNullException("directory");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			Member typedElement = element as Member;
			Microsoft.VisualStudio.Modeling.ModelElement embeddingElement = Microsoft.VisualStudio.Modeling.DomainClassInfo.FindEmbeddingElement(typedElement);
			if (embeddingElement != null)
			{
				Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer embeddingSerializer = directory.GetSerializer(embeddingElement.GetDomainClass().Id);
				// Recurses through each parent's serializer until an element without an embedding
				// parent is reached.
				return embeddingSerializer.GetMonikerQualifier(directory, embeddingElement);
			}
			// A Member with no embedding parent has an empty qualifier.
			return string.Empty;
		}

	
	#endregion
	}
}
