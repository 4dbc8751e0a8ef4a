// Stand-in for the DSL Tools domain reflection (Microsoft.VisualStudio.Modeling: DomainModel, DomainDataDirectory,
// DomainClassInfo, DomainRelationshipInfo, DomainRoleInfo, DomainPropertyInfo and the attributes they are read from).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Microsoft.VisualStudio.Modeling
{
    public enum Multiplicity { ZeroMany, One, ZeroOne, OneMany }
    public enum DomainRoleOrder { Source = 0, First = 0, Target = 1, Second = 1 }
    public enum DomainPropertyKind { Normal, Calculated, CustomStorage }
    public enum ClosureType { CopyClosure, DeleteClosure }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DomainObjectIdAttribute : Attribute
    {
        public DomainObjectIdAttribute(string id) { Id = new Guid(id); }
        public Guid Id { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DomainRelationshipAttribute : Attribute
    {
        public bool IsEmbedding { get; set; }
        public bool AllowsDuplicates { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DomainRoleAttribute : Attribute
    {
        public DomainRoleAttribute(DomainRoleOrder order) { Order = order; }
        public DomainRoleOrder Order { get; }
        public string PropertyName { get; set; }
        public string PropertyDisplayNameKey { get; set; }
        public Multiplicity Multiplicity { get; set; }
        public bool PropagatesDelete { get; set; }
        public string Category { get; set; }
        public bool IsPropertyBrowsable { get; set; } = true;
        public bool IsPropertyGenerator { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DomainPropertyAttribute : Attribute
    {
        public DomainPropertyKind Kind { get; set; }
        public object DefaultValue { get; set; }
        public bool IsBrowsable { get; set; } = true;
        public bool IsUIReadOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ElementNameAttribute : Attribute
    {
    }

    public abstract class DomainObjectInfo
    {
        internal DomainObjectInfo(DomainModelInfo model, Guid id, string name) { DomainModel = model; Id = id; Name = name; }
        public Guid Id { get; }
        public string Name { get; }
        public DomainModelInfo DomainModel { get; }
        internal string DisplayNameKey;
        public virtual string DisplayName
        {
            get
            {
                string text = null;
                try
                {
                    if (DisplayNameKey != null && DomainModel?.Instance?.ResourceManager != null)
                    {
                        text = DomainModel.Instance.ResourceManager.GetString(DisplayNameKey);
                    }
                }
                catch (MissingManifestResourceException)
                {
                }
                return string.IsNullOrEmpty(text) ? Name : text;
            }
        }
        public override string ToString() => Name;
    }

    public sealed class DomainModelInfo : DomainObjectInfo
    {
        internal DomainModelInfo(DomainModel instance, Guid id) : base(null, id, instance.GetType().Name) { Instance = instance; }
        internal DomainModel Instance { get; }
        public Type ImplementationType => Instance.GetType();
    }

    public class DomainClassInfo : DomainObjectInfo
    {
        internal readonly List<DomainClassInfo> children = new List<DomainClassInfo>();
        internal readonly List<DomainPropertyInfo> properties = new List<DomainPropertyInfo>();
        internal readonly List<DomainRoleInfo> rolesPlayed = new List<DomainRoleInfo>();
        internal DomainDataDirectory Directory;

        internal DomainClassInfo(DomainModelInfo model, Guid id, Type type, DomainClassInfo baseClass) : base(model, id, type.Name)
        {
            ImplementationClass = type;
            BaseDomainClass = baseClass;
            baseClass?.children.Add(this);
        }

        public Type ImplementationClass { get; }
        public DomainClassInfo BaseDomainClass { get; }

        public ReadOnlyCollection<DomainClassInfo> AllDescendants
        {
            get
            {
                var list = new List<DomainClassInfo>();
                var stack = new Stack<DomainClassInfo>(children);
                while (stack.Count > 0)
                {
                    var c = stack.Pop();
                    list.Add(c);
                    foreach (var d in c.children) stack.Push(d);
                }
                return list.AsReadOnly();
            }
        }

        public ReadOnlyCollection<DomainPropertyInfo> LocalDomainProperties => properties.AsReadOnly();

        public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
        {
            get
            {
                var list = new List<DomainPropertyInfo>();
                for (var c = this; c != null; c = c.BaseDomainClass) list.InsertRange(0, c.properties);
                return list.AsReadOnly();
            }
        }

        public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
        {
            get
            {
                var list = new List<DomainRoleInfo>();
                for (var c = this; c != null; c = c.BaseDomainClass) list.AddRange(c.rolesPlayed);
                list.AddRange(Directory.anyElementRoles);
                return list.AsReadOnly();
            }
        }

        public bool IsDerivedFrom(Guid domainClassId)
        {
            for (var c = this; c != null; c = c.BaseDomainClass)
            {
                if (c.Id == domainClassId) return true;
            }
            return false;
        }

        public bool IsDerivedFrom(DomainClassInfo domainClass) => domainClass != null && IsDerivedFrom(domainClass.Id);

        internal DomainPropertyInfo NameDomainProperty => AllDomainProperties.FirstOrDefault(p => p.IsElementName);

        /// <summary>Finds the element that embeds the given element (the opposite player of its embedded role).</summary>
        public static ModelElement FindEmbeddingElement(ModelElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            foreach (var role in element.GetDomainClass().AllDomainRolesPlayed)
            {
                if (!role.IsEmbedded) continue;
                foreach (var link in element.LinksOf(role.Id))
                {
                    var parent = role.OppositeDomainRole.GetRolePlayer(link);
                    if (parent != null) return parent;
                }
            }
            return null;
        }

        public static bool HasNameProperty(ModelElement element) => element?.GetDomainClass().NameDomainProperty != null;

        public static bool TryGetName(ModelElement element, out string name)
        {
            name = null;
            var p = element?.GetDomainClass().NameDomainProperty;
            if (p == null) return false;
            name = p.GetValue(element) as string;
            return true;
        }

        /// <summary>Gives the element a name unique among its siblings (the elements embedded by the same parent): the given
        /// base name if free, else the base name (or class name) with the first free number.</summary>
        public static void SetUniqueName(ModelElement element) => SetUniqueName(element, null);

        public static void SetUniqueName(ModelElement element, string baseName)
        {
            var cls = element.GetDomainClass();
            var p = cls.NameDomainProperty;
            if (p == null) throw new InvalidOperationException("No name property on " + cls.Name);
            bool explicitBase = !string.IsNullOrEmpty(baseName);
            if (!explicitBase) baseName = cls.Name;
            var used = new HashSet<string>(StringComparer.Ordinal);
            var parent = FindEmbeddingElement(element);
            IEnumerable<ModelElement> siblings = parent != null
                ? parent.GetDomainClass().AllDomainRolesPlayed.Where(r => r.IsEmbedding).SelectMany(r => parent.LinksOf(r.Id).Select(l => r.OppositeDomainRole.GetRolePlayer(l)))
                : element.Store.ElementDirectory.AllElements;
            foreach (var s in siblings)
            {
                if (s != null && s != element && HasNameProperty(s) && TryGetName(s, out var n) && n != null) used.Add(n);
            }
            if (explicitBase && !used.Contains(baseName))
            {
                p.SetValue(element, baseName);
                return;
            }
            int i = 1;
            while (used.Contains(baseName + i)) i++;
            p.SetValue(element, baseName + i);
        }
    }

    public sealed class DomainRelationshipInfo : DomainClassInfo
    {
        internal readonly DomainRoleInfo[] roles = new DomainRoleInfo[2];
        internal DomainRelationshipInfo(DomainModelInfo model, Guid id, Type type, DomainClassInfo baseClass) : base(model, id, type, baseClass)
        {
            var a = type.GetCustomAttribute<DomainRelationshipAttribute>(true);
            IsEmbedding = a != null && a.IsEmbedding;
            AllowsDuplicates = a != null && a.AllowsDuplicates;
        }
        public bool IsEmbedding { get; }
        public bool AllowsDuplicates { get; }
        public DomainRelationshipInfo BaseDomainRelationship => BaseDomainClass as DomainRelationshipInfo;
        public ReadOnlyCollection<DomainRoleInfo> DomainRoles
        {
            get
            {
                for (var r = this; r != null; r = r.BaseDomainRelationship)
                {
                    if (r.roles[0] != null) return new ReadOnlyCollection<DomainRoleInfo>(r.roles);
                }
                return new ReadOnlyCollection<DomainRoleInfo>(new DomainRoleInfo[0]);
            }
        }
    }

    public sealed class DomainPropertyInfo : DomainObjectInfo
    {
        internal DomainPropertyInfo(DomainClassInfo owner, Guid id, string name, DomainPropertyValueHandler handler, PropertyInfo clrProperty)
            : base(owner.DomainModel, id, name)
        {
            DomainClass = owner;
            Handler = handler;
            ClrProperty = clrProperty;
            var a = clrProperty?.GetCustomAttribute<DomainPropertyAttribute>(true);
            Kind = a?.Kind ?? DomainPropertyKind.Normal;
            DefaultValue = a?.DefaultValue;
            IsBrowsable = a?.IsBrowsable ?? true;
            IsUIReadOnly = a?.IsUIReadOnly ?? false;
            IsElementName = clrProperty?.GetCustomAttribute<ElementNameAttribute>(true) != null;
            DisplayNameKey = clrProperty?.GetCustomAttribute<Design.DisplayNameResourceAttribute>(true)?.ResourceId;
        }
        public DomainClassInfo DomainClass { get; }
        internal DomainPropertyValueHandler Handler { get; }
        internal PropertyInfo ClrProperty { get; }
        public DomainPropertyKind Kind { get; }
        public object DefaultValue { get; }
        public bool IsBrowsable { get; }
        public bool IsUIReadOnly { get; }
        public bool IsElementName { get; }
        public Type PropertyType => ClrProperty?.PropertyType ?? Handler.ValueType;
        public object GetValue(ModelElement element) => Handler.GetValueAsObject(element);
        public void SetValue(ModelElement element, object value) => Handler.SetValueAsObject(element, value);
    }

    public sealed class DomainRoleInfo : DomainObjectInfo
    {
        internal DomainRoleInfo(DomainRelationshipInfo rel, Guid id, string name, DomainRoleAttribute a, DomainClassInfo player)
            : base(rel.DomainModel, id, name)
        {
            DomainRelationship = rel;
            RolePlayer = player;
            Multiplicity = a.Multiplicity;
            PropagatesDelete = a.PropagatesDelete;
            PropertyName = a.PropertyName;
            PropertyDisplayNameKey = a.PropertyDisplayNameKey;
            IsSource = a.Order == DomainRoleOrder.Source;
        }
        public DomainRelationshipInfo DomainRelationship { get; }
        public DomainClassInfo RolePlayer { get; }
        public Multiplicity Multiplicity { get; }
        public bool PropagatesDelete { get; }
        public string PropertyName { get; }
        internal string PropertyDisplayNameKey;
        public bool IsSource { get; }
        internal int Index => IsSource ? 0 : 1;
        public bool IsOne => Multiplicity == Multiplicity.One || Multiplicity == Multiplicity.ZeroOne;
        public bool IsMany => !IsOne;
        public bool IsEmbedding => DomainRelationship.IsEmbedding && IsSource;
        public bool IsEmbedded => DomainRelationship.IsEmbedding && !IsSource;
        public DomainRoleInfo OppositeDomainRole => DomainRelationship.roles[1 - Index];

        public string PropertyDisplayName
        {
            get
            {
                string text = null;
                try
                {
                    if (PropertyDisplayNameKey != null) text = DomainModel?.Instance?.ResourceManager?.GetString(PropertyDisplayNameKey);
                }
                catch (MissingManifestResourceException)
                {
                }
                return string.IsNullOrEmpty(text) ? PropertyName : text;
            }
        }

        public ModelElement GetRolePlayer(ElementLink link) => link.players[Index];
        public void SetRolePlayer(ElementLink link, ModelElement player) => link.SetPlayer(this, player);

        /// <summary>The links in which the element plays this role (and, with includeDerived, roles of derived relationships too).</summary>
        public ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element) => GetElementLinks(element, false);

        public ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element, bool includeDerived) => element.LinksOf(Id).ToList().AsReadOnly();

        public ModelElement GetLinkedElement(ModelElement element)
        {
            foreach (var l in element.LinksOf(Id)) return OppositeDomainRole.GetRolePlayer(l);
            return null;
        }

        public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid domainRoleId) where T : ElementLink
            => element.LinksOf(domainRoleId).OfType<T>().ToList().AsReadOnly();

        public static ReadOnlyCollection<ElementLink> GetElementLinks(ModelElement element, Guid domainRoleId)
            => element.LinksOf(domainRoleId).ToList().AsReadOnly();

        public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId) => link.Store.DomainDataDirectory.GetDomainRole(domainRoleId).GetRolePlayer(link);

        public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement player) => link.Store.DomainDataDirectory.GetDomainRole(domainRoleId).SetRolePlayer(link, player);

        public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker moniker)
        {
            var role = link.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
            moniker.Link = link;
            moniker.Role = role;
            link.Store.pendingMonikers.Add(moniker);
        }

        public static ModelElement GetLinkedElement(ModelElement element, Guid domainRoleId)
            => element.Store.DomainDataDirectory.GetDomainRole(domainRoleId).GetLinkedElement(element);

        /// <summary>Links the element (playing the given role) to newLinkedElement: for a role with one link the existing link
        /// gets the new role player; null removes the links (without deleting the element itself).</summary>
        public static void SetLinkedElement(ModelElement element, Guid domainRoleId, ModelElement newLinkedElement)
        {
            var role = element.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
            var existing = element.LinksOf(domainRoleId).ToList();
            if (existing.Count == 1 && newLinkedElement != null && role.OppositeDomainRole.GetRolePlayer(existing[0]) == newLinkedElement) return;
            if (role.IsOne && existing.Count > 0 && newLinkedElement != null)
            {
                role.OppositeDomainRole.SetRolePlayer(existing[0], newLinkedElement);
                return;
            }
            if (newLinkedElement == null)
            {
                foreach (var l in existing) l.Delete(role.Id);
            }
            if (newLinkedElement != null) role.CreateLink(element, newLinkedElement);
        }

        internal ElementLink CreateLink(ModelElement player, ModelElement opposite)
        {
            var ra = new[] { new RoleAssignment(Id, player), new RoleAssignment(OppositeDomainRole.Id, opposite) };
            if (!IsSource) Array.Reverse(ra);
            return player.Store.ElementFactory.CreateElementLink(player.Partition, DomainRelationship, ra);
        }
    }

    public sealed class DomainDataDirectory
    {
        private readonly Dictionary<Guid, DomainObjectInfo> byId = new Dictionary<Guid, DomainObjectInfo>();
        private readonly Dictionary<Type, DomainClassInfo> byType = new Dictionary<Type, DomainClassInfo>();
        internal readonly List<DomainModel> models = new List<DomainModel>();
        internal readonly List<DomainRoleInfo> anyElementRoles = new List<DomainRoleInfo>();
        internal static readonly Dictionary<Guid, DomainClassInfo> Known = new Dictionary<Guid, DomainClassInfo>();

        public DomainClassInfo FindDomainClass(Guid id) => byId.TryGetValue(id, out var o) ? o as DomainClassInfo : null;
        public DomainClassInfo FindDomainClass(string name) => byType.Values.FirstOrDefault(c => c.ImplementationClass.FullName == name || c.Name == name);
        public DomainClassInfo FindDomainClass(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (byType.TryGetValue(t, out var c))
                {
                    if (t != type) byType[type] = c;
                    return c;
                }
            }
            return null;
        }
        public DomainClassInfo GetDomainClass(Guid id) => FindDomainClass(id) ?? throw new ArgumentException("Unknown domain class " + id);
        public DomainClassInfo GetDomainClass(Type type) => FindDomainClass(type) ?? throw new ArgumentException("Unknown domain class " + type);
        public DomainRelationshipInfo FindDomainRelationship(Guid id) => FindDomainClass(id) as DomainRelationshipInfo;
        public DomainRelationshipInfo GetDomainRelationship(Guid id) => FindDomainRelationship(id) ?? throw new ArgumentException("Unknown domain relationship " + id);
        public DomainPropertyInfo FindDomainProperty(Guid id) => byId.TryGetValue(id, out var o) ? o as DomainPropertyInfo : null;
        public DomainPropertyInfo GetDomainProperty(Guid id) => FindDomainProperty(id) ?? throw new ArgumentException("Unknown domain property " + id);
        public DomainRoleInfo FindDomainRole(Guid id) => byId.TryGetValue(id, out var o) ? o as DomainRoleInfo : null;
        public DomainRoleInfo GetDomainRole(Guid id) => FindDomainRole(id) ?? throw new ArgumentException("Unknown domain role " + id);
        public ReadOnlyCollection<DomainModelInfo> DomainModels => models.Select(m => m.Info).ToList().AsReadOnly();

        internal static Guid IdOf(MemberInfo member)
        {
            var a = member.GetCustomAttribute<DomainObjectIdAttribute>(false);
            if (a != null) return a.Id;
            if (member is Type t)
            {
                var f = t.GetField("DomainClassId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null && f.FieldType == typeof(Guid)) return (Guid)f.GetValue(null);
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(t.FullName)));
                }
            }
            return Guid.Empty;
        }

        private DomainClassInfo Ensure(Type t, DomainModelInfo model)
        {
            if (t == null || t == typeof(ModelElement) || t == typeof(ElementLink) || t == typeof(DomainModel) || !typeof(ModelElement).IsAssignableFrom(t)) return null;
            if (byType.TryGetValue(t, out var found) && found.ImplementationClass == t) return found;
            var baseClass = Ensure(t.BaseType, model);
            var id = IdOf(t);
            DomainClassInfo c = typeof(ElementLink).IsAssignableFrom(t)
                ? new DomainRelationshipInfo(model, id, t, baseClass)
                : new DomainClassInfo(model, id, t, baseClass);
            c.DisplayNameKey = t.GetCustomAttribute<Design.DisplayNameResourceAttribute>(false)?.ResourceId;
            c.Directory = this;
            byType[t] = c;
            byId[id] = c;
            lock (Known) Known[id] = c;
            return c;
        }

        internal void Add(DomainModel model)
        {
            models.Add(model);
            var info = model.Info;
            byId[info.Id] = info;
            foreach (var t in model.AllTypes())
            {
                if (typeof(ModelElement).IsAssignableFrom(t)) Ensure(t, info);
            }
            foreach (var m in model.GetGeneratedDomainProperties() ?? new DomainModel.DomainMemberInfo[0])
            {
                var owner = Ensure(m.ImplementationClass, info);
                var handler = (DomainPropertyValueHandler)m.HandlerType.GetField("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null)
                    ?? (DomainPropertyValueHandler)m.HandlerType.GetProperty("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null);
                var clr = m.ImplementationClass.GetProperty(m.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                var p = new DomainPropertyInfo(owner, m.Id, m.Name, handler, clr);
                owner.properties.Add(p);
                byId[m.Id] = p;
            }
            foreach (var r in model.GetGeneratedDomainRoles() ?? new DomainModel.DomainRolePlayerInfo[0])
            {
                var rel = (DomainRelationshipInfo)Ensure(r.ImplementationClass, info);
                var clr = r.ImplementationClass.GetProperty(r.PropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    ?? r.ImplementationClass.GetProperty(r.PropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                var a = clr.GetCustomAttribute<DomainRoleAttribute>(true);
                var player = Ensure(clr.PropertyType, info) ?? FindDomainClass(clr.PropertyType);
                var role = new DomainRoleInfo(rel, r.DomainRoleId, r.PropertyName, a, player);
                role.DisplayNameKey = clr.GetCustomAttribute<Design.DisplayNameResourceAttribute>(true)?.ResourceId;
                rel.roles[role.Index] = role;
                (player?.rolesPlayed ?? anyElementRoles).Add(role);
                byId[r.DomainRoleId] = role;
            }
        }
    }

    /// <summary>Base of a domain model: lists the model's classes, properties and roles, and creates its elements.</summary>
    public abstract class DomainModel : ModelElement
    {
        protected DomainModel(Store store, Guid id) : base(store)
        {
            Info = new DomainModelInfo(this, id);
        }

        internal DomainModelInfo Info { get; }

        public sealed class DomainMemberInfo
        {
            public DomainMemberInfo(Type implementationClass, string name, Guid id, Type handlerType)
            {
                ImplementationClass = implementationClass; Name = name; Id = id; HandlerType = handlerType;
            }
            public Type ImplementationClass { get; }
            public string Name { get; }
            public Guid Id { get; }
            public Type HandlerType { get; }
        }

        public sealed class DomainRolePlayerInfo
        {
            public DomainRolePlayerInfo(Type implementationClass, string propertyName, Guid domainRoleId)
            {
                ImplementationClass = implementationClass; PropertyName = propertyName; DomainRoleId = domainRoleId;
            }
            public Type ImplementationClass { get; }
            public string PropertyName { get; }
            public Guid DomainRoleId { get; }
        }

        protected internal virtual Type[] GetGeneratedDomainModelTypes() => Type.EmptyTypes;
        protected internal virtual Type[] GetCustomDomainModelTypes() => Type.EmptyTypes;
        protected internal virtual DomainMemberInfo[] GetGeneratedDomainProperties() => new DomainMemberInfo[0];
        protected internal virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles() => new DomainRolePlayerInfo[0];

        internal IEnumerable<Type> AllTypes() => (GetGeneratedDomainModelTypes() ?? Type.EmptyTypes).Concat(GetCustomDomainModelTypes() ?? Type.EmptyTypes);

        public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments) => null;
        public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments) => null;
        public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements) => null;
        public virtual ResourceManager ResourceManager => null;
    }
}
