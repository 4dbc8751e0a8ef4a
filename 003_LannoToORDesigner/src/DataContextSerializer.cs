/*
 * Maps a DataContext model element to and from an XML element named Database. Reading creates the
 * element, fills its properties from attributes, then builds the connection, the tables with their
 * insert, update and delete functions, and the standalone functions from child elements. Writing
 * emits the same shape back. Each public override forwards to a Custom method. Some Custom methods
 * pass straight on to a Default method, while the attribute, child-element and Write paths run
 * their own code. Every step stops doing work once serializationContext.Result.Failed is set, and
 * two lazily built lookup tables map tag names of DataContext subclasses to their domain classes.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using Microsoft.VisualStudio.Modeling;
using LannoTo.CodeGenerator;
using LannoTo.CodeGenerator.NHibernate;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Serializer for DataContext
    /// </summary>
    internal class DataContextSerializer : NamedElementSerializer
    {
        /// <summary>
        /// Maps XML tag names to concrete DataContext subclasses. It stays null until the first
        /// TryCreateInstance call that meets a tag other than this serializer's own, and is then
        /// kept for the life of this serializer instance, so the subclass set is read from the
        /// domain directory only once.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Same idea for moniker tag names, filled by ConstructDerivedClassMonikersLookupTable the
        /// first time TryCreateMonikerInstance meets a moniker tag other than its own. Unlike the
        /// element table it keeps abstract descendants too.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;

        #region DataContext head

        /// <summary>
        /// The tag-name hooks pass the fixed Default values through. The XmlTagName, MonikerTagName
        /// and MonikerAttributeName overrides read them from here, so changing one changes what
        /// both reading and writing expect.
        /// </summary>
        private string CustomXmlTagName => DefaultXmlTagName;

        #endregion

        #region BaseMembers

        private string CustomMonikerTagName => DefaultMonikerTagName;

        private string CustomMonikerAttributeName => DefaultMonikerAttributeName;

        /// <summary>
        /// Read reaches DefaultRead through this hook, so the argument checks, the attribute pass,
        /// the child loop and the final Skip all come from there.
        /// </summary>
        private void CustomRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
            => DefaultRead(serializationContext, element, reader);

        /// <summary>
        /// Instance creation goes straight to the Default implementation, including its lazy lookup
        /// of subclass tags.
        /// </summary>
        private ModelElement CustomTryCreateInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            Partition partition)
            => DefaultTryCreateInstance(serializationContext, reader, partition);

        /// <summary>
        /// Moniker creation likewise uses the Default path, which needs a non-null sourceRolePlayer
        /// to qualify the reference name.
        /// </summary>
        private Moniker CustomTryCreateMonikerInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            ModelElement sourceRolePlayer,
            Guid relDomainClassId,
            Partition partition)
            => DefaultTryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);

        private ModelElement CustomCreateInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            Partition partition)
            => DefaultCreateInstance(serializationContext, reader, partition);

        private Moniker CustomCreateMonikerInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            ModelElement sourceRolePlayer,
            Guid relDomainClassId,
            Partition partition)
            => DefaultCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);

        /// <summary>
        /// Moniker writing and the qualifier and qualified-name calculations run the Default code
        /// unchanged.
        /// </summary>
        private void CustomWriteMoniker(
            SerializationContext serializationContext,
            ModelElement element,
            XmlWriter writer,
            ModelElement sourceRolePlayer,
            DomainRelationshipXmlSerializer relSerializer)
            => DefaultWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);

        private string CustomGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
            => DefaultGetMonikerQualifier(directory, element);

        #endregion

        #region CustomCalculateQualifiedName

        private string CustomCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
            => DefaultCalculateQualifiedName(directory, element);

        #endregion

        #region CustomReadPropertiesFromAttributes

        /// <summary>
        /// Reads the Database element's attributes after the base class has read its own. A missing
        /// or empty attribute leaves the property as it already was on the element, so only present
        /// values overwrite. Booleans go through Convert.ToBoolean, which accepts true or false in
        /// any letter case. Enums go through Enum.Parse, which matches names case-sensitively and
        /// also accepts a numeric string. A value these cannot parse throws and ends the read,
        /// except Framework, whose parse error is caught.
        /// </summary>
        protected void CustomReadPropertiesFromAttributes(
            SerializationContext serializationContext,
            ModelElement element,
            XmlReader reader)
        {
            // The base pass runs first, so anything it sets for a property handled below is
            // replaced when that attribute is present.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            var r = (DataContext)element;
            string s;
            // EntityNamespace, ContextNamespace and Provider are copied verbatim. The writer emits
            // each one only when it is non-empty, so an absent attribute leaves the element's
            // current value.
            s = reader.GetAttribute("EntityNamespace");
            if (!string.IsNullOrEmpty(s))
            {
                ((DataContext)element).EntityNamespace = s;
            }
            s = reader.GetAttribute("ContextNamespace");
            if (!string.IsNullOrEmpty(s))
            {
                ((DataContext)element).ContextNamespace = s;
            }
            s = reader.GetAttribute("Provider");
            if (!string.IsNullOrEmpty(s))
            {
                ((DataContext)element).Provider = s;
            }
            // Convert.ToBoolean throws FormatException for any text other than true or false, for
            // example "yes" or "1", and that exception ends the whole read.
            s = reader.GetAttribute("ExternalMapping");
            if (!string.IsNullOrEmpty(s))
            {
                ((DataContext)element).ExternalMapping = Convert.ToBoolean(s);
            }
            // The text must be a SerializationMode member name exactly as ToString() wrote it. An
            // unknown name makes Enum.Parse throw ArgumentException.
            s = reader.GetAttribute("Serialization");
            if (!string.IsNullOrEmpty(s))
            {
                ((DataContext)element).Serialization = (SerializationMode)Enum.Parse(typeof(SerializationMode), s);
            }
            s = reader.GetAttribute("Modifier");
            if (!string.IsNullOrEmpty(s))
            {
                // The XML attribute is named Modifier but it fills InheritanceModifier. The writer
                // uses the same pairing and leaves the attribute out when the value is
                // ClassModifier.None.
                r.InheritanceModifier = (ClassModifier)Enum.Parse(typeof(ClassModifier), s);
            }
            s = reader.GetAttribute("AccessModifier");
            if (!string.IsNullOrEmpty(s))
            {
                // The writer emits AccessModifier only when it is not Public, so a file without it
                // leaves the element's existing access modifier.
                r.AccessModifier = (AccessModifier)Enum.Parse(typeof(AccessModifier), s);
            }
            s = reader.GetAttribute("ImportNamespaces");
            if (!string.IsNullOrEmpty(s))
            {
                r.ImportNamespaces = s;
            }
            // Class carries the type name (Name) and the XML Name attribute carries DatabaseName,
            // mirroring the writer. Name is only looked at when Class is present. For
            // Class="ShopContext" Name="Shop" the element gets Name ShopContext and DatabaseName
            // Shop. An element with only Name="Shop" leaves both untouched.
            s = reader.GetAttribute("Class");
            if (!string.IsNullOrEmpty(s))
            {
                r.Name = s;
                s = reader.GetAttribute("Name");
                if (!string.IsNullOrEmpty(s))
                {
                    r.DatabaseName = s;
                }
            }
            // This flag is written only when true, so a missing attribute means the element keeps
            // its current value.
            s = reader.GetAttribute("ChineseCharacterToPinyin");
            if (!string.IsNullOrEmpty(s))
            {
                r.ChineseCharacterToPinyin = Convert.ToBoolean(s);
            }
            s = reader.GetAttribute("Framework");
            if (!string.IsNullOrEmpty(s))
            {
                // A Framework name that Enum.Parse cannot match is caught here and the property
                // keeps its previous value. Files that name an unknown framework therefore still
                // load.
                try
                {
                    r.Framework = (Framework)Enum.Parse(typeof(Framework), s);
                }
                catch { }

            }
            s = reader.GetAttribute("TargetProjects");
            if (!string.IsNullOrEmpty(s))
            {
                r.TargetProjects = s;
            }
            // ShowSql is always written by the custom writer as "True" or "False", and both forms
            // parse here.
            s = reader.GetAttribute("ShowSql");
            if (!string.IsNullOrEmpty(s))
            {
                r.ShowSql = Convert.ToBoolean(s);
            }
            s = reader.GetAttribute("CommandTimeout");
            if (!string.IsNullOrEmpty(s))
            {
                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException for values outside the Int32 range. Either one ends the read.
                r.CommandTimeout = Convert.ToInt32(s);
            }
            s = reader.GetAttribute("ProxyFactoryClass");
            if (!string.IsNullOrEmpty(s))
            {
                // The attribute holds a full type name and is resolved against the NHFactories.All
                // catalogue. No match leaves the property null, and SingleOrDefault throws
                // InvalidOperationException if two entries share that name.
                r.ProxyFactoryClass = NHFactories.All.SingleOrDefault(o => o.FullName == s);
            }
            s = reader.GetAttribute("DriverClass");
            if (!string.IsNullOrEmpty(s))
            {
                // Resolved the same way against NHDriverClasses.All, matching on the FullName the
                // writer emitted.
                r.DriverClass = NHDriverClasses.All.SingleOrDefault(o => o.FullName == s);
            }
            s = reader.GetAttribute("PerClassPerFile");
            if (!string.IsNullOrEmpty(s))
            {
                r.PerClassPerFile = Convert.ToBoolean(s);
            }
            // MappingType is always written by the custom writer, so on a round trip this normally
            // replaces the element's default with the saved member name.
            s = reader.GetAttribute("MappingType");
            if (!string.IsNullOrEmpty(s))
            {
                r.MappingType = (MappingType)Enum.Parse(typeof(MappingType), s);
            }
            s = reader.GetAttribute("AutoProperties");
            if (!string.IsNullOrEmpty(s))
            {
                // AutoProperties is written only when true, so a missing attribute leaves the
                // property at the element's existing value.
                r.AutoProperties = Convert.ToBoolean(s);
            }
        }

        #endregion

        #region Write

        /// <summary>
        /// Writes the Database element for Write. It opens the element in the settings' schema
        /// namespace when one is given, and otherwise with no namespace. It then writes the
        /// attributes, writes the children unless attribute writing marked the context failed, and
        /// always closes the element. No dslVersion attribute is written here; CheckVersion accepts
        /// a missing dslVersion without any message.
        /// </summary>
        public void CustomWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Start the root tag
            if (!(rootElementSettings == null || string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace)))
            {
                // With the settings built by WriteRootElement, the element is written in that
                // schema namespace without a prefix, which makes it the default namespace of the
                // document.
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            // Write the properties, elements and links that we are serializing with this element.
            WritePropertiesAsAttributes(serializationContext, element, writer);

            // Children are left out once an error is recorded, but the end tag below still runs so
            // the XML stays balanced.
            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }

            // Close the root tag
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes the attributes that CustomReadPropertiesFromAttributes reads, without calling the
        /// base implementation. Strings are written only when non-empty and flags only when true.
        /// Serialization, Modifier and AccessModifier are written only when they differ from None,
        /// None and Public. Framework, ShowSql, CommandTimeout, PerClassPerFile and MappingType are
        /// always written.
        /// </summary>
        protected void CustomWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            var r = (DataContext)element;
            var s = ((DataContext)element).EntityNamespace;
            if (!string.IsNullOrEmpty(s))
            {
                writer.WriteAttributeString("EntityNamespace", s);
            }
            s = r.ContextNamespace;
            if (!string.IsNullOrEmpty(s))
            {
                writer.WriteAttributeString("ContextNamespace", s);
            }
            s = r.Provider;
            if (!string.IsNullOrEmpty(s))
            {
                writer.WriteAttributeString("Provider", s);
            }
            // ExternalMapping is written as lower-case "true", while ShowSql below uses
            // bool.ToString() and gives "True". Convert.ToBoolean on the reading side accepts
            // both.
            var externalMapping = r.ExternalMapping;
            if (externalMapping)
            {
                writer.WriteAttributeString("ExternalMapping", "true");
            }
            // Enum values are written by member name through ToString(), which Enum.Parse in the
            // reader matches exactly.
            if (r.Serialization != SerializationMode.None)
            {
                writer.WriteAttributeString("Serialization", r.Serialization.ToString());
            }
            if (r.InheritanceModifier != ClassModifier.None)
            {
                writer.WriteAttributeString("Modifier", r.InheritanceModifier.ToString());
            }
            if (r.AccessModifier != AccessModifier.Public)
            {
                writer.WriteAttributeString("AccessModifier", r.AccessModifier.ToString());
            }
            // Name goes to the Class attribute and DatabaseName to Name. Because the reader only
            // picks up Name when Class is present, DatabaseName is read back only when Name is
            // non-empty.
            if (!string.IsNullOrEmpty(r.Name))
            {
                writer.WriteAttributeString("Class", r.Name);
            }
            if (!string.IsNullOrEmpty(r.DatabaseName))
            {
                writer.WriteAttributeString("Name", r.DatabaseName);
            }
            if (!string.IsNullOrEmpty(r.ImportNamespaces))
            {
                writer.WriteAttributeString("ImportNamespaces", r.ImportNamespaces);
            }
            if (r.ChineseCharacterToPinyin)
            {
                writer.WriteAttributeString("ChineseCharacterToPinyin", "true");
            }
            // Enum and bool values are written with ToString(), so the reader has to parse the
            // same member names, for example "True" or "Attribute"; the framework is written by
            // the first declared of its aliases.
            writer.WriteAttributeString("Framework", typeof(Framework).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).First(f => r.Framework.Equals(f.GetValue(null))).Name);
            if (!string.IsNullOrEmpty(r.TargetProjects))
            {
                writer.WriteAttributeString("TargetProjects", r.TargetProjects);
            }
            // ShowSql and PerClassPerFile come out as "True" or "False", and CommandTimeout as
            // plain digits; a timeout of 30 becomes "30".
            writer.WriteAttributeString("ShowSql", r.ShowSql.ToString());
            writer.WriteAttributeString("CommandTimeout", r.CommandTimeout.ToString());
            // Only the type's FullName is stored. The reader maps it back through the NHibernate
            // catalogues, so a class that is absent from those catalogues reads back as null.
            if (r.ProxyFactoryClass != null)
            {
                writer.WriteAttributeString("ProxyFactoryClass", r.ProxyFactoryClass.FullName);
            }
            if (r.DriverClass != null)
            {
                writer.WriteAttributeString("DriverClass", r.DriverClass.FullName);
            }
            writer.WriteAttributeString("PerClassPerFile", r.PerClassPerFile.ToString());
            writer.WriteAttributeString("MappingType", r.MappingType.ToString());
            if (r.AutoProperties)
            {
                // Written as "True" when set; a false value produces no attribute.
                writer.WriteAttributeString("AutoProperties", r.AutoProperties.ToString());
            }
        }
        /// <summary>
        /// Reads the Database element's children for DefaultRead's loop. The base class reads
        /// first. Then, if the reader still stands on an element and nothing has failed,
        /// CustomReadChildElements consumes the children it recognizes. Whatever is left under the
        /// reader is reported by DefaultRead as unexpected and skipped, and this method is called
        /// again.
        /// </summary>
        protected void CustomReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            base.ReadElements(serializationContext, element, reader);

            var r = element as DataContext;
            // Read by looping over all the child elements, in a semi-greedy way.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                CustomReadChildElements(serializationContext, r, reader);
            }
        }
        /// <summary>
        /// Dispatches on each child's name. Connection, Table and Function are read and the loop
        /// continues. Any other name returns at once, leaving the reader on that element for
        /// DefaultRead to report and skip. The loop also ends on failure, at end of input, or on a
        /// non-element node such as the parent's end tag. Only that normal exit reaches the
        /// association fix-up after the loop, so an early return defers the fix-up to the next
        /// call.
        /// </summary>
        private static void CustomReadChildElements(SerializationContext serializationContext, DataContext element, XmlReader reader)
        {
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)

            {
                // reader.Name is the qualified name, prefix included, whereas TryCreateInstance
                // compares LocalName. A prefixed tag such as x:Table therefore matches none of
                // these cases.
                var localName = reader.Name;
                switch (localName)
                {
                    case "Connection":
                        {
                            // The DesignConnection serializer creates the connection from the
                            // current element. Its Read advances the reader past that element,
                            // which lets the loop continue without an explicit Skip.
                            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(DesignConnection.DomainClassId);
                            ModelElement instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition);
                            serializer.Read(serializationContext, instance, reader);
                            // A later Connection element simply replaces this assignment.
                            element.DesignConnection = (DesignConnection)instance;
                            continue;
                        }
                    case "Table":
                        {
                            // The Table's own attributes must be read before SkipToFirstChild
                            // moves the reader inside the Table, where they are no longer
                            // available.
                            var source = reader.GetAttribute("Name");
                            var member = reader.GetAttribute("Member");
                            SerializationUtilities.SkipToFirstChild(reader);

                            // The class element inside Table is read with a new
                            // DataClassSerializer rather than one taken from the directory.
                            var serializer = new DataClassSerializer();
                            var dataClass = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataClass;
                            // The class is attached to this context before its content is read, so
                            // it already belongs to the context while Read runs.
                            dataClass!.DataContext = element;
                            serializer.Read(serializationContext, dataClass, reader);
                            // Source and MemberName are set after Read, so the Table attributes
                            // take precedence over any values the class element itself set.
                            dataClass.Source = source;
                            dataClass.MemberName = member;
                            // After the class element, the reader stands on the next node inside
                            // Table. Only when that name ends in Function are the insert, update
                            // and delete functions read; on the Table end tag the name is Table
                            // and this block is skipped.
                            var localTable = reader.Name;
                            if (localTable.EndsWith("Function")) // Procedures....
                            {
                                // Loops over the sibling function elements. An unrecognized
                                // element is skipped and the loop checks the next node. The loop
                                // ends at the first non-element node, normally the Table end tag.
                                while (reader.NodeType == XmlNodeType.Element)
                                {
                                    RelatedMethodType type;
                                    switch (reader.Name)
                                    {
                                        case "InsertFunction":
                                            type = RelatedMethodType.InsertMethod;
                                            break;
                                        case "UpdateFunction":
                                            type = RelatedMethodType.UpdateMethod;
                                            break;
                                        case "DeleteFunction":
                                            type = RelatedMethodType.DeleteMethod;
                                            break;
                                        default:
                                            SerializationUtilities.Skip(reader);
                                            continue;
                                    }
                                    // Each function becomes a new StoredProcedure added to the
                                    // class's related methods. Its BackingMethod is filled in
                                    // later, when a top-level Function with the same FunctionId is
                                    // read.
                                    var rmethod = new StoredProcedure(element.Store, null) { MethodType = type };
                                    dataClass.RelatedMethod.Add(rmethod);
                                    var id = reader.GetAttribute("FunctionId");
                                    if (!string.IsNullOrEmpty(id))
                                    {
                                        rmethod.FunctionId = reader.GetAttribute("FunctionId");
                                    }
                                    // An empty function element has no Argument children, so it is
                                    // only skipped below.
                                    if (!reader.IsEmptyElement)
                                    {
                                        SerializationUtilities.SkipToFirstChild(reader);
                                        // Each child is skipped once read; only an Argument's
                                        // attributes are read.
                                        while (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                                        {
                                            if (reader.Name == "Argument")
                                            {
                                                // Each Argument becomes a MethodParameter on the new
                                                // procedure, in document order.
                                                var mp = new MethodParameter(element.Partition, null);
                                                rmethod.MethodParameters.Add(mp);
                                                var p = reader.GetAttribute("Parameter");
                                                if (!string.IsNullOrEmpty(p))
                                                {
                                                    mp.Name = p;
                                                }
                                                p = reader.GetAttribute("Member");
                                                if (!string.IsNullOrEmpty(p))
                                                {
                                                    // The Member attribute is resolved by name against
                                                    // the member properties read from the class element.
                                                    // The first match wins, and no match leaves
                                                    // MemberProperty unset.
                                                    foreach (var prop in dataClass.MemberProperty)
                                                    {
                                                        if (prop.Name == p)
                                                        {
                                                            mp.MemberProperty = prop;
                                                            break;
                                                        }
                                                    }
                                                }
                                                p = reader.GetAttribute("Version");
                                                // Only the exact text Original changes Version; any
                                                // other or missing value keeps the parameter's
                                                // initial version. The writer emits Original for
                                                // every version other than Current.
                                                if (p == "Original")
                                                {
                                                    mp.Version = PropertyVersion.Original;
                                                }
                                            }
                                            SerializationUtilities.Skip(reader);
                                        }
                                    }
                                    // Steps past the function element, or past its end tag when
                                    // its children were read, so the outer loop sees the next
                                    // sibling.
                                    SerializationUtilities.Skip(reader);
                                }
                            }
                            // When the reader stands on the Table end tag, this steps past it so
                            // the next child of Database becomes current. An element that is still
                            // unread at this point is skipped instead.
                            SerializationUtilities.Skip(reader);
                            continue;
                        }

                    // Function Method
                    case "Function":
                        {
                            // A top-level Function is read as a StoredProcedure through the
                            // directory's serializer and is attached to the context before Read
                            // fills it in.
                            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(StoredProcedure.DomainClassId);
                            var instance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as StoredProcedure;
                            element.RelatedMethod.Add(instance);
                            serializer.Read(serializationContext, instance, reader);
                            // Makes this procedure the backing method of every table function with
                            // the same FunctionId, ignoring Select and Any methods. Only classes
                            // already read are searched, so this relies on Table elements coming
                            // before Function elements, which is the order
                            // CustomWriteChildElements writes. For example, an UpdateFunction with
                            // FunctionId F1 inside a Table, followed by a Function with FunctionId
                            // F1, gets that Function as its BackingMethod.
                            if (!string.IsNullOrEmpty(instance.FunctionId))
                            {
                                foreach (var dc in element.Elements)
                                {
                                    foreach (RelatedMethod rm in dc.RelatedMethod)
                                    {
                                        if (rm.MethodType != RelatedMethodType.SelectMethod &&
                                            rm.MethodType != RelatedMethodType.Any &&
                                            rm.FunctionId == instance.FunctionId)
                                        {
                                            rm.BackingMethod = instance;
                                        }
                                    }
                                }
                            }
                            continue;
                        }
                    default:
                        return;
                }
            }
            {
                // Runs after the children are read. It scans every Association in the store, not
                // only those of this context, and clears BiDirectional wherever no child
                // collection property is set.
                var associations = element.Store.ElementDirectory.FindElements(Association.DomainClassId);
                foreach (Association association in associations)
                {
                    if (association.ChildCollectionProperty == null)
                    {
                        association.BiDirectional = false;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the children after the base class's elements. CustomWriteChildElements is not
        /// called if base writing failed.
        /// </summary>
        protected void CustomWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            base.WriteElements(serializationContext, element, writer);
            var r = element as DataContext;
            // The rest of this method is just a series of elements that represent links that this element holds.

            if (!serializationContext.Result.Failed)
            {
                CustomWriteChildElements(serializationContext, r, writer);
            }
        }
        /// <summary>
        /// Writes the children in the order connection, tables, then top-level functions. This is
        /// the order CustomReadChildElements needs so that table functions can find their backing
        /// methods by FunctionId when the file is read back.
        /// </summary>
        private static void CustomWriteChildElements(SerializationContext serializationContext, DataContext element, XmlWriter writer)
        {
            if (element.DesignConnection != null)
            {
                var dc = element.DesignConnection;
                // The connection is written by the serializer registered for its actual domain
                // class, so a subclass writes its own tag.
                var serializer = serializationContext.Directory.GetSerializer(dc.GetDomainClass().Id);
                serializer.Write(serializationContext, dc, writer);
            }
            foreach (var dc in element.Elements)
            {
                // Classes in Elements that are not entity classes get no Table element.
                if (dc.IsEntityClass)
                {
                    if (Inheritance.GetBaseClass(dc) == null) // Only base classes are written here.
                    {
                        // Table carries Source as Name and MemberName as Member, mirroring the
                        // reader, which restores them after reading the class element.
                        writer.WriteStartElement("Table");
                        writer.WriteAttributeString("Name", dc.Source);
                        if (!string.IsNullOrEmpty(dc.MemberName))
                        {
                            writer.WriteAttributeString("Member", dc.MemberName);
                        }
                        // The class is written by the DataClassBase serializer whatever its
                        // concrete type, nested directly inside Table, where the reader expects it
                        // as the first child.
                        var serializer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
                        serializer.Write(serializationContext, dc, writer);

                        #region Functions, if exist...
                        // Only insert, update and delete methods become InsertFunction,
                        // UpdateFunction and DeleteFunction elements. Other method types are
                        // skipped, matching the three names the reader accepts.
                        foreach (RelatedMethod rm in dc.RelatedMethod)
                        {
                            string name;
                            switch (rm.MethodType)
                            {
                                case RelatedMethodType.InsertMethod:
                                    name = "InsertFunction";
                                    break;
                                case RelatedMethodType.UpdateMethod:
                                    name = "UpdateFunction";
                                    break;
                                case RelatedMethodType.DeleteMethod:
                                    name = "DeleteFunction";
                                    break;
                                default:
                                    continue;
                            }
                            writer.WriteStartElement(name);
                            // A backing method without an id gets one generated here, so saving
                            // can change the model. The id written below is what the reader later
                            // uses to reconnect the table function to its Function element.
                            if (string.IsNullOrEmpty(rm.BackingMethod.FunctionId))
                            {
                                rm.BackingMethod.GenerateFunctionID();
                            }
                            writer.WriteAttributeString("FunctionId", rm.BackingMethod.FunctionId);
                            foreach (MethodParameter mp in rm.MethodParameters)
                            {
                                // Return-value parameters are left out. Every other parameter
                                // becomes an Argument with its name, the member property's name
                                // when one is set, and Version="Original" for any version other
                                // than Current.
                                if (mp.Direction != ParameterDirection.ReturnValue)
                                {
                                    writer.WriteStartElement("Argument");
                                    writer.WriteAttributeString("Parameter", mp.Name);
                                    if (mp.MemberProperty != null)
                                    {
                                        writer.WriteAttributeString("Member", mp.MemberProperty.Name);
                                    }
                                    if (mp.Version != PropertyVersion.Current)
                                    {
                                        writer.WriteAttributeString("Version", "Original");
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                            writer.WriteEndElement();
                        }
                        #endregion

                        writer.WriteEndElement();
                    }
                }
            }
            // Only related methods of type SelectMethod are written at the top level, each by the
            // serializer of its actual domain class.
            foreach (RelatedMethod rm in element.RelatedMethod)
            {
                if (rm.MethodType == RelatedMethodType.SelectMethod)
                {
                    var serializer = serializationContext.Directory.GetSerializer(rm.GetDomainClass().Id);
                    serializer.Write(serializationContext, rm, writer);
                }
            }
        }
        #endregion

        #region Nested type: ORDesignerSerializationBehaviorSchemaValidationCallback

        /// <summary>
        /// Passes schema validation errors from XmlReaderSettings on to the serialization messages.
        /// The handler has to be attached to the settings before the validating reader exists, so
        /// that reader is supplied afterwards through the Reader setter. An event raised before
        /// that point would be reported with a null reader.
        /// </summary>
        private sealed class ORDesignerSerializationBehaviorSchemaValidationCallback
        {
            private readonly SerializationContext serializationContext;
            private XmlReader reader;

            internal ORDesignerSerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
            {
                this.serializationContext = serializationContext;
            }

            internal XmlReader Reader { [DebuggerStepThrough] set => reader = value; }

            /// <summary>
            /// Reports each validation event as a schema error at the reader's position. Nothing is
            /// reported when the callback was constructed without a context.
            /// </summary>
            internal void Handler(object sender, ValidationEventArgs e)
            {
                if (serializationContext != null)
                {
                    ORDesignerSerializationBehaviorSerializationMessages.SchemaValidationError(
                        serializationContext,
                        reader,
                        e.Message);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="DataContextSerializer"/>.
        /// </summary>
        public DataContextSerializer()
        {
            // The constructor hook runs DefaultConstructor, which does nothing. Both lookup tables
            // stay null until they are first needed.
            CustomConstructor();
        }

        private void DefaultConstructor()
        {
        }

        private void CustomConstructor()
            => DefaultConstructor();

        #endregion

        #region XmlTagName

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.XmlTagName"/>.
        /// </summary>
        public override string XmlTagName => CustomXmlTagName;

        /// <summary>
        /// Root tag of a serialized DataContext. The write methods open it and TryCreateInstance
        /// compares the current element's local name against it.
        /// </summary>
        private string DefaultXmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "Database";
            }
        }

        #endregion

        #region MonikerTagName

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.MonikerTagName"/>.
        /// </summary>
        public override string MonikerTagName => CustomMonikerTagName;

        /// <summary>
        /// Tag that DefaultWriteMoniker writes and DefaultTryCreateMonikerInstance matches for
        /// references to a DataContext.
        /// </summary>
        private string DefaultMonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                return "DataContextMoniker";
            }
        }

        #endregion

        #region MonikerAttributeName

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.MonikerAttributeName"/>.
        /// </summary>
        public override string MonikerAttributeName => CustomMonikerAttributeName;

        /// <summary>
        /// Attribute on the moniker element that holds the serialized reference.
        /// DefaultCreateMonikerInstance reports MissingMoniker when it is absent or empty.
        /// </summary>
        private string DefaultMonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                return "Name";
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.Read"/>.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
            => CustomRead(serializationContext, element, reader);

        // Element serializer.
        private void DefaultRead(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // Read the properties, elements and links that we are deserializing with this element.
            ReadPropertiesFromAttributes(serializationContext, element, reader);

            // Check to see if a serialization error occured
            if (!serializationContext.Result.Failed)
            {
                // An empty element such as <Database .../> has no children, so the loop is skipped
                // and only the final Skip runs.
                if (!reader.IsEmptyElement)
                {
                    // Position the reader on the next startElement.
                    SerializationUtilities.SkipToFirstChild(reader);

                    // Read the child elements.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadElements consumes the children it recognizes and returns with the
                        // reader on the first one it does not. The check below reports and skips
                        // that child, and the loop calls ReadElements again for the rest. With
                        // children Connection, Foo, Table, the first call reads Connection and
                        // stops at Foo. Foo is then reported and skipped, and the second call
                        // reads Table.
                        ReadElements(serializationContext, element, reader);

                        // If we get here, something went wrong. Skip the unrecognized element
                        // and keep going.
                        if (!serializationContext.Result.Failed && (!reader.EOF && reader.NodeType == XmlNodeType.Element))
                        {
                            ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }

            // Move the XmlReader to the next element.
            SerializationUtilities.Skip(reader);
        }

        #endregion

        #region ReadPropertiesFromAttributes

        // Element serializer.
        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.ReadPropertiesFromAttributes"/>.
        /// </summary>
        protected override void ReadPropertiesFromAttributes(
            SerializationContext serializationContext,
            ModelElement element,
            XmlReader reader) => CustomReadPropertiesFromAttributes(serializationContext, element, reader);

        // Element serializer.
        private void DefaultReadPropertiesFromAttributes(
            SerializationContext serializationContext,
            ModelElement element,
            XmlReader reader)
        {
            // This variant covers a different set of attributes from
            // CustomReadPropertiesFromAttributes. It reads BaseType and EntityBase, but not Class,
            // Name, Framework, the namespaces, AutoProperties or the NHibernate classes. Each
            // value is unescaped and parsed with SerializationUtilities.TryGetValue. A rejected
            // value records IgnoredPropertyValue and leaves the property unchanged instead of
            // throwing.
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            DataContext dataContext = element as DataContext;

            // Each block first checks the failure flag, so once any earlier step has marked the
            // context failed the remaining attributes are not read. A missing attribute is
            // skipped, but an empty one is still passed to TryGetValue, unlike the custom reader,
            // which ignores empty values.
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("Modifier");

                if (value != null)
                {
                    // The out variable's type picks the parse target, here ClassModifier. Each
                    // block below repeats this with the type that is also named in its
                    // IgnoredPropertyValue message.
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out ClassModifier enumValue))
                    {
                        dataContext.InheritanceModifier = enumValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "Modifier",
                            typeof(ClassModifier),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("AccessModifier");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out AccessModifier enumValue))
                    {
                        dataContext.AccessModifier = enumValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "AccessModifier",
                            typeof(AccessModifier),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("BaseType");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out string stringValue))
                    {
                        dataContext.BaseType = stringValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "BaseType",
                            typeof(String),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("Serialization");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out SerializationMode enumValue))
                    {
                        dataContext.Serialization = enumValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "Serialization",
                            typeof(SerializationMode),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("Provider");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out string stringValue))
                    {
                        dataContext.Provider = stringValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "Provider",
                            typeof(String),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("ExternalMapping");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out bool boolValue))
                    {
                        dataContext.ExternalMapping = boolValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "ExternalMapping",
                            typeof(Boolean),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("EntityBase");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out string stringValue))
                    {
                        dataContext.EntityBase = stringValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "EntityBase",
                            typeof(String),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("ImportNamespaces");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out string stringValue))
                    {
                        dataContext.ImportNamespaces = stringValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "ImportNamespaces",
                            typeof(String),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("ChineseCharacterToPinyin");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out bool boolValue))
                    {
                        dataContext.ChineseCharacterToPinyin = boolValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "ChineseCharacterToPinyin",
                            typeof(Boolean),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("TargetProjects");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out string stringValue))
                    {
                        dataContext.TargetProjects = stringValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "TargetProjects",
                            typeof(String),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("ShowSql");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out bool boolValue))
                    {
                        dataContext.ShowSql = boolValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "ShowSql",
                            typeof(Boolean),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                // CommandTimeout parses into an int. Text that TryGetValue rejects is reported
                // through IgnoredPropertyValue and the old value is kept.
                var value = reader.GetAttribute("CommandTimeout");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out int intValue))
                    {
                        dataContext.CommandTimeout = intValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "CommandTimeout",
                            typeof(Int32),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("PerClassPerFile");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out bool boolValue))
                    {
                        dataContext.PerClassPerFile = boolValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "PerClassPerFile",
                            typeof(Boolean),
                            value);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var value = reader.GetAttribute("MappingType");

                if (value != null)
                {
                    if (SerializationUtilities.TryGetValue(
                         SerializationUtilities.UnescapeXmlString(value),
                         out MappingType enumValue))
                    {
                        dataContext.MappingType = enumValue;
                    }
                    else
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.IgnoredPropertyValue(
                            serializationContext,
                            reader,
                            "MappingType",
                            typeof(MappingType),
                            value);
                    }
                }
            }
        }
        #endregion

        #region ReadElements

        // Element serializer.
        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.ReadElements"/>.
        /// </summary>
        protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) => CustomReadElements(serializationContext, element, reader);

        // Element serializer.
        private void DefaultReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            // Same shape as CustomReadElements, but the children go to ReadChildElements, which
            // reads them as links of the domain relationships rather than by fixed tag names.
            base.ReadElements(serializationContext, element, reader);
            DataContext dataContext = element as DataContext;

            // Read by looping over all the child elements, in a semi-greedy way.
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                ReadChildElements(serializationContext, dataContext, reader);
            }
        }

        /// <summary>
        /// For each child this tries, in order: a design connection, while the context has no
        /// connection link yet, as a moniker or a derived link; then a DataClass; then a derived
        /// DataContextHasElements link; then a related method, as a moniker or a derived link. The
        /// first match consumes the element and the loop continues. If nothing matches, the loop
        /// breaks with the reader on that element so the caller can report it.
        /// </summary>
        private static void ReadChildElements(SerializationContext serializationContext, DataContext element, XmlReader reader)
        {
            // Read by looping over all the child elements, in a semi-greedy way.
            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                DomainClassXmlSerializer serializer;
                // See if the element is a nested element of this element which is embedded in an
                // outer link element, which is a child element of the element represented by this
                // serializer.
                if (DomainRoleInfo.GetElementLinks<DataContextHasDesignConnection>(element, DataContextHasDesignConnection.DesignConnectionDomainRoleId).Count == 0)
                {
                    serializer = serializationContext.Directory.GetSerializer(DesignConnection.DomainClassId);
                    // A moniker tag yields only a reference. The link created next ties the
                    // context to it, and Skip steps past the moniker element because nothing else
                    // consumes it.
                    var moniker = serializer.TryCreateMonikerInstance(serializationContext, reader, element, DataContextHasDesignConnection.DomainClassId, element.Partition);
                    if (moniker != null)
                    {
                        var link = new DataContextHasDesignConnection(element.Partition, new RoleAssignment[] { new RoleAssignment(DataContextHasDesignConnection.DesignConnectionDomainRoleId, element), new RoleAssignment(DataContextHasDesignConnection.DataContextDomainRoleId, moniker) });
                        SerializationUtilities.Skip(reader);
                        continue;
                    }
                    else
                    {
                        var relSerializer = serializationContext.Directory.GetSerializer(DataContextHasDesignConnection.DomainClassId) as DomainRelationshipXmlSerializer;
                        // If the element is instead a full element of a subclass of
                        // DataContextHasDesignConnection, the link is created, this context is set
                        // as a role player, and the link's own serializer reads the rest and
                        // advances the reader.
                        if (relSerializer!.TryCreateDerivedInstance(serializationContext, reader, element.Partition) is DataContextHasDesignConnection createdInstance)
                        {
                            DomainRoleInfo.SetRolePlayer(createdInstance, DataContextHasDesignConnection.DesignConnectionDomainRoleId, element);
                            serializer = serializationContext.Directory.GetSerializer(createdInstance.GetDomainClass().Id);
                            serializer.Read(serializationContext, createdInstance, reader);
                            continue;
                        }
                    }
                }

                serializer = serializationContext.Directory.GetSerializer(DataClassBase.DomainClassId);
                // When the DataClassBase serializer produces a DataClass for this tag, it is added
                // to Elements first and then read by the serializer for its own domain class.
                // Otherwise the next kind of child is tried.
                if (serializer.TryCreateInstance(serializationContext, reader, element.Partition) is DataClass createdInstance2)
                {
                    element.Elements.Add(createdInstance2);
                    serializer = serializationContext.Directory.GetSerializer(createdInstance2.GetDomainClass().Id);
                    serializer.Read(serializationContext, createdInstance2, reader);
                    continue;
                }

                // See if the element represents an instance of a derived domain relationship class of a relationship class.
                var relSerializer2 = serializationContext.Directory.GetSerializer(DataContextHasElements.DomainClassId) as DomainRelationshipXmlSerializer;
                if (relSerializer2!.TryCreateDerivedInstance(serializationContext, reader, element.Partition) is DataContextHasElements createdInstance3)
                {
                    DomainRoleInfo.SetRolePlayer(createdInstance3, DataContextHasElements.DataContextDomainRoleId, element);
                    serializer = serializationContext.Directory.GetSerializer(createdInstance3.GetDomainClass().Id);
                    serializer.Read(serializationContext, createdInstance3, reader);
                    continue;
                }

                // See if the element is a nested element of this element which is embedded in an
                // outer link element, which is a child element of the element represented by this
                // serializer.
                serializer = serializationContext.Directory.GetSerializer(RelatedMethod.DomainClassId);
                // Related methods are held by reference. A moniker tag creates a
                // DataContextHasRelatedMethods link to the resolved method and is then skipped.
                var moniker2 = serializer.TryCreateMonikerInstance(serializationContext, reader, element, DataContextHasRelatedMethods.DomainClassId, element.Partition);
                if (moniker2 != null)
                {
                    var link = new DataContextHasRelatedMethods(element.Partition, new RoleAssignment[] { new RoleAssignment(DataContextHasRelatedMethods.DataContextDomainRoleId, element), new RoleAssignment(DataContextHasRelatedMethods.RelatedMethodDomainRoleId, moniker2) });
                    SerializationUtilities.Skip(reader);
                    continue;
                }
                else
                {
                    var relSerializer3 = serializationContext.Directory.GetSerializer(DataContextHasRelatedMethods.DomainClassId) as DomainRelationshipXmlSerializer;
                    if (relSerializer3!.TryCreateDerivedInstance(serializationContext, reader, element.Partition) is DataContextHasRelatedMethods createdInstance4)
                    {
                        DomainRoleInfo.SetRolePlayer(createdInstance4, DataContextHasRelatedMethods.DataContextDomainRoleId, element);
                        serializer = serializationContext.Directory.GetSerializer(createdInstance4.GetDomainClass().Id);
                        serializer.Read(serializationContext, createdInstance4, reader);
                        continue;
                    }
                }
                break;
            }
        }
        #endregion

        #region TryCreateInstance

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.TryCreateInstance"/>.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
            => CustomTryCreateInstance(serializationContext, reader, partition);

        // Element serializer.
        private ModelElement DefaultTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            if (partition == null)
            {
                throw new ArgumentNullException(nameof(partition));
            }
            // Stays null when the context has already failed, when the reader is not on an
            // element, or when the tag matches neither this class nor any known subclass.
            ModelElement createdInstance = null;

            // Don't bother to create an instance if we've already got an error.
            if (!serializationContext.Result.Failed)
            {
                // Return null if we are not at an element.
                if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    // See whether the reader is currently at our the instance element.
                    var localName = reader.LocalName;
                    // Tag comparison uses the current culture and is case-sensitive, so Database
                    // matches and database does not.
                    if (string.Compare(localName, XmlTagName, StringComparison.CurrentCulture) == 0)
                    {
                        createdInstance = CreateInstance(serializationContext, reader, partition);
                    }
                    else
                    {
                        // Construct a table that maps element names to DataContextSerializers for
                        // the DataContext domain class (including derived
                        // classes), if we haven't already done so.
                        if (derivedClasses == null)
                        {
                            // The table is built on the first element whose tag is not Database
                            // and is reused by later calls on this serializer instance.
                            ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                        }

                        // See if the element maps directly to a concrete domain class.
                        if (derivedClasses.TryGetValue(localName, out var derivedClass) && derivedClass is not null)
                        {
                            // A subclass element is created by that subclass's serializer, which
                            // has to be a DataContextSerializer for this cast to yield it.
                            var serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataContextSerializer;
                            createdInstance = serializer!.CreateInstance(serializationContext, reader, partition);
                        }
                    }
                }
            }

            // Caller can check (serializationContext.Result.Failed == true) to determine if any errors occurred.
            return createdInstance;
        }

        // Element serializer.
        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.CreateInstance"/>.
        /// </summary>
        protected override ModelElement CreateInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            Partition partition) => CustomCreateInstance(serializationContext, reader, partition);

        // Element serializer.
        private ModelElement DefaultCreateInstance(
            SerializationContext serializationContext,
            XmlReader reader,
            Partition partition)
        {
            // A new DataContext is created with no property assignments; all its values come from
            // the Read that follows.
            var createdInstance = new DataContext(partition, new PropertyAssignment[0]);
            return createdInstance;
        }

        /// <summary>
        /// Collects every non-abstract descendant of DataContext that has a serializer with a
        /// non-empty tag name. Keys compare with the current culture, and Add throws
        /// ArgumentException if two descendants share a tag name.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            var thisClass = domainDataDirectory.GetDomainClass(DataContext.DomainClassId);
            var descendants = thisClass.AllDescendants;
            if (descendants != null)
            {
                foreach (var descendant in descendants)
                {
                    var descendantType = descendant.ImplementationClass;
                    if (!descendantType.IsAbstract)
                    {
                        var descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                        if (descendantSerializer != null)
                        {
                            var descendantXmlTagName = descendantSerializer.XmlTagName;
                            if (!string.IsNullOrEmpty(descendantXmlTagName))
                            {
                                derivedClasses.Add(descendantXmlTagName, descendant);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region TryCreateMonikerInstance

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.TryCreateMonikerInstance"/>.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext,
            XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
            => CustomTryCreateMonikerInstance(
                serializationContext,
                reader,
                sourceRolePlayer,
                relDomainClassId,
                partition);

        /// <summary>
        /// Moniker counterpart of DefaultTryCreateInstance. With the reader on a DataContextMoniker
        /// element it builds the moniker itself. Otherwise it looks the tag up among subclass
        /// moniker tags, building that table when first needed, and failing that returns null.
        /// sourceRolePlayer is required because the moniker name is qualified relative to it.
        /// </summary>
        private Moniker DefaultTryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException(nameof(sourceRolePlayer));
            }
            if (partition == null)
            {
                throw new ArgumentNullException(nameof(partition));
            }
            Moniker createdMoniker = null;

            // Don't bother to create an instance if we've already got an error.
            if (!serializationContext.Result.Failed)
            {
                // Return null if we are not at an element.
                if (!reader.EOF && reader.NodeType == XmlNodeType.Element)
                {
                    // See whether the reader is currently at our the instance element.
                    var localName = reader.LocalName;
                    if (string.Compare(localName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                    {
                        createdMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                    else
                    {
                        // Construct a table that maps element names to DataContextSerializers for
                        // the DataContext domain class (including derived
                        // classes), if we haven't already done so.
                        if (derivedClassMonikers == null)
                        {
                            ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                        }

                        // See if the element maps directly to a concrete domain class.
                        if (derivedClassMonikers.TryGetValue(localName, out var derivedClass) && derivedClass is not null)
                        {
                            var serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataContextSerializer;
                            createdMoniker = serializer!.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                        }
                    }
                }
            }

            // Caller can check (serializationContext.Result.Failed == true) to determine if any errors occurred.
            return createdMoniker;
        }

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.CreateMonikerInstance"/>.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
            XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
            => CustomCreateMonikerInstance(
                serializationContext,
                reader,
                sourceRolePlayer,
                relDomainClassId,
                partition);

        // Element serializer.
        private Moniker DefaultCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader,
            ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            // The moniker name is unescaped before use. A missing or empty Name attribute is
            // reported and yields null instead of a moniker, so ReadChildElements goes on to its
            // next attempt.
            var monikerName = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
            if (string.IsNullOrEmpty(monikerName))
            {
                ORDesignerSerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
                return null;
            }

            // Use the SourceRolePlayer to qualify the name to get its domain moniker.
            var relSerializer =
                serializationContext.Directory.GetSerializer(relDomainClassId) as
                DomainRelationshipXmlSerializer;
            // The relationship serializer turns the plain name into a moniker for the DataContext
            // domain class in this store, qualified by sourceRolePlayer.
            var createdMoniker = relSerializer!.MonikerizeReference(
                serializationContext,
                sourceRolePlayer,
                DataContext.DomainClassId,
                monikerName,
                partition.Store);

            // Stash away the source location
            createdMoniker.Location = serializationContext.Location;
            // Line and column are recorded only when the reader exposes IXmlLineInfo; the location
            // from the context is set either way.
            if (reader is IXmlLineInfo xi)
            {
                createdMoniker.Line = xi.LineNumber;
                createdMoniker.Column = xi.LinePosition;
            }
            return createdMoniker;
        }

        /// <summary>
        /// Same as ConstructDerivedClassesLookupTable, but keyed by moniker tag name and without
        /// the IsAbstract filter. A duplicate moniker tag among descendants makes Add throw
        /// ArgumentException.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            var thisClass = domainDataDirectory.GetDomainClass(DataContext.DomainClassId);
            var descendants = thisClass.AllDescendants;
            if (descendants != null)
            {
                foreach (var descendant in descendants)
                {
                    var descendantSerializer = serializationContext.Directory.GetSerializer(descendant.Id);
                    if (descendantSerializer != null)
                    {
                        var descendantMonikerTagName = descendantSerializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(descendantMonikerTagName))
                        {
                            derivedClassMonikers.Add(descendantMonikerTagName, descendant);
                        }
                    }
                }
            }
        }
        #endregion

        #region WriteMoniker

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.WriteMoniker"/>.
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
            => CustomWriteMoniker(serializationContext, element, writer, sourceRolePlayer, relSerializer);

        // Element serializer.
        private void DefaultWriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            // Produces <DataContextMoniker Name="..."/>, where the name is whatever
            // relSerializer.SerializeReference returns for the element relative to
            // sourceRolePlayer. All five arguments must be non-null.
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException(nameof(sourceRolePlayer));
            }
            if (relSerializer == null)
            {
                throw new ArgumentNullException(nameof(relSerializer));
            }

            // Serialize the reference.
            var serializedReference = relSerializer.SerializeReference(serializationContext, sourceRolePlayer, element);

            // Write the tag for this element.
            writer.WriteStartElement(MonikerTagName);

            // Write the serialized reference.
            writer.WriteAttributeString(MonikerAttributeName, serializedReference);

            // End the tag for this element.
            writer.WriteEndElement();
        }
        #endregion

        #region Write

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.Write(SerializationContext, ModelElement, XmlWriter, RootElementSettings)"/>.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
            => CustomWrite(serializationContext, element, writer, rootElementSettings);

        // Element serializer.
        private void DefaultWrite(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Start the root tag
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
            {
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            }
            else
            {
                writer.WriteStartElement(XmlTagName);
            }

            // Write version info (in the format 1.2.3.4)
            if (rootElementSettings != null && rootElementSettings.Version != null)
            {
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            }

            // Write the properties, elements and links that we are serializing with this element.
            WritePropertiesAsAttributes(serializationContext, element, writer);

            if (!serializationContext.Result.Failed)
            {
                WriteElements(serializationContext, element, writer);
            }

            // Close the root tag
            writer.WriteEndElement();
        }
        #endregion

        #region WritePropertiesAsAttributes

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.WritePropertiesAsAttributes"/>.
        /// </summary>
        protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
            => CustomWritePropertiesAsAttributes(serializationContext, element, writer);

        // Element serializer.
        private void DefaultWritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Writes attributes through SerializationUtilities.GetString. A value equal to its
            // default is left out unless WriteOptionalPropertiesWithDefaultValue is set: Modifier
            // None, AccessModifier Public, Serialization None, CommandTimeout 10 and MappingType
            // Attribute. Booleans are always written. Strings are written when non-empty, except
            // Provider, which is written whenever it is non-null.
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            DataContext dataContext = element as DataContext;

            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.InheritanceModifier;
                // The default is detected by comparing the serialized text ordinally, so the
                // comparison sees exactly what would be written.
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedPropValue, "None") != 0)
                    {
                        writer.WriteAttributeString("Modifier", serializedPropValue);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.AccessModifier;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedPropValue, "Public") != 0)
                    {
                        writer.WriteAttributeString("AccessModifier", serializedPropValue);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.BaseType;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue))
                {
                    writer.WriteAttributeString("BaseType", propValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.Serialization;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedPropValue, "None") != 0)
                    {
                        writer.WriteAttributeString("Serialization", serializedPropValue);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.Provider;
                if (!serializationContext.Result.Failed && propValue != null)
                {
                    writer.WriteAttributeString("Provider", propValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.ExternalMapping;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    writer.WriteAttributeString("ExternalMapping", serializedPropValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.EntityBase;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue))
                {
                    writer.WriteAttributeString("EntityBase", propValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.ImportNamespaces;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue))
                {
                    writer.WriteAttributeString("ImportNamespaces", propValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.ChineseCharacterToPinyin;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    writer.WriteAttributeString("ChineseCharacterToPinyin", serializedPropValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.TargetProjects;
                if (!serializationContext.Result.Failed && !string.IsNullOrEmpty(propValue))
                {
                    writer.WriteAttributeString("TargetProjects", propValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.ShowSql;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    writer.WriteAttributeString("ShowSql", serializedPropValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.CommandTimeout;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    // A timeout of 10 serializes to "10" and is omitted, while 30 is written. On
                    // reading, an omitted attribute leaves the property as it is.
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedPropValue, "10") != 0)
                    {
                        writer.WriteAttributeString("CommandTimeout", serializedPropValue);
                    }
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.PerClassPerFile;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    writer.WriteAttributeString("PerClassPerFile", serializedPropValue);
                }
            }
            if (!serializationContext.Result.Failed)
            {
                var propValue = dataContext.MappingType;
                var serializedPropValue = SerializationUtilities.GetString(serializationContext, propValue);
                if (!serializationContext.Result.Failed)
                {
                    if (serializationContext.WriteOptionalPropertiesWithDefaultValue || string.CompareOrdinal(serializedPropValue, "Attribute") != 0)
                    {
                        writer.WriteAttributeString("MappingType", serializedPropValue);
                    }
                }
            }
        }
        #endregion

        #region WriteElements

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.WriteElements"/>.
        /// </summary>
        protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
            => CustomWriteElements(serializationContext, element, writer);

        // Element serializer.
        private void DefaultWriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            // Base elements come first, then the relationship-based children through
            // WriteChildElements, unless writing has failed.
            base.WriteElements(serializationContext, element, writer);
            DataContext dataContext = element as DataContext;

            if (!serializationContext.Result.Failed)
            {
                WriteChildElements(serializationContext, dataContext, writer);
            }
        }

        /// <summary>
        /// Writes the three relationships in the order design connection, elements, related
        /// methods. A link whose runtime type is a subclass of its relationship is written in full
        /// by its own serializer. A link of exactly the relationship type is written through its
        /// target: embedded in full for elements, and as a moniker for the connection and related
        /// methods. The element and method loops stop at the first recorded failure.
        /// </summary>
        private static void WriteChildElements(SerializationContext serializationContext, DataContext element, XmlWriter writer)
        {
            // DataContextHasDesignConnection
            var designConnectionLink = DataContextHasDesignConnection.GetLinkToDesignConnection(element);
            if (!serializationContext.Result.Failed && designConnectionLink != null)
            {
                var relSerializer = serializationContext.Directory.GetSerializer(DataContextHasDesignConnection.DomainClassId) as DomainRelationshipXmlSerializer;
                var linkType = typeof(DataContextHasDesignConnection);
                if (designConnectionLink.GetType() != linkType)
                {
                    // Derived links are serialized in full form.
                    var derivedRelSerializer = serializationContext.Directory.GetSerializer(designConnectionLink.GetDomainClass().Id);
                    derivedRelSerializer.Write(serializationContext, designConnectionLink, writer);
                }
                else
                {
                    // Otherwise only a moniker to the target is written.
                    ModelElement target = designConnectionLink.DataContext;
                    // The moniker is written for the link's DataContext role player, with this
                    // element as the source role player that qualifies the reference.
                    var targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
                    targetSerializer.WriteMoniker(serializationContext, target, writer, element, relSerializer);
                }
            }

            // DataContextHasElements
            var elementLinks = DataContextHasElements.GetLinksToElements(element);
            if (!serializationContext.Result.Failed && elementLinks.Count > 0)
            {
                var linkType = typeof(DataContextHasElements);
                foreach (DataContextHasElements elementLink in elementLinks)
                {
                    if (serializationContext.Result.Failed)
                    {
                        break;
                    }

                    if (elementLink.GetType() != linkType)
                    {
                        var derivedRelSerializer = serializationContext.Directory.GetSerializer(elementLink.GetDomainClass().Id);
                        derivedRelSerializer.Write(serializationContext, elementLink, writer);
                    }
                    else
                    {
                        // Elements are embedded: the full element is written by the serializer of
                        // its own domain class, and ReadChildElements reads it back through the
                        // DataClassBase serializer.
                        ModelElement target = elementLink.Element;
                        var targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
                        targetSerializer.Write(serializationContext, target, writer);
                    }
                }
            }

            // DataContextHasRelatedMethods
            var relatedMethodLinks = DataContextHasRelatedMethods.GetLinksToRelatedMethod(element);
            if (!serializationContext.Result.Failed && relatedMethodLinks.Count > 0)
            {
                var relSerializer = serializationContext.Directory.GetSerializer(DataContextHasRelatedMethods.DomainClassId) as DomainRelationshipXmlSerializer;
                var linkType = typeof(DataContextHasRelatedMethods);
                foreach (DataContextHasRelatedMethods relatedMethodLink in relatedMethodLinks)
                {
                    if (serializationContext.Result.Failed)
                    {
                        break;
                    }

                    if (relatedMethodLink.GetType() != linkType)
                    {
                        var derivedRelSerializer = serializationContext.Directory.GetSerializer(relatedMethodLink.GetDomainClass().Id);
                        derivedRelSerializer.Write(serializationContext, relatedMethodLink, writer);
                    }
                    else
                    {
                        ModelElement target = relatedMethodLink.RelatedMethod;
                        var targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
                        targetSerializer.WriteMoniker(serializationContext, target, writer, element, relSerializer);
                    }
                }
            }
        }
        #endregion

        #region GetMonikerQualifier

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.GetMonikerQualifier"/>.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
            => CustomGetMonikerQualifier(directory, element);

        private string DefaultGetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            var r = element as DataContext;
            // An embedded DataContext takes its embedding parent's qualifier, asking the parent's
            // serializer, which may in turn ask its own parent. A DataContext with no embedding
            // parent has an empty qualifier.
            var embeddingParentInstance = DomainClassInfo.FindEmbeddingElement(r);
            if (embeddingParentInstance != null)
            {
                // The model element is itself embedded into some other parent.
                // Use its existing qualifier.
                var serializer = directory.GetSerializer(embeddingParentInstance.GetDomainClass().Id);
                return serializer.GetMonikerQualifier(directory, embeddingParentInstance);
            }

            return string.Empty;
        }
        #endregion

        #region CalculateQualifiedName

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.CalculateQualifiedName"/>.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) => CustomCalculateQualifiedName(directory, element);

        // Element serializer.
        private string DefaultCalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            // Builds a path-like name from the embedding chain. With no embedding parent, or one
            // whose qualified name is empty, a context named ShopContext gives /ShopContext. With
            // a parent name P that SimpleMonikerResolver treats as fully qualified it gives
            // P/ShopContext, and otherwise /P/ShopContext.
            var r = element as DataContext;
            var instanceName = r.Name;
            string parentQualifier = null;
            var embeddingParentInstance = DomainClassInfo.FindEmbeddingElement(r);
            if (embeddingParentInstance != null)
            {
                // The model element is itself embedded into some other parent, get its qualified name.
                var serializer = directory.GetSerializer(embeddingParentInstance.GetDomainClass().Id);
                parentQualifier = serializer.CalculateQualifiedName(directory, embeddingParentInstance);
            }
            if (string.IsNullOrEmpty(parentQualifier))
            {
                // The culture is passed to string.Format, but the format only joins strings, so it
                // does not affect the result.
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}", instanceName);
            }
            else if (SimpleMonikerResolver.IsFullyQualified(parentQualifier))
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}", parentQualifier, instanceName);
            }
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "/{0}/{1}", parentQualifier, instanceName);
        }
        #endregion

        #region ReadRootElement

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.ReadRootElement"/>.
        /// </summary>
        public override void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
        {
            // Entry point for reading a whole document. The version check runs first. If the root
            // element has a namespace and the resolver supplies schemas for it, the element is
            // read through a validating reader; otherwise it is read directly. element is not
            // checked here, but Read rejects null.
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // Look for a DSL version mismatch
            CheckVersion(serializationContext, reader);

            // Don't bother to create an instance if we've already got an error.
            if (!serializationContext.Result.Failed)
            {
                if (schemaResolver != null)
                {
                    // Extract the namespace URI from the reader
                    var namespaceUri = reader.NamespaceURI;
                    // An element without a namespace is never validated, even when a resolver is
                    // supplied.
                    if (!string.IsNullOrEmpty(namespaceUri))
                    {
                        // Only call unique schemas, skipping for now if there is
                        // no schema registered (we want to have the same fallback
                        // behavior as straight reader deserialization)
                        var schemas = schemaResolver.ResolveSchema(namespaceUri);
                        if (schemas != null && schemas.Count > 0)
                        {
                            // Several schemas for one namespace are reported as ambiguous, and the
                            // first one is used anyway.
                            if (schemas.Count > 1)
                            {
                                ORDesignerSerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, namespaceUri, schemas[0]);
                            }

                            // The schema set shares the reader's name table, so names seen by the
                            // validating reader and the original reader are the same atomized
                            // strings.
                            var set = new XmlSchemaSet(reader.NameTable);
                            set.Add(namespaceUri, schemas[0]);

                            var settings = new XmlReaderSettings();
                            settings.ConformanceLevel = ConformanceLevel.Auto;
                            settings.ValidationType = ValidationType.Schema;
                            settings.Schemas = set;
                            var validationHandler = new ORDesignerSerializationBehaviorSchemaValidationCallback(serializationContext);
                            // Every validation event goes to the callback, which reports it
                            // through the serialization messages instead of letting XmlReader
                            // throw.
                            settings.ValidationEventHandler += validationHandler.Handler;

                            using (var validatingReader = XmlReader.Create(reader, settings))
                            {
                                // The reader is handed to the callback only now, because it exists
                                // only after XmlReader.Create, which needs the settings that
                                // already carry the handler.
                                validationHandler.Reader = validatingReader;
                                Read(serializationContext, element, validatingReader);
                            }

                            // Returning here keeps the element from being read a second time by
                            // the plain Read below.
                            return;
                        }
                        else
                        {
                            // The missing schema is reported, then reading falls back to the plain
                            // reader below.
                            ORDesignerSerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, namespaceUri);
                        }
                    }
                }

                Read(serializationContext, element, reader);
            }
        }

        private static void CheckVersion(SerializationContext serializationContext, XmlReader reader)
        {
            Version defaultVersion = new Version("1.0.0.0");
            var versionAttribute = reader.GetAttribute("dslVersion");
            if (versionAttribute != null)
            {
                try
                {
                    Version targetVersion = new Version(versionAttribute);
                    if (targetVersion != defaultVersion)
                    {
                        ORDesignerSerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, defaultVersion, targetVersion);
                    }
                }
                catch (ArgumentException)
                {
                    ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(
                        serializationContext,
                        reader,
                        "dslVersion",
                        typeof(Version),
                        versionAttribute);
                }
                catch (FormatException)
                {
                    ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(
                        serializationContext,
                        reader,
                        "dslVersion",
                        typeof(Version),
                        versionAttribute);
                }
                catch (OverflowException)
                {
                    ORDesignerSerializationBehaviorSerializationMessages.InvalidPropertyValue(
                        serializationContext,
                        reader,
                        "dslVersion",
                        typeof(Version),
                        versionAttribute);
                }
            }
        }
        #endregion

        #region WriteRootElement

        /// <summary>
        /// See <see cref="DomainClassXmlSerializer.WriteRootElement"/>.
        /// </summary>
        public override void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
            if (serializationContext == null)
            {
                throw new ArgumentNullException(nameof(serializationContext));
            }
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Serialize using custom RootElementSettings so that we embed the namespace into the root element.
            RootElementSettings settings = new RootElementSettings();
            // This is the namespace that ReadRootElement reads from the root element and passes to
            // the schema resolver when the file is loaded again.
            settings.SchemaTargetNamespace = "http://schemas.microsoft.com/linqtosql/dbml/2007";
            settings.Version = new Version("1.0.0.0");
            Write(serializationContext, element, writer, settings);
        }

        #endregion

    }
}
