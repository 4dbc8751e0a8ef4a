/*
 * Reads the XML form of the DataClassHasProperties link, which joins a data class to a member
 * property, into a Visual Studio modeling store. Read handles one link element: it steps into its
 * children and hands them to ReadTargetRolePlayer, which attaches the first element the
 * MemberProperty serializer can create as the member-property end and reads it in full. Two
 * tag-to-class dictionaries for descendant link types are built lazily on the first lookup that
 * misses the base tag, and then kept on the serializer. Writing is not supported: Write and
 * CreateMonikerInstance throw, and WriteMoniker only reports an error. Qualified names and moniker
 * qualifiers are taken from the link's data class end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Relationship serializer found through serializationContext.Directory.GetSerializer; its only
    /// state is the two lazily built lookup tables below.
    /// </summary>
    internal class DataClassHasPropertiesSerializer : DomainRelationshipXmlSerializer
    {
        /// <summary>
        /// Maps the XmlTagName of each concrete descendant link class that has a serializer to its
        /// class info. It stays null until InternalTryCreateInstance first meets a tag other than
        /// this serializer's own. Keys compare by current culture and case.
        /// </summary>
        private Dictionary<String, DomainClassInfo> derivedClasses;
        /// <summary>
        /// Maps the MonikerTagName of descendant link classes, abstract ones included, to their
        /// class info. It is filled on the first TryCreateMonikerInstance call whose tag misses
        /// MonikerTagName.
        /// </summary>
        private Dictionary<String, DomainClassInfo> derivedClassMonikers;

        #region DataClassHasPropertiesSerializer Methods
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                // InternalTryCreateInstance compares the reader's local name to this with a
                // case-sensitive, current-culture comparison; "DataClassHasProperties" would not
                // match.
                return "dataClassHasProperties";
            }
        }
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                // Because this is empty, ConstructDerivedClassMonikersLookupTable leaves this type
                // out of derivedClassMonikers, as it skips empty tag names.
                return string.Empty;
            }
        }
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Expects the reader on a link element. The attribute hook runs first. In a non-empty
        /// element the first child is taken as the member property, and every later child goes
        /// through ReadElements. The trailing Skip runs on every path, failure included, so the
        /// caller's reader moves past this link.
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            #region Check Parameters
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
            // When the attribute step has failed, child reading is left out, but the reader is
            // still skipped below.
            if (!serializationContext.Result.Failed)
            {
                if (!reader.IsEmptyElement)
                {
                    // Skip to first subelement
                    SerializationUtilities.SkipToFirstChild(reader);

                    // The member property must come before any other child, because
                    // ReadTargetRolePlayer consumes elements until one of them can be created.
                    this.ReadTargetRolePlayer(serializationContext, element, reader);

                    // With the empty ReadElements hook, each remaining child element is reported
                    // and skipped here. The loop ends on the closing tag, at EOF, or when the
                    // result has failed.
                    while (
                        !serializationContext.Result.Failed &&
                        !reader.EOF &&
                        reader.NodeType == XmlNodeType.Element)
                    {
                        ReadElements(serializationContext, element, reader);

                        if (!serializationContext.Result.Failed &&
                            !reader.EOF &&
                            reader.NodeType == XmlNodeType.Element)
                        {
                            // Skipping right after the report guarantees progress; without it, the
                            // loop would keep seeing the same element forever.
                            ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
                else
                {
                    // A self-closing link element has no member-property child, so the link has
                    // only one end.
                    ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataClassHasProperties");
                }
            }
            SerializationUtilities.Skip(reader);
        }
        /// <summary>
        /// Walks sibling elements from the current position. It reports and skips each one the
        /// MemberProperty serializer cannot create, stops at the first one it can, and reports a
        /// dangling relationship if none was found.
        /// </summary>
        protected virtual void ReadTargetRolePlayer(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            #region Check Parameters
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
            ModelElement role = null;

            // The base MemberProperty serializer only decides whether the element can be created;
            // reading its content is left to the created element's own serializer.
            DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(MemberProperty.DomainClassId);

            while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                role = serializer.TryCreateInstance(serializationContext, reader, element.Partition);

                if (role != null)
                {
                    // Fills the member-property placeholder that CreateInstance left on the link.
                    DomainRoleInfo.SetRolePlayer(element as ElementLink, DataClassHasProperties.MemberPropertyDomainRoleId, role);
                    // The serializer is looked up by the created element's actual class id, so
                    // that class's reader reads its content even when it is not MemberProperty
                    // itself.
                    DomainClassXmlSerializer roleSerializer = serializationContext.Directory.GetSerializer(role.GetDomainClass().Id);
                    roleSerializer.Read(serializationContext, role, reader);
                    // Only the first matching element becomes the role player; any later children
                    // are left to the loop in Read.
                    break;
                }
                else
                {
                    ORDesignerSerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                    SerializationUtilities.Skip(reader);
                }
            }

            // role is still null when no element matched, or when the loop ended on a failure, EOF
            // or a non-element node before a match.
            if (role == null)
            {
                ORDesignerSerializationBehaviorSerializationMessages.DanglingRelationship(serializationContext, reader, "DataClassHasProperties");
            }
        }
        /// <summary>
        /// Empty hook: no attributes are read for this link here; a subclass can override it.
        /// </summary>
        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
        }
        /// <summary>
        /// Empty hook: because nothing is consumed, every child after the member property is
        /// reported as unexpected in Read unless a subclass overrides this.
        /// </summary>
        protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
        }
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            #region Check Parameters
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

            // false lets the base tag "dataClassHasProperties" create a plain link here.
            return InternalTryCreateInstance(serializationContext, reader, partition, /*derivedTypesOnly*/ false);
        }
        public override ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            #region Check Parameters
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

            // true sends even the base tag to the descendant table, so only subclass links can
            // come back.
            return InternalTryCreateInstance(serializationContext, reader, partition, /*derivedTypesOnly*/true) as ElementLink;
        }

        /// <summary>
        /// Returns null, without moving the reader, when the context has already failed, the reader
        /// is not on an element, or the tag is unknown. Example: if a concrete descendant's
        /// serializer reports XmlTagName "fooLink", a "fooLink" element is created by that
        /// serializer. A "dataClassHasProperties" element with derivedTypesOnly false is created
        /// directly.
        /// </summary>
        private ModelElement InternalTryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition, bool derivedTypesOnly)
        {
            ModelElement retVal = null;

            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                String tagName = reader.LocalName;

                if (!derivedTypesOnly && (String.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0))
                {
                    retVal = CreateInstance(serializationContext, reader, partition);
                }
                else
                {
                    if (derivedClasses == null)
                    {
                        // Built once per serializer instance and reused by all later calls.
                        ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo classInfo = null;
                    if (derivedClasses.TryGetValue(tagName, out classInfo) && (classInfo != null))
                    {
                        // Creation is handed to the descendant's own serializer, so the new link
                        // has that descendant's class.
                        DataClassHasPropertiesSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as DataClassHasPropertiesSerializer;
                        retVal = serializer.CreateInstance(serializationContext, reader, partition);
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Both ends start as placeholders. In this file only the member-property end is filled in
        /// later, by ReadTargetRolePlayer.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            return new DataClassHasProperties(
                partition,
                new RoleAssignment[] {
                    RoleAssignment.CreatePlaceholderRoleAssignment(DataClassHasProperties.DataClassDomainRoleId),
                    RoleAssignment.CreatePlaceholderRoleAssignment(DataClassHasProperties.MemberPropertyDomainRoleId)
                });
        }

        /// <summary>
        /// Fills derivedClasses from every descendant of DataClassHasProperties that is not
        /// abstract and whose serializer has a non-empty XmlTagName. Dictionary.Add throws
        /// ArgumentException if two descendants share a tag name.
        /// </summary>
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DataClassHasProperties.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo descendantClass in allDescendants)
                {
                    // Only need to check the concrete descendant classes
                    Type implType = descendantClass.ImplementationClass;
                    // Abstract classes cannot be instantiated, so their tags would be useless for
                    // creation.
                    if (!implType.IsAbstract)
                    {
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantClass.Id);
                        if (serializer != null)
                        {
                            String tagName = serializer.XmlTagName;
                            if (!string.IsNullOrEmpty(tagName))
                            {
                                derivedClasses.Add(tagName, descendantClass);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as InternalTryCreateInstance, but for moniker elements. A
        /// direct tag match would reach CreateMonikerInstance, which throws NotSupportedException.
        /// A match in the descendant table delegates to that descendant's serializer. An unknown
        /// tag returns null.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            #region Check Parameters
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

            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
            {
                String tagName = reader.LocalName;
                if (String.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
                {
                    moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                }
                else
                {
                    if (derivedClassMonikers == null)
                    {
                        // Built once and then reused; it is separate from derivedClasses because
                        // it is keyed by moniker tags, not element tags.
                        ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                    }

                    DomainClassInfo classInfo = null;
                    if (derivedClassMonikers.TryGetValue(tagName, out classInfo) && (classInfo != null))
                    {
                        DataClassHasPropertiesSerializer serializer = serializationContext.Directory.GetSerializer(classInfo.Id) as DataClassHasPropertiesSerializer;
                        moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                }
            }
            return moniker;
        }
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the element table, this one keeps abstract descendants too. Only a missing
        /// serializer or an empty MonikerTagName excludes a class. A duplicate moniker tag makes
        /// Add throw ArgumentException.
        /// </summary>
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

            DomainClassInfo baseClass = domainDataDirectory.GetDomainClass(DataClassHasProperties.DomainClassId);
            System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = baseClass.AllDescendants;
            if (allDescendants != null)
            {
                foreach (DomainClassInfo descendantClass in allDescendants)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(descendantClass.Id);
                    if (serializer != null)
                    {
                        String tagName = serializer.MonikerTagName;
                        if (!string.IsNullOrEmpty(tagName))
                        {
                            derivedClassMonikers.Add(tagName, descendantClass);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes nothing to the writer; it only records through the messages helper that this link
        /// cannot be written as a moniker.
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            ORDesignerSerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "DataClassHasProperties");
        }
        /// <summary>
        /// Saving this link type through this serializer always throws.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Empty hook that nothing in this class calls.
        /// </summary>
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
        }
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
        {
        }
        /// <summary>
        /// A link has no name of its own, so its qualified name is its data class's qualified name,
        /// computed by that class's serializer. It returns an empty string when the link has no
        /// data class.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Check Parameters
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            #endregion

            // The qualified name of the element is derived from it's unique role player. We only need to 
            // qualified name the unique element here.
            DataClassHasProperties link = element as DataClassHasProperties;
            ModelElement rolePlayer = link.DataClass;
            if (rolePlayer != null)
            {
                DomainClassXmlSerializer classSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
                return classSerializer.CalculateQualifiedName(directory, rolePlayer);
            }

            return string.Empty;
        }

        /// <summary>
        /// Delegates to the data class's serializer in the same way as CalculateQualifiedName, and
        /// returns an empty string when there is no data class.
        /// </summary>
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Check Parameters
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            #endregion

            // The moniker qualifier of the element comes from it's unique role player since the one end 
            // of the relationship is embedded with the many end. We only need to get the qualifier from 
            // the unique element
            DataClassHasProperties link = element as DataClassHasProperties;
            ModelElement rolePlayer = link.DataClass;
            if (rolePlayer != null)
            {
                DomainClassXmlSerializer classSerializer = directory.GetSerializer(rolePlayer.GetDomainClass().Id);
                return classSerializer.GetMonikerQualifier(directory, rolePlayer);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether this serializer for this relationship saves the "Id" for the relationship
        /// </summary>
        public override bool SerializesId
        {
            // false means no Id attribute is expected or written for this link.
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Gets a value indicating whether the serializer uses full qualified names when serializing model elements
        /// </summary>
        public override bool UsesFullForm
        {
            // false: the serializer does not use fully qualified names when serializing model
            // elements.
            get
            {
                return false;
            }
        }
        #endregion
    }
}
