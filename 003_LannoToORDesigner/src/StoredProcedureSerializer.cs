namespace LannoTo.ORDesigner
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Xml;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Serializes elements of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
    /// </summary>
    internal class StoredProcedureSerializer : RelatedMethodSerializer
    {
        #region Fields

        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        /// <summary>
        /// The values of these domain property IDs must stay fixed, because identifiers like these
        /// are what elements are matched on when a model is loaded.
        /// </summary>
        public static readonly Guid MethodTypeDomainPropertyId = new Guid("E131412F-47B5-4dcd-BAF0-0420AEC19A06");
        public static readonly Guid MonikerNameDomainPropertyId = new Guid("2DC6BA14-ADA8-4dca-A242-EA3F870E67F3");
        public static readonly Guid MethodSignatureDomainPropertyId = new Guid("5CD586D4-7A93-4074-88DF-2357ED3AFDC3");
        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProcedureSerializer"/> class.
        /// </summary>
        public StoredProcedureSerializer() 
		{
            // The Custom members only forward to their Default counterparts, except CustomRead and
            // CustomWrite, which replace the generated read and write paths.
            this.CustomConstructor();
        }

        /// <summary>
        /// Initializes common aspects of a new instance of the <see cref="StoredProcedureSerializer"/> class.
        /// </summary>
        /// <concurrency>read</concurrency>
        private void DefaultConstructor()
        {
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the qualified name used to represent elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class in a serialized form.
        /// </summary>
        /// <value>
        /// The qualified name used to represent elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class.
        /// </value>
        /// <concurrency>read</concurrency>
        public override string XmlTagName
        {
            get
            {
                return this.CustomXmlTagName;
            }
        }

        private string DefaultXmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "Function";
            }
        }

        /// <summary>
        /// Gets the qualified name used to represent the serialized moniker form of elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class.
        /// </summary>
        /// <value>
        /// The qualified name used to represent the serialized moniker form of elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class.
        /// </value>
        /// <concurrency>read</concurrency>
        public override string MonikerTagName
        {
            get
            {
                return this.CustomMonikerTagName;
            }
        }

        private string DefaultMonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "storedProcedureMoniker";
            }
        }

        /// <summary>
        /// Gets the qualified name used to represent the moniker attribute name of elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class.
        /// </summary>
        /// <value>
        /// The qualified name used to represent the moniker attribute name of elements of the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> class.
        /// </value>
        /// <concurrency>read</concurrency>
        public override string MonikerAttributeName
        {
            get
            {
                return this.CustomMonikerAttributeName;
            }
        }

        private string DefaultMonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                return "MonikerName";
            }
        }

        #endregion // Properties

        #region Read methods

        /// <summary>
        /// Reads serialized instance data for an element of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">
        /// An uninitialized instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> for which serialized property data is loaded.
        /// </param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned before the first XML element to read. Any existing properties and relationships on the element that are not represented in the <paramref name="reader"/> are unchanged.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            this.CustomRead(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads serialized instance data for an element of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">
        /// An uninitialized instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> for which serialized property data is loaded.
        /// </param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned before the first XML element to read. Any existing properties and relationships on the element that are not represented in the <paramref name="reader"/> are unchanged.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Generated read path. It is kept for reference, but Read goes through CustomRead,
            // which does not call it.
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

            this.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // An empty element has no children. Skipping straight to the final Skip avoids reading
            // past the element's own end.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!serializationContext.Result.Failed
                    && !reader.EOF
                    && reader.NodeType == XmlNodeType.Element)
                {
                    // The base class consumes the child elements it recognizes and leaves the
                    // reader on the first one it does not recognize.
                    base.ReadElements(serializationContext, element, reader);
                    if (!serializationContext.Result.Failed
                        && !reader.EOF
                        && reader.NodeType == XmlNodeType.Element)
                    {
                        // Anything the base left behind is reported and skipped, so the loop
                        // always makes progress.
                        ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Reads properties serialized as XML attributes on an element of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">
        /// An uninitialized instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> for which serialized property data is loaded.
        /// </param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned before the first XML element to read. Any existing properties and relationships on the element that are not represented in the <paramref name="reader"/> are unchanged.</param>
        /// <remarks>This method doesn't read elements serialized as XML child elements, nor does it move the reader.</remarks>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads properties serialized as XML attributes on an element of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">
        /// An uninitialized instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> for which serialized property data is loaded.
        /// </param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned before the first XML element to read. Any existing properties and relationships on the element that are not represented in the <paramref name="reader"/> are unchanged.</param>
        /// <remarks>This method doesn't read elements serialized as XML child elements, nor does it move the reader.</remarks>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            StoredProcedure domainElement = element as StoredProcedure;

            if (!serializationContext.Result.Failed)
            {
                // The "dBSProcName" attribute name is shared with
                // DefaultWritePropertiesAsAttributes. Attributes that fail to parse are reported
                // and ignored, not thrown.
                string attr = reader.GetAttribute("dBSProcName");
                if (attr != null)
                {
                    string storedValue;
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(attr), out storedValue))
                    {
                        domainElement.DBSProcName = storedValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "dBSProcName", typeof(string), attr);
                    }
                }
            }

            if (!serializationContext.Result.Failed)
            {
                // The "IsComposable" attribute in the file corresponds to the IsFunction domain
                // property.
                string attr = reader.GetAttribute("IsComposable");
                if (attr != null)
                {
                    bool storedValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(attr), out storedValue))
                    {
                        domainElement.IsFunction = storedValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "IsComposable", typeof(bool), attr);
                    }
                }
            }
        }

        #endregion // Read methods

        #region Creation methods

        /// <summary>
        /// Creates an element instance from serialization data. If the serialization data represents an element that is not exactly of the type managed by the serializer, then TryCreateInstance will find the serializer that matches the serialized data and call TryCreateInstance on it.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned just before the XML element that represents the element being read.</param>
        /// <param name="partition">The <see cref="Partition"/> where the element will be created.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The created element.</returns>
        /// <concurrency>read</concurrency>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return this.CustomTryCreateInstance(serializationContext, reader, partition);
        }

        /// <summary>
        /// Creates an element instance from serialization data. If the serialization data represents an element that is not exactly of the type managed by the serializer, then TryCreateInstance will find the serializer that matches the serialized data and call TryCreateInstance on it.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned just before the XML element that represents the element being read.</param>
        /// <param name="partition">The <see cref="Partition"/> where the element will be created.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The created element.</returns>
        /// <concurrency>read</concurrency>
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

            ModelElement instance = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string readerLocalName = reader.LocalName;
                // An exact tag match creates a StoredProcedure. Any other tag is looked up among
                // the derived classes.
                if (string.Compare(readerLocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    instance = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The derived-class table is built once, on first need, and cached on this
                    // serializer instance.
                    if (this.derivedClasses == null)
                    {
                        this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo xmlSerializableDerivedClass = null;
                    // An unknown tag yields null, and the caller is expected to handle that.
                    if (this.derivedClasses.TryGetValue(readerLocalName, out xmlSerializableDerivedClass) && xmlSerializableDerivedClass != null)
                    {
                        DomainClassXmlSerializer derivedSerializer = (DomainClassXmlSerializer)serializationContext.Directory.GetSerializer(xmlSerializableDerivedClass.Id);
                        // The cast assumes that every serializer registered for a derived class
                        // derives from StoredProcedureSerializer.
                        instance = ((StoredProcedureSerializer)derivedSerializer).CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Creates an instance of the element, using the type-specific constructor of the element type.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned just before the XML element that represents the element being read.</param>
        /// <param name="partition">The <see cref="Partition"/> where the element will be created.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The created element.</returns>
        /// <concurrency>read</concurrency>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return this.CustomCreateInstance(serializationContext, reader, partition);
        }

        /// <summary>
        /// Creates an instance of the element, using the type-specific constructor of the element type.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> positioned just before the XML element that represents the element being read.</param>
        /// <param name="partition">The <see cref="Partition"/> where the element will be created.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The created element.</returns>
        /// <concurrency>read</concurrency>
        private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return new StoredProcedure(partition);
        }

        /// <summary>
        /// Constructs a static lookup table of XML tag names and domain classes deriving from the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> domain class.
        /// This allows for creating an instance of a derived class even when the serialized data represents the base class
        /// or some descendant class that is not directly handled by the serializer that read the base/parent element.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="domainDataDirectory">The <see cref="DomainDataDirectory"/> for the current domain.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="domainDataDirectory"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Tag names are compared with the current culture, the same comparison
            // DefaultTryCreateInstance uses. Add throws if two derived classes share a tag name.
            this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(StoredProcedure.DomainClassId);
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo classInfo in allDerivedClasses)
                {
                    Type implementationClass = classInfo.ImplementationClass;
                    // Abstract classes are left out because no instance of them can be created.
                    if (!implementationClass.IsAbstract)
                    {
                        DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(classInfo.Id);
                        if (classSerializer != null)
                        {
                            string tagName = classSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tagName))
                            {
                                this.derivedClasses.Add(tagName, classInfo);
                            }
                        }
                    }
                }
            }
        }

        #endregion // Creation methods

        #region Moniker serialization methods

        /// <summary>
        /// Creates an instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> from serialization data, based on the XML tag name of the serialized data.
        /// If the serialization data represents an element that is not exactly of the type managed by the serializer,
        /// then TryCreateMonikerInstance will find the serializer that matches the serialized data and call
        /// TryCreateMonikerInstance on it.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> that describes the moniker instance being read.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="relDomainClassId">The domain id of the relationship whose source role player we are monikerizing - used to determine exactly which relationship source role player within the source role player element implementation should be used when generating the serialized output.</param>
        /// <param name="partition">The current partition.</param>
        /// <returns>An instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return this.CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        /// <summary>
        /// Creates an instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> from serialization data, based on the XML tag name of the serialized data.
        /// If the serialization data represents an element that is not exactly of the type managed by the serializer,
        /// then TryCreateMonikerInstance will find the serializer that matches the serialized data and call
        /// TryCreateMonikerInstance on it.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> that describes the moniker instance being read.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="relDomainClassId">The domain id of the relationship whose source role player we are monikerizing - used to determine exactly which relationship source role player within the source role player element implementation should be used when generating the serialized output.</param>
        /// <param name="partition">The current partition.</param>
        /// <returns>An instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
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

            Moniker instance = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string readerLocalName = reader.LocalName;
                // Moniker tags are matched the same way as element tags. The table used here is
                // built separately and includes abstract classes.
                if (string.Compare(readerLocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    instance = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (this.derivedClassMonikers == null)
                    {
                        this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }
                    DomainClassInfo serializableDerivedClass = null;
                    if (this.derivedClassMonikers.TryGetValue(readerLocalName, out serializableDerivedClass) && serializableDerivedClass != null)
                    {
                        StoredProcedureSerializer derivedSerializer = (StoredProcedureSerializer)serializationContext.Directory.GetSerializer(serializableDerivedClass.Id);
                        instance = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Create a Moniker instance and ModelState instance from serialized data.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> that describes the moniker instance being read.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="partition">The current partition.</param>
        /// <returns>An instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return this.CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        /// <summary>
        /// Create a Moniker instance and ModelState instance from serialized data.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="reader">An <see cref="XmlReader"/> that describes the moniker instance being read.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="partition">The current partition.</param>
        /// <returns>An instance of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="reader"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="partition"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // A missing or empty moniker attribute is reported, and null is returned instead of an
            // unresolved reference.
            string attr = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
            if (string.IsNullOrEmpty(attr))
            {
                ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }

            DomainRelationshipXmlSerializer relationshipSerializer = (DomainRelationshipXmlSerializer)serializationContext.Directory.GetSerializer(relDomainClassId);

            // The relationship serializer builds a moniker that is resolved later. Location, line
            // and column are recorded so that resolution errors point back into the file.
            Moniker newMoniker = relationshipSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, StoredProcedure.DomainClassId, attr, partition.Store);
            newMoniker.Location = serializationContext.Location;
            // Line information is only available when the reader implements IXmlLineInfo.
            // Otherwise the moniker keeps its default position.
            IXmlLineInfo readerInfo = reader as IXmlLineInfo;
            if (readerInfo != null)
            {
                newMoniker.Line = readerInfo.LineNumber;
                newMoniker.Column = readerInfo.LinePosition;
            }

            return newMoniker;
        }

        /// <summary>
        /// Constructs a static lookup table of XML tag names and domain classes deriving from the <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> domain class.
        /// This allows for creating an instance of a derived class even when the serialized data represents the base class
        /// or some descendant class that is not directly handled by the serializer that read the base/parent element.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="domainDataDirectory">The <see cref="DomainDataDirectory"/> for the current domain.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="domainDataDirectory"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(StoredProcedure.DomainClassId);
            ReadOnlyCollection<DomainClassInfo> allDerivedClasses = baseClass.AllDescendants;
            if (allDerivedClasses != null)
            {
                foreach (DomainClassInfo classInfo in allDerivedClasses)
                {
                    DomainClassXmlSerializer classSerializer = serializationContext.Directory.GetSerializer(classInfo.Id);
                    if (classSerializer != null)
                    {
                        string tagName = classSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            this.derivedClassMonikers.Add(tagName, classInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes a moniker representing a reference to an instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The element whose moniker should be serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="relSerializer">The <see cref="DomainRelationshipXmlSerializer"/> which will perform moniker resolution.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="relSerializer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            this.CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }

        /// <summary>
        /// Serializes a moniker representing a reference to an instance of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The element whose moniker should be serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <param name="sourceRolePlayer">The source role player for this serialization operation.</param>
        /// <param name="relSerializer">The <see cref="DomainRelationshipXmlSerializer"/> which will perform moniker resolution.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/> or
        /// <paramref name="sourceRolePlayer"/> is <see langword='null'/> or
        /// <paramref name="relSerializer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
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

            // The reference text comes from the relationship serializer, and
            // DefaultCreateMonikerInstance reads it back from the same attribute name.
            string attr = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(MonikerTagName);
            writer.WriteAttributeString(MonikerAttributeName, attr);
            writer.WriteEndElement();
        }

        #endregion // Moniker serialization methods

        #region Write methods

        /// <summary>
        /// Writes serialized XML for an object of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// This includes properties serialized as XML attributes as well as elements serialized as child elements. 
        /// </summary>
        /// <remarks>
        /// This method always writes the full XML tag for this class.
        /// This method uses the XmlTagName property to obtain the qualified tag name to use.
        /// </remarks>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> being serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <param name="rootElementSettings">An instance of the settings that are needed if serializing instances of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> as root elements of a file.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            this.CustomWrite(serializationContext, element, writer, rootElementSettings);
        }

        /// <summary>
        /// Writes serialized XML for an object of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// This includes properties serialized as XML attributes as well as elements serialized as child elements. 
        /// </summary>
        /// <remarks>
        /// This method always writes the full XML tag for this class.
        /// This method uses the XmlTagName property to obtain the qualified tag name to use.
        /// </remarks>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> being serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <param name="rootElementSettings">An instance of the settings that are needed if serializing instances of <see cref="global::LannoTo.ORDesigner.StoredProcedure"/> as root elements of a file.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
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

            // The namespace and "dslVersion" are written only when this element is the root of a
            // file.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            this.WritePropertiesAsAttributes(serializationContext, element, writer);
            if (!serializationContext.Result.Failed)
            {
                base.WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement(); // end of XmlTagName
        }

        /// <summary>
        /// Writes properties serialized as XML attributes for an object of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <remarks>
        /// This method always writes the full XML tag for this class.
        /// This method uses the XmlTagName property to obtain the qualified tag name to use.
        /// </remarks>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> being serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            this.CustomWritePropertiesAsAttributes(serializationContext, element, writer);
        }

        /// <summary>
        /// Writes properties serialized as XML attributes for an object of type <see cref="global::LannoTo.ORDesigner.StoredProcedure"/>.
        /// </summary>
        /// <remarks>
        /// This method always writes the full XML tag for this class.
        /// This method uses the XmlTagName property to obtain the qualified tag name to use.
        /// </remarks>
        /// <param name="serializationContext">The <see cref="SerializationContext"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> being serialized.</param>
        /// <param name="writer">An <see cref="XmlWriter"/> that will be used to write to persistent storage.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serializationContext"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/> or
        /// <paramref name="writer"/> is <see langword='null'/>.
        /// </exception>
        /// <concurrency>read</concurrency>
        private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WritePropertiesAsAttributes(serializationContext, element, writer);

            StoredProcedure domainElement = element as StoredProcedure;
            if (!serializationContext.Result.Failed)
            {
                string storedValue = domainElement.DBSProcName;
                // An empty or null procedure name is not written. The attribute is then absent,
                // and reading leaves the property unchanged.
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(storedValue))
                {
                    writer.WriteAttributeString("dBSProcName", storedValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool storedValue = domainElement.IsFunction;
                // The boolean is always written, even when false, unlike in CustomWrite.
                string serializedValue = SerializationUtilities.GetString<bool>(serializationContext, storedValue);
                if (!serializationContext.Result.Failed)
                {
                    writer.WriteAttributeString("IsComposable", serializedValue);
                }
            }
        }

        #endregion // Write methods

        #region QualifiedName methods

        /// <summary>
        /// Returns the <see cref="QualifiedName"/> that represents the provided <see cref="ModelElement"/> instance.
        /// </summary>
        /// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> for which the <see cref="QualifiedName"/> is to be constructed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="directory"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The <see cref="QualifiedName"/> that represents the provided <see cref="ModelElement"/> instance.</returns>
        /// <concurrency>read</concurrency>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return this.CustomCalculateQualifiedName(directory, element);
        }

        /// <summary>
        /// Returns the <see cref="QualifiedName"/> that represents the provided <see cref="ModelElement"/> instance.
        /// </summary>
        /// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> for which the <see cref="QualifiedName"/> is to be constructed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="directory"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The <see cref="QualifiedName"/> that represents the provided <see cref="ModelElement"/> instance.</returns>
        /// <concurrency>read</concurrency>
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
            StoredProcedure domain_element = element as StoredProcedure;
            // The qualified name is the container's name followed by MonikerName. For example,
            // container "/Model" and MonikerName "GetOrders" give "/Model/GetOrders". With no
            // container the result is "/GetOrders".
            string thisPart = domain_element.MonikerName;
            string container = null;
            ModelElement containerElement = DomainClassInfo.FindEmbeddingElement(domain_element);
            if (containerElement != null)
            {
                DomainClassXmlSerializer serializer2 = directory.GetSerializer(containerElement.GetDomainClass().Id);
                container = serializer2.CalculateQualifiedName(directory, containerElement);
            }

            if (string.IsNullOrEmpty(container))
            {
                return string.Format(CultureInfo.CurrentCulture, "/{0}", new object[] { thisPart });
            }
            // A container name that is already fully qualified is not given another leading slash.
            if (SimpleMonikerResolver.IsFullyQualified(container))
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}/{1}", new object[] { container, thisPart });
            }
            return string.Format(CultureInfo.CurrentCulture, "/{0}/{1}", new object[] { container, thisPart });
        }

        /// <summary>
        /// Returns the <see cref="MonikerResolver"/> string that represents the provided <see cref="ModelElement"/> instance.
        /// </summary>
        /// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> for which the <see cref="MonikerResolver"/> string is to be constructed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="directory"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The <see cref="MonikerResolver"/> string that represents the provided <see cref="ModelElement"/> instance.</returns>
        /// <concurrency>read</concurrency>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return this.CustomGetMonikerQualifier(directory, element);
        }

        /// <summary>
        /// Returns the <see cref="MonikerResolver"/> string that represents the provided <see cref="ModelElement"/> instance.
        /// </summary>
        /// <param name="directory">The <see cref="DomainXmlSerializerDirectory"/> for this serialization operation.</param>
        /// <param name="element">The <see cref="ModelElement"/> for which the <see cref="MonikerResolver"/> string is to be constructed.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="directory"/> is <see langword='null'/> or
        /// <paramref name="element"/> is <see langword='null'/>.
        /// </exception>
        /// <returns>The <see cref="MonikerResolver"/> string that represents the provided <see cref="ModelElement"/> instance.</returns>
        /// <concurrency>read</concurrency>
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
            StoredProcedure domain_element = element as StoredProcedure;
            // The qualifier is inherited from the embedding element. An element with no container
            // gets an empty qualifier.
            ModelElement containerElement = DomainClassInfo.FindEmbeddingElement(domain_element);
            if (containerElement != null)
            {
                DomainClassXmlSerializer serializer = directory.GetSerializer(containerElement.GetDomainClass().Id);
                return serializer.GetMonikerQualifier(directory, containerElement);
            }
            return string.Empty;
        }

        #endregion // QualifiedName methods

        #region Custom methods

        private void CustomConstructor()
        {
            this.DefaultConstructor();
        }

        private string CustomXmlTagName
        {
            get
            {
                return this.DefaultXmlTagName;
            }
        }

        private string CustomMonikerTagName
        {
            get
            {
                return this.DefaultMonikerTagName;
            }
        }

        private string CustomMonikerAttributeName
        {
            get
            {
                return this.DefaultMonikerAttributeName;
            }
        }

        /// <summary>
        /// Reads the mapping-file form of a Function element. The attributes are read by hand here,
        /// and DefaultRead and DefaultReadPropertiesFromAttributes are not called. So the
        /// "dBSProcName" attribute is never consulted on load. The stored procedure name comes only
        /// from "Name", and the method name comes from "Method".
        /// </summary>
        private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            StoredProcedure domainElement = (StoredProcedure)element;
            // Attributes are applied in a fixed order. Name must be set from "Method" before the
            // children are read, because the "Return" case builds the return parameter's name from
            // it.
            string attr = reader.GetAttribute("Method");
            if (!string.IsNullOrEmpty(attr))
            {
                domainElement.Name = attr;
            }
            attr = reader.GetAttribute("Name");
            if (!string.IsNullOrEmpty(attr))
            {
                domainElement.DBSProcName = attr;
            }
            attr = reader.GetAttribute("IsComposable");
            if (!string.IsNullOrEmpty(attr))
            {
                // Convert.ToBoolean accepts only "True" or "False", in any case and with
                // surrounding whitespace. Any other text, such as "1", throws instead of being
                // reported through the serialization messages.
                domainElement.IsFunction = Convert.ToBoolean(attr);
            }
            attr = reader.GetAttribute("Id");
            if (!string.IsNullOrEmpty(attr))
            {
                domainElement.FunctionId = attr;
            }
            attr = reader.GetAttribute("HasMultipleResults");
            if (!string.IsNullOrEmpty(attr))
            {
                domainElement.HasMultipleResults = Convert.ToBoolean(attr);
            }
            attr = reader.GetAttribute("Modifier");
            if (!string.IsNullOrEmpty(attr))
            {
                // Enum.Parse here is case-sensitive and throws on an unknown name, which aborts
                // the whole load instead of skipping the attribute.
                domainElement.InheritanceModifier = (LannoTo.CodeGenerator.MemberModifier)Enum.Parse(typeof(LannoTo.CodeGenerator.MemberModifier), attr);
            }
            attr = reader.GetAttribute("AccessModifier");
            if (!string.IsNullOrEmpty(attr))
            {
                domainElement.AccessModifier = (LannoTo.CodeGenerator.AccessModifier)Enum.Parse(typeof(LannoTo.CodeGenerator.AccessModifier), attr);
            }

            // An empty Function element has no children to walk. The final Skip below still moves
            // the reader past it.
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                // Each case must leave the reader on the next sibling or on the parent's end tag.
                // Otherwise the loop either exits early or reads the same node again. That is why
                // every branch ends in a Read or a Skip.
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Parameter":
                            {
                                DomainClassXmlSerializer parameterSerializer = serializationContext.Directory.GetSerializer(MethodParameter.DomainClassId);
                                // TryCreateInstance returns null when the reader is not on an
                                // element whose tag matches the parameter serializer, and the
                                // result is passed on to Read without a check.
                                MethodParameter parameter = parameterSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as MethodParameter;
                                parameterSerializer.Read(serializationContext, parameter, reader);
                                domainElement.MethodParameters.Add(parameter);
                                break;
                            }
                        case "Return":
                            {
                                // A "Return" element means a scalar result. The return value is
                                // stored as an extra MethodParameter with Direction ReturnValue,
                                // and CustomWrite separates it out again on save. For a method
                                // named "GetTotal" the parameter is named "GetTotal_ReturnValue".
                                domainElement.IsScalar = true;
                                // The return parameter is created in the store directly, not
                                // through the parameter serializer. Only DbType and Type are read
                                // from the element; any other attributes on it are ignored.
                                MethodParameter returnParameter = new MethodParameter(element.Store, null);
                                returnParameter.Direction = LannoTo.CodeGenerator.ParameterDirection.ReturnValue;
                                returnParameter.Name = domainElement.Name + "_ReturnValue";
                                if (reader.GetAttribute("DbType") != null)
                                {
                                    returnParameter.DBType = reader.GetAttribute("DbType");
                                }
                                if (reader.GetAttribute("Type") != null)
                                {
                                    returnParameter.CLRType = reader.GetAttribute("Type");
                                }
                                domainElement.MethodParameters.Add(returnParameter);
                                // Return has no children that matter, so the whole element is
                                // skipped to reach the next sibling.
                                SerializationUtilities.Skip(reader);
                                break;
                            }
                        case "ElementType":
                            {
                                // IdRef points to an entity DataClass that already exists in the
                                // DataContext. It is resolved by a linear match on DataClassID. If
                                // no class matches, DataClass ends up null, and the procedure is
                                // then saved with a "Return" element instead.
                                string idRef = reader.GetAttribute("IdRef");
                                DataClass dataClass = null;
                                if (!string.IsNullOrEmpty(idRef))
                                {
                                    // The match only works if the DataContext's entity classes are
                                    // loaded before this Function element. The file order has to
                                    // keep classes ahead of functions.
                                    foreach (DataClass item in domainElement.DataContext.DataClasses.Items)
                                    {
                                        if (idRef == item.DataClassID)
                                        {
                                            dataClass = item;
                                            break;
                                        }
                                    }
                                    SerializationUtilities.Skip(reader);
                                }
                                else
                                {
                                    // Without an IdRef, the element describes an anonymous result
                                    // shape. A non-entity DataClass is created to hold its Column
                                    // children. IsEntityClass is set to false so that CustomWrite
                                    // writes it inline again and does not write an IdRef.
                                    dataClass = new DataClass(element.Partition)
                                    {
                                        Name = reader.GetAttribute("Name"),
                                        IsEntityClass = false,
                                        DataContext = domainElement.DataContext
                                    };
                                    domainElement.DataClass = dataClass;
                                    // SkipToFirstChild moves into the children. If the reader is
                                    // still named "ElementType" afterwards, there are no Column
                                    // children, and the loop is skipped.
                                    SerializationUtilities.SkipToFirstChild(reader);
                                    if (reader.Name != "ElementType")
                                    {
                                        while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                                        {
                                            if (reader.Name == "Column")
                                            {
                                                // Each Column becomes a MemberProperty. It is added
                                                // to the class before it is read, so the property
                                                // already has its owner while its own serializer
                                                // runs.
                                                DomainClassXmlSerializer propertySerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
                                                MemberProperty property = new MemberProperty(element.Partition);
                                                dataClass.MemberProperty.Add(property);
                                                propertySerializer.Read(serializationContext, property, reader);
                                            }
                                            else
                                            {
                                                // Children other than Column are skipped so the loop
                                                // keeps moving forward.
                                                SerializationUtilities.Skip(reader);
                                            }
                                        }
                                    }
                                    // Steps past the ElementType end tag, or past the element
                                    // itself if it had no children, so the outer loop sees the
                                    // next sibling.
                                    SerializationUtilities.Skip(reader);
                                }
                                // Assigned again after both branches so that an IdRef lookup
                                // result, including null, replaces any earlier DataClass.
                                domainElement.DataClass = dataClass;
                                break;
                            }
                        // Unknown child elements are skipped silently, not reported as unexpected.
                        default:
                            SerializationUtilities.Skip(reader);
                            break;
                    }
                }
            }
            // Consumes the Function end tag, or the empty element, so the caller's reader is left
            // on the next sibling.
            SerializationUtilities.Skip(reader);
        }

        private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            this.DefaultReadPropertiesFromAttributes(serializationContext, element, reader);
        }

        private ModelElement CustomTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return this.DefaultTryCreateInstance(serializationContext, reader, partition);
        }

        private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return this.DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        private ModelElement CustomCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return this.DefaultCreateInstance(serializationContext, reader, partition);
        }

        private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            this.DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }

        /// <summary>
        /// Writes the mapping-file form by hand and bypasses DefaultWrite. No schema namespace or
        /// "dslVersion" attribute is emitted, and the base class's WriteElements is not called.
        /// Whatever CustomRead expects to find must be written here, and in the same attribute
        /// names.
        /// </summary>
        private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            StoredProcedure domainElement = (StoredProcedure)element;
            writer.WriteStartElement(this.XmlTagName);
            if (!string.IsNullOrEmpty(domainElement.FunctionId))
            {
                writer.WriteAttributeString("Id", domainElement.FunctionId);
            }
            // "Name" and "Method" are always written, even when empty. CustomRead only assigns
            // them when they are non-empty, so an empty value round-trips as "leave the default".
            writer.WriteAttributeString("Name", domainElement.DBSProcName);
            writer.WriteAttributeString("Method", domainElement.Name);
            // IsComposable and HasMultipleResults are written only when true, and the modifiers
            // only when they differ from Public and None. On load, a missing attribute leaves the
            // element's current value in place. Round-trips are therefore exact only if those
            // values are the defaults of a new StoredProcedure.
            if (domainElement.IsFunction)
            {
                writer.WriteAttributeString("IsComposable", "true");
            }
            if (domainElement.HasMultipleResults)
            {
                writer.WriteAttributeString("HasMultipleResults", "true");
            }
            if (domainElement.AccessModifier != LannoTo.CodeGenerator.AccessModifier.Public)
            {
                // Enum names are written with ToString(). CustomRead parses them back with
                // case-sensitive Enum.Parse, so renaming an enum member breaks files that were
                // already saved.
                writer.WriteAttributeString("AccessModifier", domainElement.AccessModifier.ToString());
            }
            if (domainElement.InheritanceModifier != LannoTo.CodeGenerator.MemberModifier.None)
            {
                writer.WriteAttributeString("Modifier", domainElement.InheritanceModifier.ToString());
            }

            DomainClassXmlSerializer parameterSerializer = serializationContext.Directory.GetSerializer(MethodParameter.DomainClassId);
            // Ordinary parameters are written before any Return or ElementType element. CustomRead
            // accepts either order, but this keeps the output stable.
            foreach (MethodParameter parameter in domainElement.MethodParameters)
            {
                if (parameter.Direction != LannoTo.CodeGenerator.ParameterDirection.ReturnValue)
                {
                    parameterSerializer.Write(serializationContext, parameter, writer);
                }
            }

            // Only the first ReturnValue parameter produces output, because both branches end with
            // break. Any further return parameters are not saved.
            foreach (MethodParameter parameter in domainElement.MethodParameters)
            {
                if (parameter.Direction == LannoTo.CodeGenerator.ParameterDirection.ReturnValue)
                {
                    DataClass dataClass = domainElement.DataClass;
                    // With no DataClass the procedure is scalar, and the return parameter's CLR
                    // and DB types are written as a "Return" element. On load, that element sets
                    // IsScalar and rebuilds the return parameter.
                    if (dataClass == null)
                    {
                        writer.WriteStartElement("Return");
                        writer.WriteAttributeString("Type", parameter.CLRType);
                        if (!string.IsNullOrEmpty(parameter.DBType))
                        {
                            writer.WriteAttributeString("DbType", parameter.DBType);
                        }
                        writer.WriteEndElement();
                        break;
                    }

                    // With a DataClass, the result shape is written as "ElementType". A non-entity
                    // class is written inline with its name and Column children. An entity class
                    // is written only as an IdRef to its DataClassID. On load, that ID must match
                    // a DataClass in the same DataContext.
                    writer.WriteStartElement("ElementType");
                    if (!dataClass.IsEntityClass)
                    {
                        writer.WriteAttributeString("Name", dataClass.Name);
                        DomainClassXmlSerializer propertySerializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);
                        foreach (MemberProperty property in dataClass.MemberProperty)
                        {
                            propertySerializer.Write(serializationContext, property, writer);
                        }
                    }
                    else
                    {
                        writer.WriteAttributeString("IdRef", dataClass.DataClassID);
                    }
                    writer.WriteEndElement();
                    break;
                }
            }
            writer.WriteEndElement();
        }

        private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            this.DefaultWritePropertiesAsAttributes(serializationContext, element, writer);
        }

        private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return this.DefaultCalculateQualifiedName(directory, element);
        }

        private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return this.DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return this.DefaultGetMonikerQualifier(directory, element);
        }

        #endregion // Custom methods
    }
}
