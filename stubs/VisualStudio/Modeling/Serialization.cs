// Stand-in for the DSL Tools XML serialization support (Microsoft.VisualStudio.Modeling: serializer base classes and
// directory, SerializationContext/Result/Utilities, monikers and SimpleMonikerResolver; Modeling.Shell.ModelingSchemaResolver).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Microsoft.VisualStudio.Modeling
{
    public struct DomainXmlSerializerDirectoryEntry
    {
        public DomainXmlSerializerDirectoryEntry(Guid domainClassId, Type serializerType) { DomainClassId = domainClassId; SerializerType = serializerType; }
        public Guid DomainClassId { get; }
        public Type SerializerType { get; }
    }

    public struct DomainXmlSerializerNamespaceEntry
    {
        public DomainXmlSerializerNamespaceEntry(Guid domainClassId, string xmlNamespace) { DomainClassId = domainClassId; XmlNamespace = xmlNamespace; }
        public Guid DomainClassId { get; }
        public string XmlNamespace { get; }
    }

    public abstract class DomainXmlSerializationBehavior
    {
        public abstract ReadOnlyCollection<DomainXmlSerializerDirectoryEntry> AllSerializers { get; }
        public abstract ReadOnlyCollection<DomainXmlSerializerNamespaceEntry> AllNamespaces { get; }
    }

    /// <summary>Maps domain class ids to serializers; a class without its own serializer uses its nearest base class's.</summary>
    public class DomainXmlSerializerDirectory
    {
        private readonly Dictionary<Guid, Type> types = new Dictionary<Guid, Type>();
        private readonly Dictionary<Guid, DomainClassXmlSerializer> instances = new Dictionary<Guid, DomainClassXmlSerializer>();

        public void AddBehavior(DomainXmlSerializationBehavior behavior)
        {
            foreach (var e in behavior.AllSerializers)
            {
                if (!types.ContainsKey(e.DomainClassId)) types[e.DomainClassId] = e.SerializerType;
            }
        }

        public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
        {
            if (instances.TryGetValue(domainClassId, out var s)) return s;
            if (types.TryGetValue(domainClassId, out var t))
            {
                s = (DomainClassXmlSerializer)Activator.CreateInstance(t, true);
            }
            else if (DomainDataDirectory.Known.TryGetValue(domainClassId, out var cls) && cls.BaseDomainClass != null)
            {
                s = GetSerializer(cls.BaseDomainClass.Id);
            }
            instances[domainClassId] = s;
            return s;
        }
    }

    public sealed class RootElementSettings
    {
        public string SchemaTargetNamespace { get; set; }
        public Version Version { get; set; }
    }

    public interface ISchemaResolver
    {
        IList<string> ResolveSchema(string targetNamespace);
    }

    public enum SerializationMessageKind { Info, Warning, Error }

    public sealed class SerializationMessage
    {
        internal SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
        {
            Kind = kind; Message = message; Location = location; Line = line; Column = column;
        }
        public SerializationMessageKind Kind { get; }
        public string Message { get; }
        public string Location { get; }
        public int Line { get; }
        public int Column { get; }
        public override string ToString() => string.Format(CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", Location, Line, Column, Kind, Message);
    }

    public sealed class SerializationResult : IEnumerable<SerializationMessage>
    {
        private readonly List<SerializationMessage> messages = new List<SerializationMessage>();
        public bool Failed { get; set; }
        internal void Add(SerializationMessage m)
        {
            messages.Add(m);
            if (m.Kind == SerializationMessageKind.Error) Failed = true;
        }
        public IEnumerator<SerializationMessage> GetEnumerator() => messages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SerializationContext
    {
        public SerializationContext(DomainXmlSerializerDirectory directory) : this(directory, string.Empty, new SerializationResult()) { }
        public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult serializationResult)
        {
            Directory = directory; Location = location; Result = serializationResult;
        }
        public DomainXmlSerializerDirectory Directory { get; }
        public string Location { get; }
        public SerializationResult Result { get; }
        public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
    }

    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message) { }
        public SerializationException(SerializationResult result) : base(string.Join(Environment.NewLine, result.Select(m => m.ToString()))) { Result = result; }
        public SerializationResult Result { get; }
    }

    public struct ErrorPosition
    {
        public ErrorPosition(XmlReader reader)
        {
            var info = reader as IXmlLineInfo;
            Line = info?.LineNumber ?? 0;
            Column = info?.LinePosition ?? 0;
        }
        public int Line { get; }
        public int Column { get; }
    }

    public static class SerializationUtilities
    {
        public static void AddMessage(SerializationContext context, SerializationMessageKind kind, string message, IXmlLineInfo lineInfo)
            => context.Result.Add(new SerializationMessage(kind, message, context.Location, lineInfo?.LineNumber ?? 0, lineInfo?.LinePosition ?? 0));

        public static void AddMessage(SerializationContext context, SerializationMessageKind kind, XmlException ex)
            => context.Result.Add(new SerializationMessage(kind, ex.Message, context.Location, ex.LineNumber, ex.LinePosition));

        public static void AddMessage(SerializationContext context, SerializationMessageKind kind, string message, int line, int column)
            => context.Result.Add(new SerializationMessage(kind, message, context.Location, line, column));

        public static void AddMessage(SerializationResult result, string location, SerializationMessageKind kind, string message, int line, int column)
            => result.Add(new SerializationMessage(kind, message, location, line, column));

        public static void AddValidationMessage(SerializationResult result, ValidationMessage message)
            => result.Add(new SerializationMessage(message.Type == ViolationType.Error ? SerializationMessageKind.Error : SerializationMessageKind.Warning, message.Description, message.File, message.Line, message.Column));

        public static string GetElementName(ModelElement element)
            => element == null ? string.Empty : DomainClassInfo.TryGetName(element, out var n) && !string.IsNullOrEmpty(n) ? n : element.GetDomainClass().Name;

        public static string GetString<T>(SerializationContext context, T value)
        {
            object v = value;
            if (v == null) return null;
            if (v is string s) return s;
            if (v is bool b) return b ? "true" : "false";
            if (v is IFormattable f && !(v is Enum)) return f.ToString(null, CultureInfo.InvariantCulture);
            var c = TypeDescriptor.GetConverter(typeof(T));
            return c.CanConvertTo(typeof(string)) ? c.ConvertToInvariantString(v) : v.ToString();
        }

        public static bool TryGetValue<T>(string input, out T value)
        {
            value = default(T);
            if (input == null) return false;
            try
            {
                var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                object v;
                if (t == typeof(string)) v = input;
                else if (t == typeof(bool)) v = XmlConvert.ToBoolean(input.Trim().ToLowerInvariant());
                else if (t.IsEnum) v = Enum.Parse(t, input.Trim(), true);
                else if (typeof(IConvertible).IsAssignableFrom(t)) v = Convert.ChangeType(input, t, CultureInfo.InvariantCulture);
                else
                {
                    var c = TypeDescriptor.GetConverter(t);
                    if (!c.CanConvertFrom(typeof(string))) return false;
                    v = c.ConvertFromInvariantString(input);
                }
                value = (T)v;
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException || ex is InvalidCastException || ex is NotSupportedException)
            {
                return false;
            }
        }

        public static T GetValue<T>(string input)
        {
            if (TryGetValue(input, out T value)) return value;
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not a valid {1}.", input, typeof(T).Name), nameof(input));
        }

        /// <summary>Skips the current element (or end tag) and moves to the next element or end tag.</summary>
        public static void Skip(XmlReader reader)
        {
            reader.Skip();
            SkipToNextElement(reader);
        }

        /// <summary>Moves into the current (non-empty) element, to its first child element or its end tag.</summary>
        public static void SkipToFirstChild(XmlReader reader)
        {
            if (reader.IsEmptyElement) return;
            reader.Read();
            SkipToNextElement(reader);
        }

        /// <summary>Moves past text, comments and whitespace to the next element or end tag.</summary>
        public static void SkipToNextElement(XmlReader reader)
        {
            while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement) reader.Read();
        }

        public static string EscapeXmlString(string value) => value;
        public static string UnescapeXmlString(string value) => value;
    }

    /// <summary>Base of the generated serializers of domain classes.</summary>
    public abstract class DomainClassXmlSerializer
    {
        protected DomainClassXmlSerializer() { }

        public virtual string XmlTagName => string.Empty;
        public virtual string MonikerTagName => string.Empty;
        public virtual string MonikerAttributeName => string.Empty;

        public virtual void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            ReadPropertiesFromAttributes(serializationContext, element, reader);
            if (!reader.IsEmptyElement)
            {
                SerializationUtilities.SkipToFirstChild(reader);
                ReadElements(serializationContext, element, reader);
            }
            SerializationUtilities.Skip(reader);
        }

        protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader) { }
        protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }
        protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer) { }

        public virtual ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
            => reader.LocalName == XmlTagName ? CreateInstance(serializationContext, reader, partition) : null;

        protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) => null;

        public virtual Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
            => reader.LocalName == MonikerTagName ? CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition) : null;

        protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition) => null;

        public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer) => Write(serializationContext, element, writer, new RootElementSettings());

        public virtual void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            writer.WriteStartElement(XmlTagName, rootElementSettings?.SchemaTargetNamespace);
            WritePropertiesAsAttributes(serializationContext, element, writer);
            WriteElements(serializationContext, element, writer);
            writer.WriteEndElement();
        }

        public virtual void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer) { }

        public virtual string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element) => string.Empty;
        public virtual string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element) => string.Empty;

        public virtual void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
            => Read(serializationContext, element, reader);

        public virtual void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
            => Write(serializationContext, element, writer, new RootElementSettings());
    }

    public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
    {
        protected DomainRelationshipXmlSerializer() { }
        public virtual bool SerializesId => false;
        public virtual bool UsesFullForm => false;
        public virtual ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition) => null;
        public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceElement, Guid domainClassId, string monikerString, Store store) => null;
        public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceElement, ModelElement targetElement) => null;
    }

    public sealed class MonikerKey
    {
        public MonikerKey(string monikerName, Guid domainRelationshipId, Guid domainClassId, Store store)
        {
            MonikerName = monikerName; DomainRelationshipId = domainRelationshipId; DomainClassId = domainClassId; Store = store;
        }
        public string MonikerName { get; }
        public Guid DomainRelationshipId { get; }
        public Guid DomainClassId { get; }
        public Store Store { get; }
    }

    /// <summary>A reference by name read from a file; resolved to its element when the serializing transaction ends.</summary>
    public sealed class Moniker
    {
        public Moniker(MonikerKey key, Store store) { Key = key; Store = store; }
        public MonikerKey Key { get; }
        public Store Store { get; }
        public string MonikerName => Key.MonikerName;
        public string Location { get; set; }
        public int Line { get; set; }
        public int Column { get; set; }
        internal ElementLink Link;
        internal DomainRoleInfo Role;
        internal bool Duplicate;
        public override string ToString() => MonikerName;
    }

    public interface IMonikerResolver
    {
        ModelElement ResolveMoniker(Moniker moniker);
    }

    public class AmbiguousMonikerException : Exception
    {
        public AmbiguousMonikerException(string moniker, ModelElement element) : base(moniker) { Moniker = moniker; Element = element; }
        public string Moniker { get; }
        public ModelElement Element { get; }
    }

    /// <summary>Resolves monikers by the qualified names of the store's elements (or by element id).</summary>
    public class SimpleMonikerResolver : IMonikerResolver, IDisposable
    {
        private readonly Dictionary<string, ModelElement> names = new Dictionary<string, ModelElement>(StringComparer.Ordinal);

        public SimpleMonikerResolver(Store store) { Store = store; }

        public Store Store { get; }
        public SerializationContext SerializationContext { get; set; }
        public bool IsDisposed { get; private set; }

        public static bool IsFullyQualified(string moniker) => moniker != null && moniker.StartsWith("/", StringComparison.Ordinal);

        protected virtual bool CanBeMonikerized(DomainClassInfo domainClassInfo) => true;
        protected virtual string CalculateQualifiedName(ModelElement mel) => null;
        protected virtual string UnresolvedMonikerExceptionMessage => "Cannot resolve moniker '{0}'.";

        protected virtual void OnUnresolvedMoniker(SerializationResult serializationResult, Moniker moniker)
        {
            if (serializationResult != null)
            {
                SerializationUtilities.AddMessage(serializationResult, moniker.Location, SerializationMessageKind.Error, string.Format(CultureInfo.CurrentCulture, UnresolvedMonikerExceptionMessage, moniker.MonikerName), moniker.Line, moniker.Column);
            }
        }

        protected virtual void OnAmbiguousMoniker(SerializationContext context, string moniker, ModelElement element1, ModelElement element2)
            => throw new AmbiguousMonikerException(moniker, element1);

        protected virtual void OnMonikerResolvedToDuplicateLink(SerializationResult serializationResult, Moniker moniker) { }

        /// <summary>Registers the element under its qualified name; a second element with the same name is ambiguous.</summary>
        public void ProcessAddedElement(ModelElement element)
        {
            if (element == null || !CanBeMonikerized(element.GetDomainClass())) return;
            var name = CalculateQualifiedName(element);
            if (string.IsNullOrEmpty(name)) return;
            var key = KeyOf(element.GetDomainClass(), name);
            if (names.TryGetValue(key, out var existing) && existing != element && !existing.IsDeleted)
            {
                OnAmbiguousMoniker(SerializationContext, name, existing, element);
                return;
            }
            names[key] = element;
        }

        private static string KeyOf(DomainClassInfo cls, string name)
        {
            while (cls.BaseDomainClass != null) cls = cls.BaseDomainClass;
            return cls.Id + name;
        }

        private int indexedRound = -1;

        public ModelElement ResolveMoniker(Moniker moniker)
        {
            if (indexedRound != Store.monikerRound)
            {
                indexedRound = Store.monikerRound;
                names.Clear();
                foreach (var e in Store.ElementDirectory.AllElements)
                {
                    try
                    {
                        ProcessAddedElement(e);
                    }
                    catch (AmbiguousMonikerException)
                    {
                    }
                }
            }
            var cls = Store.DomainDataDirectory.FindDomainClass(moniker.Key.DomainClassId) ?? moniker.Role?.RolePlayer;
            if (cls == null) return null;
            if (!names.TryGetValue(KeyOf(cls, moniker.MonikerName), out var found) && Guid.TryParse(moniker.MonikerName, out var id)) found = Store.ElementDirectory.FindElement(id);
            if (found == null || !found.GetDomainClass().IsDerivedFrom(cls.Id)) return null;
            var link = moniker.Link;
            if (link != null && !link.GetDomainRelationship().AllowsDuplicates)
            {
                var other = link.players[1 - moniker.Role.Index];
                if (other != null && found.LinksOf(moniker.Role.Id).Any(l => l != link && l.GetType() == link.GetType() && l.players[1 - moniker.Role.Index] == other))
                {
                    moniker.Duplicate = true;
                    OnMonikerResolvedToDuplicateLink(SerializationContext?.Result, moniker);
                    return null;
                }
            }
            return found;
        }

        internal void Unresolved(Moniker moniker) => OnUnresolvedMoniker(SerializationContext?.Result, moniker);

        public void Dispose()
        {
            IsDisposed = true;
            names.Clear();
        }
    }
}

namespace Microsoft.VisualStudio.Modeling.Shell
{
    /// <summary>Finds the XML schemas registered for a namespace; none are registered outside Visual Studio.</summary>
    public class ModelingSchemaResolver : ISchemaResolver
    {
        public ModelingSchemaResolver(IServiceProvider serviceProvider) { }
        public IList<string> ResolveSchema(string targetNamespace) => new List<string>();
    }
}
