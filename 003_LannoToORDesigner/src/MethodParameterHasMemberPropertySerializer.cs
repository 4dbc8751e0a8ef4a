using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// ORDesignerSerializationBehavior MethodParameterHasMemberPropertySerializer domain relationship serializer.
	/// </summary>
	public class MethodParameterHasMemberPropertySerializer : DomainRelationshipXmlSerializer
	{
		#region Fields

		/// <summary>
		/// Lookup table of derived classes by their XmlTagName
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table of derived classes by their MonikerTagName
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;
		#endregion

		#region Constructor

		/// <summary>
		/// MethodParameterHasMemberPropertySerializer Constructor
		/// </summary>
		public MethodParameterHasMemberPropertySerializer()
		{
		}
		#endregion

		#region Properties

        /// <summary>
        /// Name used to serialize this domain relationship instances
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "methodParameterHasMemberProperty";
            }
        }

        /// <summary>
        /// Name used to serialize moniker form of this domain relationship instances
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Name used to serialize moniker attribute for the target markup tag.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region Serializer Methods

        #region Read
        /// <summary>
        /// Read Domain Relationship instance in Xml
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement. Because ElementLink derives from ModelElement, so we can make Element as ElementLink</param>
        /// <param name="reader">XmlReader</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Read expects the reader on this relationship's own start tag, and it always leaves
            // the reader past that element through the final Skip, even on failure, so the caller
            // can continue with the next sibling.
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (element == null) throw new System.ArgumentNullException("element");
            if (reader == null) throw new System.ArgumentNullException("reader");

            // Attributes are read before any child is consumed, because the reader is still on the
            // start tag here. This serializer reads no attributes, but an override that fails here
            // stops all child reading for this element.
            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            if (!serializationContext.Result.Failed)
            {
                // An empty element has no child to name the member property. The link is then
                // reported as dangling rather than created with only its method parameter end.
                if (!reader.IsEmptyElement)
                {
                    // Move to first child element.
                    SerializationUtilities.SkipToFirstChild(reader);

                    // Read the target role players (By design there are no source roles for embedding relationships)
                    this.ReadTargetRolePlayer(serializationContext, element, reader);

                    // Read nested elements and target role players
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // After the target role player, any further elements are passed to
                        // ReadElements. Here that reads nothing, so every remaining child element
                        // is reported as unexpected and skipped one at a time, and the loop keeps
                        // the reader moving until the end tag.
                        this.ReadElements(serializationContext, element, reader);
                        if (!serializationContext.Result.Failed)
                        {
                            // This check matters only when an override of ReadElements stops on an
                            // element it does not know. Without the skip, the loop would see the
                            // same element again and never end.
                            if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                            {
                                ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                                SerializationUtilities.Skip(reader);
                            }
                        }
                    }
                }
                else
                {
                    // Dangling relationship
                    ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "MethodParameterHasMemberProperty");
                }
            }

            // Skip to next sibling element, if we are in one.
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Package up reading target (to) role player into a separate method
        /// This method should be called before reading any elements
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement (which should be an ElementLink for Domain Relationships)</param>
        /// <param name="reader">XmlReader</param>
        protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // The caller must position the reader on the first child of the relationship element.
            // Unrecognised elements before the reference are reported and skipped until one yields
            // a moniker, so the reference need not be the first child.
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (element == null) throw new System.ArgumentNullException("element");
            if (reader == null) throw new System.ArgumentNullException("reader");

            Moniker moniker = null;

            // The moniker is resolved through the MemberProperty serializer, not this one, because
            // the child element names the member property that this link points to.
            for (DomainClassXmlSerializer domainClassXmlSerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
                    !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element; )
            {
                // The cast requires element to be a MethodParameterHasMemberProperty; any other
                // link type throws InvalidCastException here. Its MethodParameter is passed as the
                // source role player so that a relative reference is resolved against the
                // parameter's position in the model.
                moniker = domainClassXmlSerializer.TryCreateMonikerInstance(serializationContext, reader, ((MethodParameterHasMemberProperty)(element)).MethodParameter, MethodParameterHasMemberProperty.DomainClassId, element.Partition);
                if (moniker != null)
                {
                    // Only a moniker is recorded for the member property end. The real property is
                    // bound later when monikers are resolved, so a reference to a property defined
                    // further on in the file still works.
                    DomainRoleInfo.SetRolePlayerMoniker(element as ElementLink, MethodParameterHasMemberProperty.MemberPropertyDomainRoleId, moniker);
					// The reference element is skipped after use so the reader lands on the next
					// sibling, where Read's loop picks up anything that follows. Only the first
					// matching reference is used.
					SerializationUtilities.Skip(reader);
					break;
                }
                else
                {
                    // A child that is not a member property reference gets a warning and is
                    // skipped, and the search goes on with the next sibling.
                    ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                    SerializationUtilities.Skip(reader);
                }

            }

            // No usable reference was found, either because there were no elements left or because
            // reading failed. In either case the link has no member property end, and the message
            // records it as dangling.
            if (moniker == null)
            {
                ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "MethodParameterHasMemberProperty");
            }
        }

        /// <summary>
        /// Read properties in xml attributes
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement (which should be an ElementLink for a Domain Relationship)</param>
        /// <param name="reader">XmlReader</param>
        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
        }

        /// <summary>
        /// Read nested elements
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement (which should be an ElementLink for a Domain Relationship)</param>
        /// <param name="reader">XmlReader</param>
        protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
        }
        #endregion

        #region CreateInstance
        /// <summary>
        /// Create ElementLink (Domain Relationship Instance)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition</param>
        /// <returns>ModelElement. Which can be safely cast to ElementLink for Domain Relationships</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (reader == null) throw new System.ArgumentNullException("reader");
            if (partition == null) throw new System.ArgumentNullException("partition");

            return InternalTryCreateInstance(serializationContext, reader, partition, false);
        }

        /// <summary>
        /// Create derived ElementLink (Domain Relationship Instance)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition</param>
        /// <returns>ElementLink (Domain Relationship Instance)</returns>
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (reader == null) throw new System.ArgumentNullException("reader");
            if (partition == null) throw new System.ArgumentNullException("partition");

            return InternalTryCreateInstance(serializationContext, reader, partition, true) as ElementLink;
        }

        /// <summary>
        /// Get the type of element we should create
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition</param>
        /// <param name="derivedTypesOnly">Flag whether we should get an instance of a derived type or an instance that matches this serializer</param>
        /// <returns>ElementLink (Domain Relationship Instance)</returns>
        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
        {
            ModelElement element = null;
            if (!serializationContext.Result.Failed)
            {
                if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.LocalName;

                    // The tag must match exactly, in the current culture's comparison. A
                    // derived-only request never creates this exact type, so a subclass serializer
                    // calling through here cannot recurse back into itself.
                    if (!derivedTypesOnly && string.Compare(name, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                    {
                        element = this.CreateInstance(serializationContext, reader, partition);
                    }
                    else
                    {
                        // First time we've been here, need to construct the table
                        if (derivedClasses == null)
                        {
                            // The table is built lazily on first need and then kept for the life
                            // of this serializer instance. Relationship types added to the domain
                            // data directory later are not seen.
                            this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                        }

                        // Look for a possible derived type
                        DomainClassInfo domainClass = null;
                        // An unknown tag gives a null result, not an error, so the caller can try
                        // other serializers.
                        if (derivedClasses.TryGetValue(name, out domainClass) && domainClass != null)
                        {
                            // The descendant's serializer is assumed to derive from this class. If
                            // it does not, the as cast gives null and the next line throws
                            // NullReferenceException.
                            MethodParameterHasMemberPropertySerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as MethodParameterHasMemberPropertySerializer;
                            element = xmlSerializer.CreateInstance(serializationContext, reader, partition);
                        }
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Create Instance (Domain Relationship Instance)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="partition">Partition</param>
        /// <returns>ModelElement. Which can be safely cast to ElementLink for Domain Relationships</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Both role players start as placeholders. The method parameter end is filled in by
            // the caller that owns the link, and the member property end by ReadTargetRolePlayer
            // through a moniker.
            return new MethodParameterHasMemberProperty(partition, 
                new RoleAssignment[] {
                    RoleAssignment.CreatePlaceholderRoleAssignment(MethodParameterHasMemberProperty.MethodParameterDomainRoleId),
                    RoleAssignment.CreatePlaceholderRoleAssignment(MethodParameterHasMemberProperty.MemberPropertyDomainRoleId),
                });
        }

        /// <summary>
        /// The Serializer caches some things to make sure it is as performant as possible
        /// This method fills in the values for those caches
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="domainDataDirectory">DomainDataDirectory</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MethodParameterHasMemberProperty.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClass in allDescendants)
                {
                    // We only care about the concrete classes
                    Type implementationClass = derivedClass.ImplementationClass;
                    // Abstract descendants cannot be instantiated, so they are left out of the tag
                    // table.
                    if (!implementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer dcSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (dcSerializer != null)
                        {
                            // We use the XmlTagName to determine which serializer should be used
                            string name = dcSerializer.XmlTagName;
                            // Serializers without a tag name cannot be chosen by tag and are left
                            // out. Two descendants with the same tag make Add throw
                            // ArgumentException when the table is built.
                            if (!string.IsNullOrEmpty(name))
                            {
                                derivedClasses.Add(name, derivedClass);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Create and Write Moniker

        /// <summary>
        /// Create Moniker instance
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="sourceRolePlayer">ModelElement</param>
        /// <param name="relDomainClassId">Guid</param>
        /// <param name="partition">Partition</param>
        /// <returns>Moniker</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (reader == null) throw new System.ArgumentNullException("reader");
            if (sourceRolePlayer == null) throw new System.ArgumentNullException("sourceRolePlayer");
            if (partition == null) throw new System.ArgumentNullException("partition");

            Moniker moniker = null;

            if (!serializationContext.Result.Failed)
            {
                if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.LocalName;

                    // MonikerTagName is empty, and an element's LocalName is never empty, so this
                    // branch never matches here. That keeps the unsupported CreateMonikerInstance
                    // from being reached on this class, and lookup always falls through to derived
                    // types.
                    if (string.Compare(name, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                    {
                        moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                    else
                    {
                        // First time we've been here, need to construct the table
                        if (derivedClassMonikers == null)
                        {
                            // Unlike the creation table, this one does not filter out abstract
                            // classes, since a moniker only references an element and never
                            // instantiates it.
                            this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                        }

                        // Look for a possible derived type
                        DomainClassInfo domainClass = null;
                        if (derivedClassMonikers.TryGetValue(name, out domainClass) && domainClass != null)
                        {
                            MethodParameterHasMemberPropertySerializer xmlSerializer = serializationContext.Directory.GetSerializer(domainClass.Id) as MethodParameterHasMemberPropertySerializer;
                            // If the descendant's serializer does not override
                            // CreateMonikerInstance, this call throws NotSupportedException.
                            moniker = xmlSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                        }
                    }
                }
            }

            return moniker;
        }

        /// <summary>
        /// Create Moniker instance (not supported)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">XmlReader</param>
        /// <param name="sourceRolePlayer">ModelElement</param>
        /// <param name="relDomainClassId">Guid</param>
        /// <param name="partition">Partition</param>
        /// <returns>Moniker</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // Links of this relationship are never referenced by moniker, so there is no moniker
            // form to read.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The Serializer caches some things to make sure it is as performant as possible
        /// This method fills in the values for those caches
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="domainDataDirectory">DomainDataDirectory</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MethodParameterHasMemberProperty.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedClass in allDescendants)
                {
                    DomainClassXmlSerializer dcSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (dcSerializer != null)
                    {
                        // We use the MonikerTagName to determine which serializer should be used
                        string name = dcSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(name))
                        {
                            derivedClassMonikers.Add(name, derivedClass);
                        }
                    }
                }
            }
        }
        #endregion

        #region Write

        /// <summary>
        /// Write out as moniker (not supported for this relationship)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ElementLink for Domain Relationship</param>
        /// <param name="writer">XmlWriter</param>
        /// <param name="sourceRolePlayer">ModelElement</param>
        /// <param name="relSerializer">DomainRelationshipXmlSerializer</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
			// This reports an error through the serialization context instead of throwing, and
			// writes nothing to the writer.
			ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "MethodParameterHasMemberProperty");
        }

        /// <summary>
        /// Write Domain Relationship instance as Xml
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ElementLink. Passed in ModelElement should only be an ElementLink for Domain Relationship</param>
        /// <param name="writer">XmlWriter</param>
        /// <param name="rootElementSettings">RootElementSettings. Whether we are serializing as root element and other settings</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            // Writing is not supported. Any save path that reaches this serializer for a link
            // throws.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Attribute Properties written out as attributes
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement. Passed in ModelElement should only be an ElementLink for Domain Relationship</param>
        /// <param name="writer">XmlWriter</param>
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
        }

        /// <summary>
        /// Write nested elements
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">ModelElement. Passed in ModelElement should only be an ElementLink for Domain Relationship</param>
        /// <param name="writer">XmlWriter</param>
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
        }
        #endregion

        #region Getting Qualified names, monikers, etc
        /// <summary>
        /// Calculate the qualified name for a container in the domain tree.
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory</param>
        /// <param name="element">ModelElement which should be the target role player elementLink of this relationship</param>
        /// <returns>string</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null) throw new System.ArgumentNullException("directory");
            if (element == null) throw new System.ArgumentNullException("element");

            // Both qualified name and qualifier are taken from the method parameter end, so the
            // link shares its parameter's position in the tree. An element of another type makes
            // the as cast null and throws on the next line.
            MethodParameterHasMemberProperty hasMemberProperty = element as MethodParameterHasMemberProperty;
            ModelElement target = hasMemberProperty.MethodParameter;
            if (target != null)
            {
                DomainClassXmlSerializer targetContainerSerializer = directory.GetSerializer(target.GetDomainClass().Id);
                return targetContainerSerializer.CalculateQualifiedName(directory, target);
            }

            // A link whose method parameter end is not yet set has no name and no qualifier.
            return string.Empty;
        }

        /// <summary>
        /// Determine the qualifier for a ModelElement derived from the domain tree. For me it is the markup for the parent element
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory</param>
        /// <param name="element">ModelElement which should be the target role player elementLink of this relationship</param>
        /// <returns>string</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null) throw new System.ArgumentNullException("directory");
            if (element == null) throw new System.ArgumentNullException("element");

            MethodParameterHasMemberProperty hasMemberProperty = element as MethodParameterHasMemberProperty;
            ModelElement target = hasMemberProperty.MethodParameter;
            if (target != null)
            {
                DomainClassXmlSerializer targetContainerSerializer = directory.GetSerializer(target.GetDomainClass().Id);
                return targetContainerSerializer.GetMonikerQualifier(directory, target);
            }

            return string.Empty;
        }

        /// <summary>
        /// Create a moniker from domainRole reference
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="sourceElement">ModelElement that the href attribute in the model is hanging off of</param>
        /// <param name="domainClassId">The domain class Id of the element the moniker should point to</param>
        /// <param name="monikerString">The string value in the model used to calculate the moniker</param>
        /// <param name="store">Store where the resulting moniker should live</param>
        /// <returns>Moniker or null if this serializer could not resolver the provided moniker for this domain class</returns>
        public override Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store)
        {
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (sourceElement == null) throw new System.ArgumentNullException("sourceElement");
            // An empty moniker string is rejected with the same exception type as a null one.
            if (string.IsNullOrEmpty(monikerString)) throw new System.ArgumentNullException("monikerString");
            if (store == null) throw new System.ArgumentNullException("store");

            MonikerKey monikerKey = null;

            // Is the monikerString fully qualified?
            if (SimpleMonikerResolver.IsFullyQualified(monikerString))
            {
                // A fully qualified string is used as given. Otherwise it is placed under the
                // source element's qualifier, for example qualifier "A" and string "p" give the
                // key "A/p".
                monikerKey = new MonikerKey(monikerString, MethodParameterHasMemberProperty.DomainClassId, domainClassId, store);
            }
            else
            {
                DomainClassXmlSerializer dcSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                string parentQualifier = dcSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
                monikerKey = new MonikerKey(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, monikerString), MethodParameterHasMemberProperty.DomainClassId, domainClassId, store);
            }

            return new Moniker(monikerKey, store);
        }

        /// <summary>
        /// Serialize a reference to the given target element from the source element
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="sourceElement">ModelElement from where reference is being serialized</param>
        /// <param name="targetElement">ModelElement being referenced</param>
        /// <returns>string</returns>
        public override string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement)
        {
            if (serializationContext == null) throw new System.ArgumentNullException("serializationContext");
            if (sourceElement == null) throw new System.ArgumentNullException("sourceElement");
            if (targetElement == null) throw new System.ArgumentNullException("targetElement");

            // Name of element
            DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetElement.GetDomainClass().Id);
            string name = targetSerializer.CalculateQualifiedName(serializationContext.Directory, targetElement);

            string targetQualifier = targetSerializer.GetMonikerQualifier(serializationContext.Directory, targetElement);
            // When both ends share a qualifier, the qualifier and one separator are stripped to
            // give a shorter relative name. For example "A/p" with qualifier "A" becomes "p". This
            // assumes the name starts with the qualifier followed by a separator; a shorter name
            // makes Substring throw.
            if (!string.IsNullOrEmpty(targetQualifier))
            {
                DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceElement.GetDomainClass().Id);
                string sourceQualifier = sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceElement);
                if (string.Compare(targetQualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
                {
                    string partialName = name.Substring(targetQualifier.Length + 1);
                    // The short form is used only if it cannot be mistaken for a fully qualified
                    // reference when read back through MonikerizeReference.
                    if (!SimpleMonikerResolver.IsFullyQualified(partialName))
                    {
                        name = partialName;
                    }
                }
            }

            return name;
        }
        #endregion
        #endregion

        #region DomainXmlSerializer

        /// <summary>
        /// Flags whether this serializer serializes the Id attribute
        /// </summary>
        public override bool SerializesId
        {
            get
            {
                // Links are rebuilt from their role players when read, so no Id attribute is
                // written or expected.
                return false;
            }
        }
		
		/// <summary>
		/// Flags whether this serializer serializes the target role players in their full form
		/// </summary>
		public override bool UsesFullForm
		{
			get
			{
				// The target role player is stored only as a reference, never as a full nested
				// element. This matches ReadTargetRolePlayer, which only ever creates a moniker.
				return false;
			}
		}
		#endregion
	}
}
