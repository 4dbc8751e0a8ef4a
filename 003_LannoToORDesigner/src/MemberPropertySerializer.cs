using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LannoTo.CodeGenerator;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{

    /// <summary>
    /// Handles reading and writing instances of Column in xml.
    /// </summary>  
    internal class MemberPropertySerializer : MemberSerializer
    {

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberPropertySerializer"/> class.
        /// </summary>
        public MemberPropertySerializer()
            : base()
        {
            CustomConstructor();
        }

        private void DefaultConstructor()
        {
        }

        #endregion
        #region Default code
        /// <summary>
        /// Gets the xml element name where serialized instances of Column will be found.
        /// </summary>
        /// <value>The xml tag name.</value>
        public override string XmlTagName
        {
            get
            {
                return CustomXmlTagName;
            }
        }

        /// <summary>
        /// The element tag for a serialized column. The derived-class lookups compare tag names
        /// against this value.
        /// </summary>
        private string DefaultXmlTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "Column";
            }
        }

        /// <summary>
        /// Gets the xml element name to be used where serialized instances of Moniker(s)
        /// for instances of Column will be found.
        /// </summary>
        /// <value>The moniker tag name.</value>
        public override string MonikerTagName
        {
            get
            {
                return CustomMonikerTagName;
            }
        }

        /// <summary>
        /// The tag name used for elements that reference a column instead of containing it.
        /// </summary>
        private string DefaultMonikerTagName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "MemberPropertyMoniker";
            }
        }

        /// <summary>
        /// Gets the name of the moniker attribute on an xml element for this type of model element.
        /// </summary>
        /// <value>The moniker attribute name.</value>
        public override string MonikerAttributeName
        {
            get
            {
                return CustomMonikerAttributeName;
            }
        }

        /// <summary>
        /// The attribute on a reference element that holds the reference text.
        /// </summary>
        private string DefaultMonikerAttributeName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return "Name";
            }
        }

        /// <summary>
        /// Reads xml into a new ModelElement instance. This should leave the XmlReader's end element in
        /// the same state as when it started.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to be 
        /// read from xml.</param>
        /// <param name="reader">XmlReader to read model from. It is positioned at this model element's start tag.</param>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            CustomRead(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads attributes, then each child element, reporting and skipping any child that
        /// ReadElements leaves unconsumed. The loop stops on failure, at end of file, or at the
        /// first node that is not an element. The final Skip moves past this element's end tag, so
        /// the reader ends just after the element, as the summary requires.
        /// </summary>
        private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            // An empty element such as <Column ... /> has no children and no end tag, so only the
            // final Skip runs.
            if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    ReadElements(serializationContext, element, reader);
                    // If the reader still sits on an element after ReadElements, nothing claimed
                    // it. Skipping it guarantees progress, so the loop cannot spin on the same
                    // node.
                    if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                        SerializationUtilities.Skip(reader);
                    }
                }
            }
            SerializationUtilities.Skip(reader);
        }

        /// <summary>
        /// Read properties that have been unwound to put in xml attributes.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing properties.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> in which
        /// to write the deserialized properties.</param>
        /// <param name="reader">XmlReader with the Column's XmlReader positioned to read attributes.</param>
        protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            this.CustomReadPropertiesFromAttributes(serializationContext, element, reader);
        }

        /// <summary>
        /// This generated reader maps DbType to Source, while the custom reader above maps DbType
        /// to ServerType. The read path in use goes through CustomReadPropertiesFromAttributes.
        /// Each attribute is read only while no earlier step has failed. A value that does not
        /// parse is reported as ignored and leaves the property unchanged. An absent attribute also
        /// leaves the property unchanged.
        /// </summary>
        private void DefaultReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // This uses the as operator, so a non-MemberProperty element gives null here. The
            // property assignments below would then throw NullReferenceException.
            MemberProperty member = element as MemberProperty;
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("DbType");
                if (value != null)
                {
                    string propertyValue;
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.Source = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "DbType", typeof(string), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("CanBeNull");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.Nullable = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "CanBeNull", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("Type");
                if (value != null)
                {
                    string propertyValue;
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.Type = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Type", typeof(string), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("PrimaryKey");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.PrimaryKey = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "PrimaryKey", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("ServerType");
                if (value != null)
                {
                    string propertyValue;
                    if (SerializationUtilities.TryGetValue<string>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.ServerType = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ServerType", typeof(string), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("TimeStamp");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.TimeStamp = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "TimeStamp", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("Autogenerated");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.Autogenerated = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Autogenerated", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("ReadOnly");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.ReadOnly = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "ReadOnly", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("UpdateCheck");
                if (value != null)
                {
                    global::LannoTo.CodeGenerator.UpdateCheck propertyValue;
                    if (SerializationUtilities.TryGetValue<global::LannoTo.CodeGenerator.UpdateCheck>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.UpdateCheck = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "UpdateCheck", typeof(global::LannoTo.CodeGenerator.UpdateCheck), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("Autosync");
                if (value != null)
                {
                    global::LannoTo.CodeGenerator.AutoSync propertyValue;
                    if (SerializationUtilities.TryGetValue<global::LannoTo.CodeGenerator.AutoSync>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.AutoSync = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "Autosync", typeof(global::LannoTo.CodeGenerator.AutoSync), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("delayLoaded");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.DelayLoaded = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "delayLoaded", typeof(bool), value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = reader.GetAttribute("autoGenerateValidation");
                if (value != null)
                {
                    bool propertyValue;
                    if (SerializationUtilities.TryGetValue<bool>(SerializationUtilities.UnescapeXmlString(value), out propertyValue))
                    {
                        member.AutoGenerateValidation = propertyValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, "autoGenerateValidation", typeof(bool), value);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can deserialize the specified XmlReader.
        /// Used by serializers that support deserializing multiple different xml tags to
        /// create instances of this instance's class.
        /// <para>Default behavior is to assume a class serializes to one kind of xml element, and call
        /// that object's XmlTagName. Override the default if the serializer handles multiple kinds 
        /// of elements.</para>
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">XmlReader to use to test if this serializer can deserialize.
        /// It must not be moved by this method.</param>
        /// <param name="partition">Partition on which this instance will be deserialized.</param>
        /// <returns>A new ModelElement instance, or null on failure to create an instance.</returns>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return CustomTryCreateInstance(serializationContext, reader, partition);
        }

        /// <summary>
        /// Determines whether this instance can deserialize the specified XmlReader.
        /// Used by serializers that support deserializing multiple different xml tags to
        /// create instances of this instance's class.
        /// <para>Default behavior is to assume a class serializes to one kind of xml element, and call
        /// that object's XmlTagName. Override the default if the serializer handles multiple kinds 
        /// of elements.</para>
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">XmlReader to use to test if this serializer can deserialize.
        /// It must not be moved by this method.</param>
        /// <param name="partition">Partition on which this instance will be deserialized.</param>
        /// <returns>A new ModelElement instance, or null on failure to create an instance.</returns>
        private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Returns null, not an exception, when the reader is not on an element or the tag is
            // unknown. The caller treats null as "not mine".
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (partition == null)
                throw new ArgumentNullException("partition");
            ModelElement element = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                string tagName = reader.LocalName;
                // Tag names are compared with the current culture, not ordinally. The
                // derived-class table below uses the same comparer, so both lookups behave alike.
                if (string.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                {
                    element = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    // The table of tag names for derived classes is built once, on first need, and
                    // then cached in this serializer instance.
                    if (derivedClasses == null)
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    DomainClassInfo domainClassInfo = null;
                    if (this.derivedClasses.TryGetValue(tagName, out domainClassInfo) && (domainClassInfo != null))
                    {
                        // Calls CreateInstance on serializer for the derived class.
                        MemberPropertySerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as MemberPropertySerializer;
                        element = serializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// Determines, from xmlReader, whether the correct ModelElement instance to read into exists, and
        /// creates a new instance for model to be read into.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the ModelElement to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.XmlTagName</param>
        /// <param name="partition">Partition on which to create model element instance.</param>
        /// <returns>A new ModelElement instance, or null on failure to create an instance.</returns>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return CustomCreateInstance(serializationContext, reader, partition);
        }

        /// <summary>
        /// Determines, from xmlReader, whether the correct ModelElement instance to read into exists, and
        /// creates a new instance for model to be read into.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the ModelElement to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.XmlTagName</param>
        /// <param name="partition">Partition on which to create model element instance.</param>
        /// <returns>A new ModelElement instance, or null on failure to create an instance.</returns>
        private ModelElement DefaultCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            // Creates an empty MemberProperty in the given partition. Its properties are filled in
            // later by Read.
            return new MemberProperty(partition);
        }

        /// <summary>
        /// Maps each concrete descendant's XML tag name to its domain class. Abstract classes are
        /// left out because no instance can be created for them. Descendants without a serializer
        /// or tag name are also left out. Dictionary.Add throws ArgumentException if two
        /// descendants share a tag name.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MemberProperty.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedDomainClassInfo in allDescendants)
                {
                    System.Type implType = derivedDomainClassInfo.ImplementationClass;
                    if (implType.IsAbstract)
                        continue;
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
                    if (serializer != null)
                    {
                        string xmlTagName = serializer.XmlTagName;
                        if (!String.IsNullOrEmpty(xmlTagName))
                        {
                            derivedClasses.Add(xmlTagName, derivedDomainClassInfo);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Determines whether the correct ModelElement instance to read into exists, and creates a new instance.
        /// This method is for serializers that support deserializing multiple types of xml tags to moniker instances.
        /// Implemented here so derived Serializers can just override CreateInstance.
        /// See <see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the ModelElement to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.XmlTagName</param>
        /// <param name="sourceRolePlayer">Source role player for the moniker to be created.</param>
        /// <param name="relDomainClassId">The <see cref="System.Guid"/> of the generated
        /// <see cref="DomainRelationshipInfo"/> whose source role player may be referenced in xml by Moniker.
        /// See <see cref="DomainRelationshipInfo"/>, <see cref="DomainRoleInfo"/>.</param>
        /// <param name="partition">Partition on which to create model element instance.</param>
        /// <returns>A new Moniker instance, or null on failure to create an instance.</returns>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return CustomTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        /// <summary>
        /// Determines whether the correct ModelElement instance to read into exists, and creates a new instance.
        /// This method is for serializers that support deserializing multiple types of xml tags to moniker instances.
        /// Implemented here so derived Serializers can just override CreateInstance.
        /// See <see cref="Microsoft.VisualStudio.Modeling.DomainClassXmlSerializer"/>.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the ModelElement to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.XmlTagName</param>
        /// <param name="sourceRolePlayer">Source role player for the moniker to be created.</param>
        /// <param name="relDomainClassId">The <see cref="System.Guid"/> of the generated
        /// <see cref="DomainRelationshipInfo"/> whose source role player may be referenced in xml by Moniker.
        /// See <see cref="DomainRelationshipInfo"/>, <see cref="DomainRoleInfo"/>.</param>
        /// <param name="partition">Partition on which to create model element instance.</param>
        /// <returns>A new Moniker instance, or null on failure to create an instance.</returns>
        private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (reader == null)
                throw new ArgumentNullException("reader");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (partition == null)
                throw new ArgumentNullException("partition");
            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {

                string tagName = reader.LocalName;
                if (string.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    // Built lazily, in the same way as the element table above.
                    if (derivedClassMonikers == null)
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    DomainClassInfo domainClassInfo = null;
                    if (this.derivedClassMonikers.TryGetValue(tagName, out domainClassInfo) && (domainClassInfo != null))
                    {
                        MemberPropertySerializer serializer = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as MemberPropertySerializer;
                        moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }

            return moniker;
        }

        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        /// <summary>
        /// Determines whether reader is at a start tag with a LocalName indicating that the instance to be created
        /// is stored in xml as a moniker, and creates a moniker instance.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the Moniker to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.MonikerTagName</param>
        /// <param name="sourceRolePlayer">Source role player for the moniker to be created.</param>
        /// <param name="relDomainClassId">The <see cref="System.Guid"/> of the 
        /// <see cref="DomainRelationshipInfo"/> where the source role player of which will be referenced by this moniker.
        /// See <see cref="DomainRelationshipInfo"/>.</param>
        /// <param name="partition">Partition on which to create moniker instance.</param>
        /// <returns>A new Moniker instance, or null on failure to create an instance.</returns>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return CustomCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        /// <summary>
        /// Determines whether reader is at a start tag with a LocalName indicating that the instance to be created
        /// is stored in xml as a moniker, and creates a moniker instance.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="reader">Used to determine whether the Moniker to create exists at reader's
        /// current position, i.e. whether reader.LocalName == this.MonikerTagName</param>
        /// <param name="sourceRolePlayer">Source role player for the moniker to be created.</param>
        /// <param name="relDomainClassId">The <see cref="System.Guid"/> of the 
        /// <see cref="DomainRelationshipInfo"/> where the source role player of which will be referenced by this moniker.
        /// See <see cref="DomainRelationshipInfo"/>.</param>
        /// <param name="partition">Partition on which to create moniker instance.</param>
        /// <returns>A new Moniker instance, or null on failure to create an instance.</returns>
        private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // A missing attribute and an empty attribute are both reported as a missing moniker,
            // and then null is returned.
            string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
            if (String.IsNullOrEmpty(monikerString))
            {
                ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }
            // The relationship's serializer turns the string into a moniker that is resolved
            // later. It must be a DomainRelationshipXmlSerializer, or the as cast gives null.
            DomainRelationshipXmlSerializer referencingRelSerializer = serializationContext.Directory.GetSerializer(relDomainClassId) as DomainRelationshipXmlSerializer;
            Moniker moniker = referencingRelSerializer.MonikerizeReference(serializationContext, sourceRolePlayer, MemberProperty.DomainClassId, monikerString, partition.Store);
            // The file location and line position are recorded so that an unresolved reference can
            // be reported at its place in the source.
            moniker.Location = serializationContext.Location;
            IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
            if (xmlLineInfo != null)
            {
                moniker.Line = xmlLineInfo.LineNumber;
                moniker.Column = xmlLineInfo.LinePosition;
            }
            return moniker;

        }

        /// <summary>
        /// Unlike the element table, this one keeps abstract descendants, because a reference may
        /// point at an abstract type. Duplicate moniker tag names make Add throw.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MemberProperty.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = domainClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo derivedDomainClassInfo in allDescendants)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedDomainClassInfo.Id);
                    if (serializer != null)
                    {
                        string xmlTagName = serializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(xmlTagName))
                        {
                            derivedClassMonikers.Add(xmlTagName, derivedDomainClassInfo);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Write the start tag and attributes for a ModelElement instance as a moniker, but not the relationship to
        /// this instance.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to serialize into
        /// xml for the moniker its role player is persisted to provide a reference to.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        /// <param name="sourceRolePlayer">Source role player for the relationship for which this Moniker is being
        /// serialized.</param>
        /// <param name="relSerializer">Serializer for the relationship for which this Moniker is being
        /// serialized.</param>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }

        /// <summary>
        /// Write the start tag and attributes for a ModelElement instance as a moniker, but not the relationship to
        /// this instance.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to serialize into
        /// xml for the moniker its role player is persisted to provide a reference to.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        /// <param name="sourceRolePlayer">Source role player for the relationship for which this Moniker is being
        /// serialized.</param>
        /// <param name="relSerializer">Serializer for the relationship for which this Moniker is being
        /// serialized.</param>
        private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");
            if (sourceRolePlayer == null)
                throw new ArgumentNullException("sourceRolePlayer");
            if (relSerializer == null)
                throw new ArgumentNullException("relSerializer");
            // A reference is written as an empty element that carries only the moniker attribute.
            // For example, <MemberPropertyMoniker Name="..." /> holds the reference text that the
            // relationship serializer produced.
            string serializedReference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);
            writer.WriteStartElement(this.MonikerTagName);
            writer.WriteAttributeString(this.MonikerAttributeName, serializedReference);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write the start tag and attributes for a ModelElement instance, and its elements.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to serialize into
        /// xml.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        /// <param name="rootElementSettings">Rules for how to handle serializing root elements.</param>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            CustomWrite(serializationContext, element, writer, rootElementSettings);
        }

        /// <summary>
        /// Write the start tag and attributes for a ModelElement instance, and its elements.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> to serialize into
        /// xml.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        /// <param name="rootElementSettings">Rules for how to handle serializing root elements.</param>
        private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");
            // The schema namespace is applied only when settings carry one. Otherwise the element
            // has no namespace.
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(this.XmlTagName);
            }
            if (rootElementSettings != null && (rootElementSettings.Version != null))
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }
            WritePropertiesAsAttributes(serializationContext, element, writer);
            // Child elements are written only if the attributes succeeded, but the end tag is
            // always written so that the XML stays balanced.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }
            writer.WriteEndElement();
        }


        /// <summary>
        /// Write properties that get serialized as XmlAttributes.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing properties.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> that is being serialized.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            CustomWritePropertiesAsAttributes(serializationContext, element, writer);
        }

        /// <summary>
        /// Write properties that get serialized as XmlAttributes.
        /// </summary>
        /// <param name="serializationContext">The <see cref="Microsoft.VisualStudio.Modeling.SerializationContext"/>
        /// to be used for messages encountered while serializing properties.</param>
        /// <param name="element">The <see cref="Microsoft.VisualStudio.Modeling.ModelElement"/> that is being serialized.</param>
        /// <param name="writer">The <see cref="System.Xml.XmlWriter"/> into which <paramref name="element"/>
        /// should be serialized.</param>
        private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Each attribute is written only while the context has not failed. Each optional value
            // is left out when it equals its default, unless
            // WriteOptionalPropertiesWithDefaultValue is set. For example, Nullable=false yields
            // no CanBeNull attribute.
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            MemberProperty member = element as MemberProperty;
            if (!serializationContext.Result.Failed)
            {
                string value = member.Source;
                if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(value))
                {
                    writer.WriteAttributeString("DbType", value);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.Nullable;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("CanBeNull", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = member.Type;
                if (!serializationContext.Result.Failed && value != null)
                {
                    // The default Type is "System.String", the full name of string. Only other
                    // type names are written unless defaults are requested.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(value, typeof(string).FullName) != 0)
                    {
                        writer.WriteAttributeString("Type", value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.PrimaryKey;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("PrimaryKey", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                string value = member.ServerType;
                if (!serializationContext.Result.Failed && !String.IsNullOrEmpty(value))
                {
                    writer.WriteAttributeString("ServerType", value);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.TimeStamp;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("TimeStamp", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.Autogenerated;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("Autogenerated", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.ReadOnly;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("ReadOnly", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                global::LannoTo.CodeGenerator.UpdateCheck value = member.UpdateCheck;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    // The default compared against is the empty string. Any UpdateCheck value
                    // whose text is not empty is written.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, string.Empty) != 0)
                    {
                        writer.WriteAttributeString("UpdateCheck", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                global::LannoTo.CodeGenerator.AutoSync value = member.AutoSync;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    // "Never" is the default here, while the custom writer treats OnSelect as the
                    // default. The two paths therefore omit different values.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "Never") != 0)
                    {
                        writer.WriteAttributeString("Autosync", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.DelayLoaded;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "false") != 0)
                    {
                        writer.WriteAttributeString("delayLoaded", valueString);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                bool value = member.AutoGenerateValidation;
                string valueString = SerializationUtilities.GetString(serializationContext, value);
                if (!serializationContext.Result.Failed)
                {
                    // AutoGenerateValidation is the one flag whose default is "true". It is
                    // written only when false, unless defaults are requested.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || String.CompareOrdinal(valueString, "true") != 0)
                    {
                        writer.WriteAttributeString("autoGenerateValidation", valueString);
                    }
                }
            }
        }
        #endregion

        #region Custom Code
        /// <summary>
        /// Calculate a stable ID for serializing this element.
        /// Normally, the element's PersistId property can be used as a stable ID.
        /// However, if root elements are being persisted in multiple files with attribute or declaration property paths
        /// going to elements in other files, then only a qualified name can be used, which contains more information than the ID.
        /// The qualified name is something that doesn't change if the element is serialized to a different file that is still in the project.
        /// Any value calculated here is prefixed with a "/" by the serializer code.
        /// </summary>
        /// <param name="directory">The SerializerDirectory</param>
        /// <param name="element">The element being serialized</param>
        /// <returns>The ID to use for the element during serialization</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return CustomCalculateQualifiedName(directory, element);
        }

        /// <summary>
        /// Calculate a stable ID for serializing this element.
        /// Normally, the element's PersistId property can be used as a stable ID.
        /// However, if root elements are being persisted in multiple files with attribute or declaration property paths
        /// going to elements in other files, then only a qualified name can be used, which contains more information than the ID.
        /// The qualified name is something that doesn't change if the element is serialized to a different file that is still in the project.
        /// Any value calculated here is prefixed with a "/" by the serializer code.
        /// </summary>
        /// <param name="directory">The SerializerDirectory</param>
        /// <param name="element">The element being serialized</param>
        /// <returns>The ID to use for the element during serialization</returns>
        private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            // Builds the qualified name from the parent's name plus this column's Name. For
            // example, with the parent name "Customer", which is not fully qualified, and the
            // column "Id", the result is "/Customer/Id". With a fully qualified parent
            // "/Ns/Customer", it is "/Ns/Customer/Id". With no parent, it is "/Id".
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            // The DataClass is the parent.
            MemberProperty column = element as MemberProperty;
            // A direct cast is avoided, so a non-MemberProperty element gives null, and reading
            // Name then throws.
            string id = column.Name;
            string parentId = null;
            ModelElement parent = column.DataClass;
            if (parent != null)
            {
                // The parent's own serializer computes the parent part, so the path follows the
                // parent's naming rules.
                DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
                parentId = serializer.CalculateQualifiedName(directory, parent);
            }

            if (string.IsNullOrEmpty(parentId))
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", id);
            }
            else
            {
                // A parent name that is already fully qualified carries its leading slash, so
                // adding another one would double it.
                if (SimpleMonikerResolver.IsFullyQualified(parentId))
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentId, id);
                }
                else
                {
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentId, id);
                }
            }
        }

        /// <summary>
        /// Get the tag name of the moniker to pass to ResolveMoniker()
        /// This is used by subclasses to invoke specific resolvers, needed
        /// when inheriting from a generic handler.
        /// </summary>
        /// <param name="directory">The SerializerDirectory</param>
        /// <param name="element">The element being serialized</param>
        /// <returns>The namespace prefix to use for the element's moniker tag.</returns>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return CustomGetMonikerQualifier(directory, element);
        }

        /// <summary>
        /// Get the tag name of the moniker to pass to ResolveMoniker()
        /// This is used by subclasses to invoke specific resolvers, needed
        /// when inheriting from a generic handler.
        /// </summary>
        /// <param name="directory">The SerializerDirectory</param>
        /// <param name="element">The element being serialized</param>
        /// <returns>The namespace prefix to use for the element's moniker tag.</returns>
        private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
                throw new ArgumentNullException("directory");
            if (element == null)
                throw new ArgumentNullException("element");

            // Defer to the serializer of the parent class
            MemberProperty column = element as MemberProperty;
            // A column with no data class has no qualifier and gets the empty string.
            ModelElement parent = column.DataClass;
            if (parent != null)
            {
                DomainClassXmlSerializer serializer = directory.GetSerializer(parent.GetDomainClass().Id);
                return serializer.GetMonikerQualifier(directory, parent);
            }
            return string.Empty;
        }
        #endregion

        #region CustomImplementation
        private void CustomConstructor()
        {
            // There is no extra setup, so construction leaves both lookup tables null until first
            // use.
            DefaultConstructor();
        }

        private string CustomXmlTagName
        {
            get
            {
                return DefaultXmlTagName;
            }
        }

        private string CustomMonikerTagName
        {
            get
            {
                return DefaultMonikerTagName;
            }
        }

        private string CustomMonikerAttributeName
        {
            get
            {
                return DefaultMonikerAttributeName;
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

        private Moniker CustomTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        private Moniker CustomCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            return DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
        }

        private void CustomWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);
        }

        private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return DefaultCalculateQualifiedName(directory, element);
        }

        private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            return DefaultGetMonikerQualifier(directory, element);
        }

        /// <summary>
        /// Checks its arguments here as well as in DefaultRead, so null arguments are rejected
        /// before any reading starts.
        /// </summary>
        private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (reader == null)
                throw new ArgumentNullException("reader");
            DefaultRead(serializationContext, element, reader);
        }

        /// <summary>
        /// Reads the designer's own attribute spellings and the older ones onto a MemberProperty.
        /// Later reads overwrite earlier ones, so the order of the steps below decides which
        /// spelling wins when a file carries both. Convert.ToBoolean accepts only "true" or "false"
        /// in any letter case and throws FormatException on anything else. Enum.Parse is
        /// case-sensitive here and throws on a name the enum does not define. So a malformed value
        /// stops the read instead of being reported through the serialization context.
        /// </summary>
        private void CustomReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // The base class reads the attributes it owns first, so the member-specific values
            // below are applied on top of them.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);

            // This is a direct cast, so an element that is not a MemberProperty throws
            // InvalidCastException here rather than being skipped.
            MemberProperty member = (MemberProperty)element;
            string attribute = "";
            attribute = reader.GetAttribute("AccessModifier");
            if (string.IsNullOrEmpty(attribute) == false)
                member.AccessModifier = (global::LannoTo.CodeGenerator.AccessModifier)Enum.Parse(typeof(global::LannoTo.CodeGenerator.AccessModifier), attribute);

            // The setter access level defaults to the getter's. The writer leaves out
            // SetterAccessModifier whenever the two are equal, so this default is what restores
            // the setter level on the next load. It must run after AccessModifier is read and
            // before SetterAccessModifier is read.
            member.SetterAccessModifier = member.AccessModifier;

            attribute = reader.GetAttribute("SetterAccessModifier");
            if (string.IsNullOrEmpty(attribute) == false)
                member.SetterAccessModifier = (global::LannoTo.CodeGenerator.AccessModifier)Enum.Parse(typeof(global::LannoTo.CodeGenerator.AccessModifier), attribute);

            attribute = reader.GetAttribute("IsDbGenerated");
            if (string.IsNullOrEmpty(attribute) == false)
                member.Autogenerated = Convert.ToBoolean(attribute);

            // Unlike most flags here, an unparseable AutoSync value is silently ignored, and the
            // property keeps its current value.
            attribute = reader.GetAttribute("AutoSync");
            global::LannoTo.CodeGenerator.AutoSync autoSyncValue;
            if (!string.IsNullOrEmpty(attribute) && SerializationUtilities.TryGetValue<global::LannoTo.CodeGenerator.AutoSync>(SerializationUtilities.UnescapeXmlString(attribute), out autoSyncValue))
                member.AutoSync = autoSyncValue;

            // CanBeNull is always assigned. A missing or empty attribute means false, so a file
            // that omits it always reads back as not nullable. The writer therefore emits
            // CanBeNull in both states.
            attribute = reader.GetAttribute("CanBeNull");
            member.Nullable = string.IsNullOrEmpty(attribute) ? false : Convert.ToBoolean(attribute);

            // DelayLoaded and IsDelayLoaded both feed the same flag. IsDelayLoaded is read second,
            // so it wins when both are present. The writer emits only IsDelayLoaded.
            attribute = reader.GetAttribute("DelayLoaded");
            if (string.IsNullOrEmpty(attribute) == false)
                member.DelayLoaded = Convert.ToBoolean(attribute);

            attribute = reader.GetAttribute("IsDelayLoaded");
            if (string.IsNullOrEmpty(attribute) == false)
                member.DelayLoaded = Convert.ToBoolean(attribute);

            // In this format DbType holds the server type. The generated reader puts DbType into
            // Source, and the writer below emits ServerType as DbType, so this assignment is what
            // makes the two agree on a round trip.
            attribute = reader.GetAttribute("DbType");
            if (string.IsNullOrEmpty(attribute) == false)
                member.ServerType = attribute;

            // IsPrimaryKey is the spelling that the writer emits. When it is absent, whatever the
            // base or earlier reads set is kept.
            attribute = reader.GetAttribute("IsPrimaryKey");
            if (string.IsNullOrEmpty(attribute) == false)
                member.PrimaryKey = Convert.ToBoolean(attribute);

            // IsReadOnly is read before ReadOnly, so a plain ReadOnly attribute overrides it when
            // both are present.
            attribute = reader.GetAttribute("IsReadOnly");
            if (string.IsNullOrEmpty(attribute) == false)
                member.ReadOnly = Convert.ToBoolean(attribute);

            // Member carries the code-side member name. It must be read before IsDiscriminator,
            // which copies member.Name into the owning data class.
            attribute = reader.GetAttribute("Member");
            if (!string.IsNullOrEmpty(attribute))
                member.Name = attribute;
            // Only a null check guards this step, so an empty value reaches Convert.ToBoolean and
            // throws. When the attribute is true, the owning data class records this member's name
            // as its discriminator. This goes through DataClass, so the member must already belong
            // to a data class when it is read.
            attribute = reader.GetAttribute("IsDiscriminator");
            if (attribute != null && Convert.ToBoolean(attribute))
                member.DataClass.DiscriminatorColumn = member.Name;

            // Modifier maps onto InheritanceModifier. The writer leaves it out when the value is
            // NotSpecified.
            attribute = reader.GetAttribute("Modifier");
            if (string.IsNullOrEmpty(attribute) == false)
                member.InheritanceModifier = (global::LannoTo.CodeGenerator.MemberModifier)Enum.Parse(typeof(global::LannoTo.CodeGenerator.MemberModifier), attribute);

            // Name carries the database column name and fills Source. The same attribute also
            // serves as the moniker attribute, so references to a column are written with this
            // same key.
            attribute = reader.GetAttribute("Name");
            if (!string.IsNullOrEmpty(attribute))
                member.Source = attribute;

            attribute = reader.GetAttribute("ReadOnly");
            if (string.IsNullOrEmpty(attribute) == false)
                member.ReadOnly = Convert.ToBoolean(attribute);

            // Type is taken verbatim as a type name string and is not checked against known types.
            attribute = reader.GetAttribute("Type");
            if (string.IsNullOrEmpty(attribute) == false)
                member.Type = attribute;

            attribute = reader.GetAttribute("TimeStamp");
            if (string.IsNullOrEmpty(attribute) == false)
                member.TimeStamp = Convert.ToBoolean(attribute);

            // As with AutoSync, an UpdateCheck value that cannot be parsed is ignored without a
            // message.
            attribute = reader.GetAttribute("UpdateCheck");
            global::LannoTo.CodeGenerator.UpdateCheck updateCheckValue;
            if (!string.IsNullOrEmpty(attribute) && SerializationUtilities.TryGetValue<global::LannoTo.CodeGenerator.UpdateCheck>(SerializationUtilities.UnescapeXmlString(attribute), out updateCheckValue))
                member.UpdateCheck = updateCheckValue;
        }

        /// <summary>
        /// Checks its arguments, then writes the element as DefaultWrite does. Attributes come from
        /// CustomWritePropertiesAsAttributes through the virtual WritePropertiesAsAttributes call.
        /// </summary>
        private void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
                throw new ArgumentNullException("serializationContext");
            if (element == null)
                throw new ArgumentNullException("element");
            if (writer == null)
                throw new ArgumentNullException("writer");
            DefaultWrite(serializationContext, element, writer, rootElementSettings);
        }

        /// <summary>
        /// Writes the attributes in the spellings that CustomReadPropertiesFromAttributes reads
        /// back. Each flag that is written only when set relies on the reader treating its absence
        /// as "leave unchanged".
        /// </summary>
        private void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // A direct cast, so a non-MemberProperty element throws InvalidCastException here.
            MemberProperty member = (MemberProperty)element;
            DiagramUtils.GetDataContext(element);

            if (member.AccessModifier != global::LannoTo.CodeGenerator.AccessModifier.NotSpecified)
                writer.WriteAttributeString("AccessModifier", member.AccessModifier.ToString());

            // Written only when it differs from AccessModifier. The reader copies AccessModifier
            // into the setter level when this attribute is absent.
            if (member.SetterAccessModifier != member.AccessModifier)
                writer.WriteAttributeString("SetterAccessModifier", member.SetterAccessModifier.ToString());

            if (member.Autogenerated)
                writer.WriteAttributeString("IsDbGenerated", "true");

            // OnSelect is treated as the default and is not written. When AutoSync is absent, the
            // reader leaves the property's existing value in place.
            if (member.AutoSync != global::LannoTo.CodeGenerator.AutoSync.OnSelect)
                writer.WriteAttributeString("AutoSync", member.AutoSync.ToString());

            // Only IsDelayLoaded is written. The reader also accepts DelayLoaded.
            if (member.DelayLoaded == true)
                writer.WriteAttributeString("IsDelayLoaded", "true");

            // Always written, because the reader turns a missing CanBeNull into false.
            if (member.Nullable)
                writer.WriteAttributeString("CanBeNull", "true");
            else
                writer.WriteAttributeString("CanBeNull", "false");

            // ServerType goes out under the DbType attribute, matching how the custom reader maps
            // DbType back to ServerType.
            if (!string.IsNullOrEmpty(member.ServerType))
                writer.WriteAttributeString("DbType", member.ServerType);

            // Marks this member as the discriminator when the owning data class names it. With
            // ordinal string equality, a null Name matches a null DiscriminatorColumn. This reads
            // DataClass without a null check.
            if (((MemberProperty)element).DataClass.DiscriminatorColumn == ((MemberProperty)element).Name)
                writer.WriteAttributeString("IsDiscriminator", "true");

            if (member.PrimaryKey)
                writer.WriteAttributeString("IsPrimaryKey", "true");

            if (member.ReadOnly == true)
                writer.WriteAttributeString("IsReadOnly", "true");

            // Member holds the code name, and Name below holds the source column. This is the
            // reverse of what the attribute names might suggest.
            if (!string.IsNullOrEmpty(member.Name))
                writer.WriteAttributeString("Member", member.Name);

            if (member.InheritanceModifier != global::LannoTo.CodeGenerator.MemberModifier.NotSpecified)
                writer.WriteAttributeString("Modifier", member.InheritanceModifier.ToString());

            if (!string.IsNullOrEmpty(member.Source))
                writer.WriteAttributeString("Name", member.Source);

            if (!string.IsNullOrEmpty(member.Type))
                writer.WriteAttributeString("Type", member.Type);

            // UpdateCheck is always written, using the enum name, so the reader never falls back
            // on an absent value.
            writer.WriteAttributeString("UpdateCheck", member.UpdateCheck.ToString());
        }
        #endregion
    }
}
