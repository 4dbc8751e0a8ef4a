namespace LannoTo.ORDesigner {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using Microsoft.VisualStudio.Modeling;
    
    
    /// <summary>
    /// Serializer for Document
    /// </summary>
    internal class DocumentSerializer : NamedElementSerializer {
        
        /// <summary>
        /// Lookup table from a derived class's XML tag name to its domain class, built on first use
        /// by TryCreateInstance and then reused for the life of this serializer.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        
        /// <summary>
        /// Lookup table from a derived class's moniker tag name to its domain class, built on first
        /// use by TryCreateMonikerInstance; unlike the table above, abstract descendants are
        /// included.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        
        #region Constructor, Xml Tag info
        /// <summary>
        /// DocumentSerializer Constructor
        /// </summary>
        public DocumentSerializer() {
            // All construction runs through CustomConstructor so that extra setup can be added
            // there without touching the default path.
            this.CustomConstructor();
        }
        
        #region Manually written code
        /// <summary>
        /// Custom constructor code for DocumentSerializer goes here.
        /// </summary>
        /// <remarks>
        /// called from constructor
        /// </remarks>
        private void CustomConstructor() {
            this.DefaultConstructor();
        }
        #endregion
        
        /// <summary>
        /// Default constructor code
        /// </summary>
        private void DefaultConstructor() {
        }
        
        /// <summary>
        /// XML Tag name for this element
        /// </summary>
        public override string XmlTagName {
            get {
                // Every tag and attribute name passes through a Custom layer; overriding it
                // changes the names used both when reading and when writing.
                return this.CustomXmlTagName;
            }
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomXmlTagName code for DocumentSerializer goes here.
        /// </summary>
        private string CustomXmlTagName {
            get {
                return this.DefaultXmlTagName;
            }
        }
        #endregion
        
        /// <summary>
        /// Default XML tag name for this element
        /// </summary>
        private string DefaultXmlTagName {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                // The reader matches this name by exact current-culture comparison, so renaming it
                // makes existing files fall through to the derived-class lookup instead.
                return "Document";
            }
        }
        
        /// <summary>
        /// XML tag name for monikers to elements of this type
        /// </summary>
        public override string MonikerTagName {
            get {
                return this.CustomMonikerTagName;
            }
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomMonikerTagName code for DocumentSerializer goes here.
        /// </summary>
        private string CustomMonikerTagName {
            get {
                return this.DefaultMonikerTagName;
            }
        }
        #endregion
        
        /// <summary>
        /// Default XML tag name for monikers to elements of this type
        /// </summary>
        private string DefaultMonikerTagName {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                // Moniker elements are written and recognised under this tag; it must stay
                // distinct from the tags of derived classes or the lookup tables below would be
                // ambiguous.
                return "DocumentMoniker";
            }
        }
        
        /// <summary>
        /// Moniker property name, e.g. FullName for Class
        /// </summary>
        public override string MonikerAttributeName {
            get {
                return this.CustomMonikerAttributeName;
            }
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomMonikerAttributeName code for DocumentSerializer goes here.
        /// Note that default moniker tag name is "DocumentMoniker".
        /// </summary>
        private string CustomMonikerAttributeName {
            get {
                return this.DefaultMonikerAttributeName;
            }
        }
        #endregion
        
        /// <summary>
        /// Default moniker property name
        /// </summary>
        private string DefaultMonikerAttributeName {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                // The attribute that carries a moniker's reference text, both when writing it in
                // DefaultWriteMoniker and when reading it in DefaultCreateMonikerInstance.
                return "Name";
            }
        }
        #endregion
        
        #region Read
        /// <summary>
        /// Read top-level xml into the element
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            this.CustomRead(serializationContext, element, reader);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomRead code for DocumentSerializer goes here.
        /// </summary>
        private void CustomRead(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            // Read assumes the element is a Document; any other element gives null here and the
            // property assignments below would throw.
            Document document = element as Document;
            // Descends into the Document element first, so the loop below sees its children; no
            // attributes are read on this path.
            SerializationUtilities.SkipToFirstChild(reader);
            // If the serialization context has already failed, nothing is read and the reader is
            // not advanced past this element.
            if (!serializationContext.Result.Failed) {
                // Summary and LongDescription are accepted in any order and may repeat, with the
                // last value winning; the first other child element stops the loop.
                while (!reader.EOF && reader.NodeType == XmlNodeType.Element) {
                    if (reader.LocalName == "Summary") {
                        // ReadElementString takes the element's text as it stands, without the
                        // unescape step used in DefaultReadPropertiesFromElements.
                        document.Summary = reader.ReadElementString("Summary");
                        SerializationUtilities.SkipToNextElement(reader);
                    } else if (reader.LocalName == "LongDescription") {
                        document.LongDescription = reader.ReadElementString("LongDescription");
                        SerializationUtilities.SkipToNextElement(reader);
                    } else {
                        break;
                    }
                }
                // Skips the rest of the Document element, including any unknown children left
                // after the loop broke out.
                SerializationUtilities.Skip(reader);
            }
        }
        #endregion
        
        /// <summary>
        /// Default reading of top-level xml into the element
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        private void DefaultRead(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            
            // An empty element has no children to read, so the child loop is entered only when the
            // element has content.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement) {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                    this.ReadElements(serializationContext, element, reader);
                    // Anything still left after ReadElements is reported as unexpected and
                    // skipped, so each pass of the loop always moves the reader forward.
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                        ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            
            SerializationUtilities.Skip(reader);
        }
        
        /// <summary>
        /// Read properties of this element and its descendants from XML
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            this.CustomReadElements(serializationContext, element, reader);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomReadElements code for DocumentSerializer goes here.
        /// </summary>
        private void CustomReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            this.DefaultReadElements(serializationContext, element, reader);
        }
        #endregion
        
        /// <summary>
        /// Default reading of properties of this element and its descendants from XML
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        private void DefaultReadElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlReader reader) {
            // The base class reads its own elements first, so the reader is already past them when
            // Summary and LongDescription are looked for.
            base.ReadElements(serializationContext, element, reader);
            
            Document instanceOfDocument = element as Document;
            if (!serializationContext.Result.Failed) {
                DocumentSerializer.ReadPropertiesFromElements(serializationContext, instanceOfDocument, reader);
            }
        }
        
        /// <summary>
        /// Read properties of this element from XML
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        private static void ReadPropertiesFromElements(SerializationContext serializationContext, Document element, System.Xml.XmlReader reader) {
            DocumentSerializer.CustomReadPropertiesFromElements(serializationContext, element, reader);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomReadPropertiesFromElements code for DocumentSerializer goes here.
        /// </summary>
        private static void CustomReadPropertiesFromElements(SerializationContext serializationContext, Document element, System.Xml.XmlReader reader) {
            DefaultReadPropertiesFromElements(serializationContext, element, reader);
        }
        #endregion
        
        /// <summary>
        /// Default reading of properties of this element from XML
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="reader">Xml reader</param>
        private static void DefaultReadPropertiesFromElements(SerializationContext serializationContext, Document element, System.Xml.XmlReader reader) {
            // This loop stops at the first element it does not recognise and returns without
            // consuming it, leaving that element for the caller to report.
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                switch (reader.LocalName) {
                    case "Summary":
                        // An empty element is skipped and leaves the property unchanged rather
                        // than setting it to an empty string.
                        if (reader.IsEmptyElement) {
                            SerializationUtilities.Skip(reader);
                        } else {
                            string strSummary = reader.ReadInnerXml();
                            string valueOfSummary;
                            // The raw inner XML is unescaped before conversion; if conversion
                            // fails, the raw text is logged as ignored and the property keeps its
                            // old value.
                            if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(strSummary), out valueOfSummary)) {
                                element.Summary = valueOfSummary;
                            } else {
                                ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Summary", typeof(string), strSummary);
                            }
                            SerializationUtilities.SkipToNextElement(reader);
                        }
                        break;
                    case "LongDescription":
                        if (reader.IsEmptyElement) {
                            SerializationUtilities.Skip(reader);
                        } else {
                            string strLongDescription = reader.ReadInnerXml();
                            string valueOfLongDescription;
                            if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(strLongDescription), out valueOfLongDescription)) {
                                element.LongDescription = valueOfLongDescription;
                            } else {
                                ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "LongDescription", typeof(string), strLongDescription);
                            }
                            SerializationUtilities.SkipToNextElement(reader);
                        }
                        break;
                    default:
                        return;
                }
            }
        }
        #endregion
        
        #region Write
        /// <summary>
        /// Write out this element's properties
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to serialize</param>
        /// <param name="writer">Xml writer</param>
        /// <param name="rootElementSettings">Schema and other information needed for the root element</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings) {
            this.CustomWrite(serializationContext, element, writer, rootElementSettings);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomWrite code for DocumentSerializer goes here.
        /// </summary>
        private void CustomWrite(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings) {
            // Write assumes the element is a Document, and it ignores rootElementSettings, so no
            // namespace or dslVersion attribute is written on this path.
            Document document = element as Document;
            // When both texts are null or empty, no Document element is written at all; on
            // reading, the property values then stay as they were at creation.
            if ( !(string.IsNullOrEmpty(document.Summary))
                || !string.IsNullOrEmpty(document.LongDescription)) {
                // Each non-empty property is written as a child element; XmlWriter escapes the
                // text itself.
                writer.WriteStartElement(this.XmlTagName);
                if( !string.IsNullOrEmpty(document.Summary)) {
                    writer.WriteElementString("Summary", ((Document)element).Summary);
                }
                if (!string.IsNullOrEmpty(document.LongDescription)) {
                    writer.WriteElementString("LongDescription", ((Document)element).LongDescription);
                }
                writer.WriteEndElement();
            }
        }
        #endregion
        
        /// <summary>
        /// Default writing of this element's properties
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to serialize</param>
        /// <param name="writer">Xml writer</param>
        /// <param name="rootElementSettings">Schema and other information needed for the root element</param>
        private void DefaultWrite(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, RootElementSettings rootElementSettings) {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }
            
            // The namespace is applied only when the settings name one; otherwise the element is
            // written with no namespace.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)) {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
            } else {
                writer.WriteStartElement(this.XmlTagName);
            }
            
            if (rootElementSettings != null && rootElementSettings.Version != null) {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            
            if (!serializationContext.Result.Failed) {
                this.WriteElements(serializationContext, element, writer);
            }
            
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Serialize this element in an embedded manner (no root Xml element is written out)
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">Element to serialize</param>
        /// <param name="writer">Xml writer</param>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer) {
            this.CustomWriteElements(serializationContext, element, writer);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomWriteElements code for DocumentSerializer goes here.
        /// </summary>
        private void CustomWriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer) {
            this.DefaultWriteElements(serializationContext, element, writer);
        }
        #endregion
        
        /// <summary>
        /// Default embedded serialization of this element
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">Element to serialize</param>
        /// <param name="writer">Xml writer</param>
        private void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer) {
            base.WriteElements(serializationContext, element, writer);
            
            Document instanceOfDocument = element as Document;
            if (!serializationContext.Result.Failed) {
                DocumentSerializer.WritePropertiesAsElements(serializationContext, instanceOfDocument, writer);
            }
        }
        
        /// <summary>
        /// Write out properties and subelements of this element
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to deserialize to</param>
        /// <param name="writer">Xml writer</param>
        private static void WritePropertiesAsElements(SerializationContext serializationContext, Document element, System.Xml.XmlWriter writer) {
            DocumentSerializer.CustomWritePropertiesAsElements(serializationContext, element, writer);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomWritePropertiesAsElements code for DocumentSerializer goes here.
        /// </summary>
        private static void CustomWritePropertiesAsElements(SerializationContext serializationContext, Document element, System.Xml.XmlWriter writer) {
            DefaultWritePropertiesAsElements(serializationContext, element, writer);
        }
        #endregion
        
        /// <summary>
        /// Default writing of properties of this element as elements
        /// </summary>
        /// <param name="serializationContext">Serialization context</param>
        /// <param name="element">Element to serialize</param>
        /// <param name="writer">Xml writer</param>
        private static void DefaultWritePropertiesAsElements(SerializationContext serializationContext, Document element, System.Xml.XmlWriter writer) {
            if (!serializationContext.Result.Failed) {
                string propValue = element.Summary;
                // Null and empty values are both left out, so when the file is read back such a
                // property is never set from it.
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue)) {
                    writer.WriteElementString("Summary", propValue);
                }
            }
            
            if (!serializationContext.Result.Failed) {
                string propValue = element.LongDescription;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue)) {
                    writer.WriteElementString("LongDescription", propValue);
                }
            }
        }
        #endregion
        
        #region Create/Create Instance
        /// <summary>
        /// Given the xml element name, try to create the model element instance that would be rehydrated by this serializer
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="partition">Partition to create model element in</param>
        /// <param name="reader">Xml reader</param>
        /// <returns>ModelElement</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            return this.CustomTryCreateInstance(serializationContext, reader, partition);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomTryCreateInstance code for DocumentSerializer goes here.
        /// </summary>
        private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            return this.DefaultTryCreateInstance(serializationContext, reader, partition);
        }
        #endregion
        
        /// <summary>
        /// Default attempt to create the model element instance from the xml element name
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="partition">Partition to create model element in</param>
        /// <param name="reader">Xml reader</param>
        /// <returns>ModelElement</returns>
        private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            if (partition == null) {
                throw new ArgumentNullException("partition");
            }
            
            ModelElement result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                string localName = reader.LocalName;
                // An exact tag match creates a Document directly; any other tag is looked up among
                // concrete derived classes.
                if (string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture) == 0) {
                    result = this.CreateInstance(serializationContext, reader, partition);
                } else {
                    if (this.derivedClasses == null) {
                        // The table is built once from the first partition's domain directory and
                        // then reused for every later call.
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    // An unknown tag gives a null result, which tells the caller this serializer
                    // does not handle the element.
                    if (this.derivedClasses.TryGetValue(localName, out derivedClass) && derivedClass != null) {
                        DocumentSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DocumentSerializer;
                        // This assumes every derived class's serializer derives from
                        // DocumentSerializer; otherwise the cast gives null and this call throws.
                        result = derivedSerializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Actually create the model element instance.
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="partition">Partition to create model element in</param>
        /// <param name="reader">Xml reader</param>
        /// <returns>ModelElement</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            return this.CustomCreateInstance(serializationContext, reader, partition);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomCreateInstance code for DocumentSerializer goes here.
        /// </summary>
        private ModelElement CustomCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            return this.DefaultCreateInstance(serializationContext, reader, partition);
        }
        #endregion
        
        /// <summary>
        /// Default creation of the model element instance
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="partition">Partition to create model element in</param>
        /// <param name="reader">Xml reader</param>
        /// <returns>ModelElement</returns>
        private ModelElement DefaultCreateInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, Partition partition) {
            // Creates the element with no property values; Read fills them in afterwards.
            return new Document(partition, new PropertyAssignment[0]);
        }
        
        /// <summary>
        /// Build the lookup table of concrete derived classes by their xml tag names
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="domainDataDirectory">DomainDataDirectory to look up derived classes in</param>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
            // Keys are compared with the current culture, the same comparison TryCreateInstance
            // uses for the tag of this class.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            
            DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Document.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendents = thisClass.AllDescendants;
            if (descendents != null) {
                foreach (DomainClassInfo descendent in descendents) {
                    Type descendentType = descendent.ImplementationClass;
                    // Abstract classes are left out because no instance of them can be created
                    // from XML.
                    if (!descendentType.IsAbstract) {
                        DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(descendent.Id);
                        if (descendentSerializer != null) {
                            string descendentXmlTagName = descendentSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(descendentXmlTagName)) {
                                // Dictionary.Add throws if two concrete descendants share the same
                                // XML tag name.
                                this.derivedClasses.Add(descendentXmlTagName, descendent);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        
        #region Monikers
        #region Moniker Create/Write
        /// <summary>
        /// Given an Xml element name describing a moniker, attempt to build a moniker out of it,
        /// and populate it with a moniker we can resolve using a MonikerResolver. Each serializer is responsible
        /// for knowing how to build it's monikers from the embedding element.
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">Element that plays the source role in the relationship</param>
        /// <param name="relDomainClassId">Id of the relationship between the role players</param>
        /// <param name="partition">Partition to move the element to</param>
        /// <returns>Moniker</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            return this.CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomTryCreateMonikerInstance code for DocumentSerializer goes here.
        /// </summary>
        private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            return this.DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }
        #endregion
        
        /// <summary>
        /// Default attempt to build a moniker from an Xml element describing it
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">Element that plays the source role in the relationship</param>
        /// <param name="relDomainClassId">Id of the relationship between the role players</param>
        /// <param name="partition">Partition to move the element to</param>
        /// <returns>Moniker</returns>
        private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (reader == null) {
                throw new ArgumentNullException("reader");
            }
            if (sourceRolePlayer == null) {
                throw new ArgumentNullException("sourceRolePlayer");
            }
            if (partition == null) {
                throw new ArgumentNullException("partition");
            }
            
            Moniker result = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element) {
                string localName = reader.LocalName;
                // As with elements, the moniker tag of this class is matched before any derived
                // moniker tag is looked up.
                if (string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture) == 0) {
                    result = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                } else {
                    if (this.derivedClassMonikers == null) {
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo derivedClass = null;
                    if (this.derivedClassMonikers.TryGetValue(localName, out derivedClass) && derivedClass != null) {
                        DocumentSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DocumentSerializer;
                        result = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Given a model element and a role player, see if we can create a moniker that would tightly serialize the 
        /// reference to that element.
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">Element we want to serialize a moniker for</param>
        /// <param name="writer">Xml writer</param>
        /// <param name="sourceRolePlayer">Element that plays the reference role we're serializing</param>
        /// <param name="relSerializer">Serializer for the role</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
            this.CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomWriteMoniker code for DocumentSerializer goes here.
        /// </summary>
        private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
            this.DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }
        #endregion
        
        /// <summary>
        /// Default writing of a moniker referencing the element
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="element">Element we want to serialize a moniker for</param>
        /// <param name="writer">Xml writer</param>
        /// <param name="sourceRolePlayer">Element that plays the reference role we're serializing</param>
        /// <param name="relSerializer">Serializer for the role</param>
        private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, System.Xml.XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) {
            if (serializationContext == null) {
                throw new ArgumentNullException("serializationContext");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (writer == null) {
                throw new ArgumentNullException("writer");
            }
            if (sourceRolePlayer == null) {
                throw new ArgumentNullException("sourceRolePlayer");
            }
            if (relSerializer == null) {
                throw new ArgumentNullException("relSerializer");
            }
            
            // The relationship serializer decides the reference text; this method only wraps it in
            // a moniker element with the moniker attribute.
            string serializedReference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            writer.WriteAttributeString(this.MonikerAttributeName, serializedReference);
            writer.WriteEndElement();
        }
        #endregion
        
        #region Create Moniker Instance
        /// <summary>
        /// Create a moniker that would cause this element to be embedded in its parent
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">Element at the source end of this element</param>
        /// <param name="relDomainClassId">Id of the relationship between the role players</param>
        /// <param name="partition">Partition</param>
        /// <returns>Moniker</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            return this.CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomCreateMonikerInstance code for DocumentSerializer goes here.
        /// </summary>
        private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            return this.DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }
        #endregion
        
        /// <summary>
        /// Default creation of a moniker from the moniker attribute
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="reader">Xml reader</param>
        /// <param name="sourceRolePlayer">Element at the source end of this element</param>
        /// <param name="relDomainClassId">Id of the relationship between the role players</param>
        /// <param name="partition">Partition</param>
        /// <returns>Moniker</returns>
        private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, System.Xml.XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) {
            // A missing attribute yields null here, which is reported below as a missing moniker
            // and gives a null result.
            string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
            
            if (string.IsNullOrEmpty(monikerString)) {
                ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            
            // This assumes the relationship id maps to a DomainRelationshipXmlSerializer;
            // otherwise the cast gives null and the next line throws.
            DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
            Moniker result = relSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, Document.DomainClassId, monikerString, partition.Store);
            // The file location and, when the reader supplies line information, the line and
            // column let failures in resolving the moniker be traced back to the source.
            result.Location = serializationContext.Location;
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            if (xmlLineInfo != null) {
                result.Line = xmlLineInfo.LineNumber;
                result.Column = xmlLineInfo.LinePosition;
            }
            return result;
        }
        
        /// <summary>
        /// Build the lookup table of derived classes by their moniker tag names
        /// </summary>
        /// <param name="serializationContext">SerializationContext</param>
        /// <param name="domainDataDirectory">DomainDataDirectory to look up derived classes in</param>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory) {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            
            DomainClassInfo thisClass = domainDataDirectory.GetDomainClass(Document.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> descendents = thisClass.AllDescendants;
            if (descendents != null) {
                foreach (DomainClassInfo descendent in descendents) {
                    DomainClassXmlSerializer descendentSerializer = serializationContext.Directory.GetSerializer(descendent.Id);
                    if (descendentSerializer != null) {
                        string descendentMonikerTagName = descendentSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(descendentMonikerTagName)) {
                            // Add throws if two descendants share a moniker tag name; abstract
                            // classes are included here, unlike in the element table.
                            this.derivedClassMonikers.Add(descendentMonikerTagName, descendent);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        
        #region Qualified names
        /// <summary>
        /// Calculate qualifiedName (tree from the root tightly part of it)
        /// </summary>
        /// <param name="directory">Serializer directory</param>
        /// <param name="element">Element to serialize qualifiedName on</param>
        /// <returns>String</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
            return this.CustomCalculateQualifiedName(directory, element);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom CustomCalculateQualifiedName code for DocumentSerializer goes here.
        /// </summary>
        private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
            return this.DefaultCalculateQualifiedName(directory, element);
        }
        #endregion
        
        /// <summary>
        /// Default calculation of the qualified name
        /// </summary>
        /// <param name="directory">Serializer directory</param>
        /// <param name="element">Element to serialize qualifiedName on</param>
        /// <returns>String</returns>
        private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) {
            if (directory == null) {
                throw new ArgumentNullException("directory");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            
            Document instance = element as Document;
            // The name is the key of the path, so two Documents with the same name in one
            // container produce the same qualified name.
            string key = instance.Name;
            string containerMoniker = null;
            ModelElement container = DomainClassInfo.FindEmbeddingElement(instance);
            if (container != null) {
                DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
                containerMoniker = containerSerializer.CalculateQualifiedName(directory, container);
            }
            // Paths are built from the root down. Example: a container "M" that is not fully
            // qualified plus key "D" gives "/M/D"; with no container moniker the result is "/D".
            if (string.IsNullOrEmpty(containerMoniker)) {
                return string.Format(CultureInfo.CurrentCulture, "/{0}", key);
            } else if (SimpleMonikerResolver.IsFullyQualified(containerMoniker)) {
                // A container moniker that is already fully qualified is used as it stands, so no
                // second leading slash is added.
                return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", containerMoniker, key);
            } else {
                return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", containerMoniker, key);
            }
        }
        
        /// <summary>
        /// Get the tree from the root of the model, not embedded in other elements
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory</param>
        /// <param name="element">Element to serialize</param>
        /// <returns>Moniker qualifier</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
            return this.CustomGetMonikerQualifier(directory, element);
        }
        
        #region Manually written code
        /// <summary>
        /// Custom GetMonikerQualifier code for DocumentSerializer goes here.
        /// </summary>
        private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
            return this.DefaultGetMonikerQualifier(directory, element);
        }
        #endregion
        
        /// <summary>
        /// Default computation of the moniker qualifier
        /// </summary>
        /// <param name="directory">DomainXmlSerializerDirectory</param>
        /// <param name="element">Element to serialize</param>
        /// <returns>Moniker qualifier</returns>
        private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) {
            if (directory == null) {
                throw new ArgumentNullException("directory");
            }
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            
            Document instance = element as Document;
            ModelElement container = DomainClassInfo.FindEmbeddingElement(instance);
            if (container != null) {
                DomainClassXmlSerializer containerSerializer = directory.GetSerializer(container.GetDomainClass().Id);
                return containerSerializer.GetMonikerQualifier(directory, container);
            }
            // An element with no embedding parent has no qualifier.
            return string.Empty;
        }
        #endregion
    }
}
