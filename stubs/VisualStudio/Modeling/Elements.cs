// Stand-in for the DSL Tools element model (Microsoft.VisualStudio.Modeling: ModelElement, ElementLink, role and
// property assignments, LinkedElementCollection, ElementDirectory, ElementFactory, element groups and merging).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
    public sealed class PropertyAssignment
    {
        public PropertyAssignment(Guid propertyId, object value) { PropertyId = propertyId; Value = value; }
        public Guid PropertyId { get; }
        public object Value { get; }
    }

    public sealed class RoleAssignment
    {
        public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer) { DomainRoleId = domainRoleId; RolePlayer = rolePlayer; }
        public RoleAssignment(Guid domainRoleId, Moniker moniker) { DomainRoleId = domainRoleId; Moniker = moniker; }
        public Guid DomainRoleId { get; }
        public ModelElement RolePlayer { get; }
        public Moniker Moniker { get; }
        public static RoleAssignment CreatePlaceholderRoleAssignment(Guid domainRoleId) => new RoleAssignment(domainRoleId, (ModelElement)null);
    }

    public class ModelElement
    {
        internal readonly Dictionary<Guid, List<ElementLink>> links = new Dictionary<Guid, List<ElementLink>>();
        internal bool initializing;

        internal ModelElement(Store store)
        {
            Store = store;
            Id = Guid.NewGuid();
        }

        public ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
        {
            if (partition == null) throw new ArgumentNullException(nameof(partition));
            Partition = partition;
            Store = partition.Store;
            Store.CheckTransaction();
            Id = Guid.NewGuid();
            propertyAssignments = propertyAssignments ?? new PropertyAssignment[0];
            foreach (var pa in propertyAssignments)
            {
                if (pa.PropertyId == ElementFactory.IdPropertyAssignment) Id = (Guid)pa.Value;
            }
            Store.ElementDirectory.Add(this);
            Store.Record(() => Store.ElementDirectory.Remove(this));
            initializing = true;
            var cls = GetDomainClass();
            foreach (var pa in propertyAssignments)
            {
                if (pa.PropertyId == ElementFactory.IdPropertyAssignment) continue;
                Store.DomainDataDirectory.GetDomainProperty(pa.PropertyId).SetValue(this, pa.Value);
            }
            initializing = false;
            if (!(this is ElementLink)) Store.OnElementAdded(this);
        }

        public Guid Id { get; }
        public Store Store { get; }
        public Partition Partition { get; private set; }
        public bool IsDeleted { get; internal set; }
        public bool IsDeleting { get; internal set; }
        public bool IsActive => !IsDeleted && !IsDeleting;

        public DomainClassInfo GetDomainClass() => Store.DomainDataDirectory.GetDomainClass(GetType());

        internal IEnumerable<ElementLink> LinksOf(Guid roleId) => links.TryGetValue(roleId, out var l) ? (IEnumerable<ElementLink>)l : new ElementLink[0];

        internal List<ElementLink> LinkList(Guid roleId)
        {
            if (!links.TryGetValue(roleId, out var l)) links[roleId] = l = new List<ElementLink>();
            return l;
        }

        /// <summary>Deletes the element, its links, and the role players that those links propagate the delete to.</summary>
        public void Delete() => Delete(new Guid[0]);

        public virtual void Delete(params Guid[] domainRolesToNotPropagate)
        {
            if (IsDeleted || IsDeleting) return;
            Store.CheckTransaction();
            IsDeleting = true;
            Store.FireRules<DeletingRule>(this, r => r.ElementDeleting(new ElementDeletingEventArgs(this)), true);
            foreach (var link in links.Values.SelectMany(l => l).ToList()) link.Delete(domainRolesToNotPropagate);
            if (this is ElementLink self) self.Disconnect(domainRolesToNotPropagate);
            Store.ElementDirectory.Remove(this);
            IsDeleting = false;
            IsDeleted = true;
            Store.Record(() => { IsDeleted = false; Store.ElementDirectory.Add(this); });
            var args = new ElementDeletedEventArgs(this);
            Store.FireRules<DeleteRule>(this, r => r.ElementDeleted(args), false);
            Store.QueueEvent(m => m.ElementDeleted.Raise(args));
        }

        protected internal virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype) => false;
        protected internal virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup) { }
        protected internal virtual void MergeDisconnect(ModelElement sourceElement) { }
        protected internal virtual void MergeConfigure(ElementGroup elementGroup) { }

        public override string ToString() => DomainClassInfo.TryGetName(this, out var n) && n != null ? n : GetType().Name;
    }

    public abstract class ElementLink : ModelElement
    {
        internal readonly ModelElement[] players = new ModelElement[2];

        protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
            foreach (var ra in roleAssignments ?? new RoleAssignment[0])
            {
                var role = Store.DomainDataDirectory.GetDomainRole(ra.DomainRoleId);
                if (ra.RolePlayer != null) Connect(role, ra.RolePlayer);
                else if (ra.Moniker != null) DomainRoleInfo.SetRolePlayerMoniker(this, role.Id, ra.Moniker);
            }
            Store.OnElementAdded(this);
        }

        public DomainRelationshipInfo GetDomainRelationship() => (DomainRelationshipInfo)GetDomainClass();

        public ReadOnlyCollection<ModelElement> LinkedElements => players.Where(p => p != null).ToList().AsReadOnly();

        internal void Connect(DomainRoleInfo role, ModelElement player)
        {
            players[role.Index] = player;
            var list = player.LinkList(role.Id);
            list.Add(this);
            Store.Record(() => { players[role.Index] = null; list.Remove(this); });
        }

        internal void SetPlayer(DomainRoleInfo role, ModelElement player)
        {
            var old = players[role.Index];
            if (old == player) return;
            Store.CheckTransaction();
            if (old != null)
            {
                var list = old.LinkList(role.Id);
                int i = list.IndexOf(this);
                list.Remove(this);
                Store.Record(() => { list.Insert(i, this); players[role.Index] = old; });
                players[role.Index] = null;
            }
            if (player != null) Connect(role, player);
            if (old != null && player != null)
            {
                var args = new RolePlayerChangedEventArgs(this, role, old, player);
                Store.FireRules<RolePlayerChangeRule>(this, r => r.RolePlayerChanged(args), false);
                Store.QueueEvent(m => m.RolePlayerChanged.Raise(args));
            }
        }

        internal void Disconnect(Guid[] notPropagate)
        {
            var rel = GetDomainRelationship();
            foreach (var role in rel.DomainRoles)
            {
                var player = players[role.Index];
                if (player == null) continue;
                var list = player.LinkList(role.Id);
                int i = list.IndexOf(this);
                if (i >= 0)
                {
                    list.RemoveAt(i);
                    Store.Record(() => list.Insert(i, this));
                }
            }
            foreach (var role in rel.DomainRoles)
            {
                var player = players[role.Index];
                if (player != null && (role.PropagatesDelete || role.IsEmbedded) && !notPropagate.Contains(role.Id)) player.Delete(notPropagate);
            }
        }
    }

    /// <summary>The live, ordered list of the elements linked to an element through one of its roles.</summary>
    public class LinkedElementCollection<T> : IList<T>, IList where T : ModelElement
    {
        private readonly ModelElement source;
        private readonly DomainRoleInfo role;

        public LinkedElementCollection(ModelElement sourceElement, Guid domainRoleId)
        {
            source = sourceElement;
            role = sourceElement.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
        }

        private List<ElementLink> Links => source.LinkList(role.Id);
        private T At(ElementLink l) => (T)role.OppositeDomainRole.GetRolePlayer(l);

        public int Count => Links.Count;
        public bool IsReadOnly => false;
        public T this[int index] { get => At(Links[index]); set => throw new NotSupportedException(); }
        public int IndexOf(T item) => Links.FindIndex(l => At(l) == item);
        public bool Contains(T item) => IndexOf(item) >= 0;
        public void Add(T item) => role.CreateLink(source, item);
        public void AddRange(IEnumerable<T> items) { foreach (var i in items.ToList()) Add(i); }
        public void Insert(int index, T item)
        {
            Add(item);
            Move(Count - 1, index);
        }
        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i < 0) return false;
            Links[i].Delete();
            return true;
        }
        public void RemoveAt(int index) => Links[index].Delete();
        public void RemoveRange(int index, int count) { foreach (var l in Links.GetRange(index, count)) l.Delete(); }
        public void Clear() { foreach (var l in Links.ToList()) l.Delete(); }
        public int FindIndex(Func<T, bool> match) => Links.FindIndex(l => match(At(l)));
        public void CopyTo(T[] array, int arrayIndex) { foreach (var x in this) array[arrayIndex++] = x; }
        public IEnumerator<T> GetEnumerator() => Links.Select(At).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Moves the link at oldIndex to newIndex and fires the position-change rules.</summary>
        public void Move(int oldIndex, int newIndex)
        {
            if (oldIndex == newIndex) return;
            var store = source.Store;
            store.CheckTransaction();
            var list = Links;
            var link = list[oldIndex];
            list.RemoveAt(oldIndex);
            list.Insert(newIndex, link);
            store.Record(() => { list.Remove(link); list.Insert(oldIndex, link); });
            var args = new RolePlayerOrderChangedEventArgs(link, role, source, At(link), oldIndex, newIndex);
            store.FireRules<RolePlayerPositionChangeRule>(link, r => r.RolePlayerPositionChanged(args), false);
            store.QueueEvent(m => m.RolePlayerOrderChanged.Raise(args));
        }

        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
        int IList.Add(object value) { Add((T)value); return Count - 1; }
        bool IList.Contains(object value) => value is T t && Contains(t);
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        void IList.Insert(int index, object value) => Insert(index, (T)value);
        void IList.Remove(object value) => Remove((T)value);
        void ICollection.CopyTo(Array array, int index) { foreach (var x in this) array.SetValue(x, index++); }
    }

    public sealed class Partition
    {
        internal Partition(Store store) { Store = store; }
        public Store Store { get; }
        public DomainDataDirectory DomainDataDirectory => Store.DomainDataDirectory;
        public ElementDirectory ElementDirectory => Store.ElementDirectory;
        public ElementFactory ElementFactory => Store.ElementFactory;
    }

    public sealed class ElementDirectory
    {
        private readonly Store store;
        private readonly Dictionary<Guid, ModelElement> elements = new Dictionary<Guid, ModelElement>();
        internal ElementDirectory(Store store) { this.store = store; }

        internal void Add(ModelElement e) => elements[e.Id] = e;
        internal void Remove(ModelElement e) => elements.Remove(e.Id);

        public ICollection<ModelElement> AllElements => elements.Values.ToList();
        public ModelElement FindElement(Guid id) => elements.TryGetValue(id, out var e) ? e : null;

        public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId) => FindElements(domainClassId, true);

        public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId, bool includeDerived)
            => elements.Values.Where(e => includeDerived ? e.GetDomainClass().IsDerivedFrom(domainClassId) : e.GetDomainClass().Id == domainClassId).ToList().AsReadOnly();

        public ReadOnlyCollection<ModelElement> FindElements(DomainClassInfo domainClass) => FindElements(domainClass.Id, true);

        public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement => FindElements<T>(true);

        public ReadOnlyCollection<T> FindElements<T>(bool includeDerived) where T : ModelElement
            => elements.Values.OfType<T>().Where(e => includeDerived || e.GetType() == typeof(T)).ToList().AsReadOnly();
    }

    public sealed class ElementFactory
    {
        /// <summary>The property id that, in a PropertyAssignment, gives a new element its Id.</summary>
        public static readonly Guid IdPropertyAssignment = new Guid("a3b20cd3-35c2-4b8a-9b5e-3e4b1f5f1a01");

        private readonly Store store;
        internal ElementFactory(Store store) { this.store = store; }

        public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
            => CreateElement(store.DomainDataDirectory.GetDomainClass(domainClassId), propertyAssignments);

        public ModelElement CreateElement(DomainClassInfo domainClass, params PropertyAssignment[] propertyAssignments)
        {
            var model = domainClass.DomainModel.Instance;
            return model.CreateElement(store.DefaultPartition, domainClass.ImplementationClass, propertyAssignments ?? new PropertyAssignment[0])
                ?? throw new InvalidOperationException("Cannot create " + domainClass.Name);
        }

        public ElementLink CreateElementLink(Partition partition, DomainRelationshipInfo relationship, params RoleAssignment[] roleAssignments)
        {
            var model = relationship.DomainModel.Instance;
            return model.CreateElementLink(partition, relationship.ImplementationClass, roleAssignments, new PropertyAssignment[0])
                ?? throw new InvalidOperationException("Cannot create " + relationship.Name);
        }
    }

    /// <summary>An element of a prototype: its class, the Id of the element it was taken from and its property values.</summary>
    [Serializable]
    public abstract class ProtoElementBase
    {
        internal ProtoElementBase(Guid domainClassId) { DomainClassId = domainClassId; }
        public Guid DomainClassId { get; }
        internal Guid ElementId;
        internal readonly Dictionary<Guid, object> Values = new Dictionary<Guid, object>();
    }

    [Serializable]
    public sealed class ProtoElement : ProtoElementBase
    {
        internal ProtoElement(Guid domainClassId) : base(domainClassId) { }

        /// <summary>The element's class and the values of its stored properties (those that can be carried on the clipboard).</summary>
        internal ProtoElement(ModelElement element) : base(element.GetDomainClass().Id)
        {
            ElementId = element.Id;
            foreach (var p in element.GetDomainClass().AllDomainProperties.Where(p => p.Kind != DomainPropertyKind.Calculated))
            {
                var value = p.GetValue(element);
                if (value == null || value.GetType().IsSerializable) Values[p.Id] = value;
            }
        }
    }

    /// <summary>A link between two elements of a prototype: its relationship, roles and the Ids of its ends.</summary>
    [Serializable]
    internal sealed class ProtoLink
    {
        internal Guid RelationshipId;
        internal Guid[] RoleIds;
        internal Guid[] PlayerIds;
    }

    /// <summary>A set of elements gathered for copying or for the toolbox; its root elements are re-created on merge.</summary>
    public class ElementGroup
    {
        private readonly List<ModelElement> elements = new List<ModelElement>();
        internal readonly List<ModelElement> roots = new List<ModelElement>();
        public ElementGroup(Partition partition) { Partition = partition; }
        public ElementGroup(Store store) : this(store.DefaultPartition) { }
        public Partition Partition { get; }
        public void Add(ModelElement element) { if (!elements.Contains(element)) elements.Add(element); }
        public void AddRange(IEnumerable<ModelElement> items) { foreach (var e in items) Add(e); }
        /// <summary>
        /// Adds only the element itself in this stub, unlike the DSL library, where AddGraph also
        /// brings the elements embedded by it into the group.
        /// </summary>
        public void AddGraph(ModelElement element, bool isRoot) { Add(element); if (isRoot) MarkAsRoot(element); }
        public void AddGraph(ModelElement element) => AddGraph(element, false);
        public void MarkAsRoot(ModelElement element) { Add(element); if (!roots.Contains(element)) roots.Add(element); }
        public ElementGroupPrototype CreatePrototype() => CreatePrototype(null);
        /// <summary>
        /// The roots (else all elements), the other elements, and the links between elements of the group, in the
        /// order each element holds them.
        /// </summary>
        public ElementGroupPrototype CreatePrototype(ModelElement rootElement)
        {
            var p = new ElementGroupPrototype(Partition, Guid.Empty);
            var rootSet = roots.Count > 0 ? roots : elements;
            p.roots.AddRange(rootSet.Select(e => new ProtoElement(e)));
            p.elements.AddRange(elements.Except(rootSet).Select(e => new ProtoElement(e)));
            var ids = new HashSet<Guid>(elements.Select(e => e.Id));
            var links = elements.SelectMany(e => e.GetDomainClass().AllDomainRolesPlayed.SelectMany(r => r.GetElementLinks(e))).Distinct();
            foreach (var link in links.Where(l => !l.IsDeleted && l.LinkedElements.All(e => e != null && ids.Contains(e.Id))))
            {
                var relationship = link.GetDomainRelationship();
                p.links.Add(new ProtoLink { RelationshipId = relationship.Id, RoleIds = relationship.DomainRoles.Select(r => r.Id).ToArray(), PlayerIds = link.LinkedElements.Select(e => e.Id).ToArray() });
            }
            return p;
        }
    }

    /// <summary>Elements and links to re-create elsewhere (serializable, so it can be carried on the clipboard).</summary>
    [Serializable]
    public class ElementGroupPrototype
    {
        internal readonly List<ProtoElementBase> roots = new List<ProtoElementBase>();
        internal readonly List<ProtoElementBase> elements = new List<ProtoElementBase>();
        internal readonly List<ProtoLink> links = new List<ProtoLink>();
        public ElementGroupPrototype(Partition partition, Guid rootElementDomainClassId)
        {
            if (rootElementDomainClassId != Guid.Empty) roots.Add(new ProtoElement(rootElementDomainClassId));
        }
    }

    /// <summary>Merges element group prototypes (toolbox items, pasted elements) into a target element.</summary>
    public class ElementOperations
    {
        public ElementOperations(IServiceProvider serviceProvider, Partition partition) { ServiceProvider = serviceProvider; Partition = partition; }
        public ElementOperations(IServiceProvider serviceProvider, Store store) : this(serviceProvider, store.DefaultPartition) { }
        public IServiceProvider ServiceProvider { get; }
        public Partition Partition { get; }

        public virtual bool CanMergeElementGroupPrototype(ModelElement targetElement, ElementGroupPrototype prototype)
            => targetElement != null && prototype != null && prototype.roots.Count > 0 && prototype.roots.All(r => targetElement.CanMerge(r, prototype));

        public virtual bool CanMerge(ModelElement targetElement, System.Windows.Forms.IDataObject data)
            => data != null && data.GetData(typeof(ElementGroupPrototype)) is ElementGroupPrototype p && CanMergeElementGroupPrototype(targetElement, p);

        /// <summary>
        /// Creates the prototype's elements with their values and the links between them, then relates each root
        /// to the target through MergeRelate; a root whose name is taken among its new siblings gets a number added.
        /// </summary>
        public virtual ElementGroup MergeElementGroupPrototype(ModelElement targetElement, ElementGroupPrototype prototype)
        {
            var store = targetElement.Store;
            var group = new ElementGroup(targetElement.Partition);
            var created = new Dictionary<Guid, ModelElement>();
            foreach (var proto in prototype.roots.Concat(prototype.elements))
            {
                var e = store.ElementFactory.CreateElement(proto.DomainClassId);
                foreach (var value in proto.Values)
                {
                    store.DomainDataDirectory.FindDomainProperty(value.Key)?.SetValue(e, value.Value);
                }
                if (prototype.roots.Contains(proto)) group.MarkAsRoot(e); else group.Add(e);
                if (proto.ElementId != Guid.Empty) created[proto.ElementId] = e;
            }
            foreach (var link in prototype.links.Where(l => l.PlayerIds.All(created.ContainsKey)))
            {
                store.ElementFactory.CreateElementLink(targetElement.Partition, (DomainRelationshipInfo)store.DomainDataDirectory.GetDomainClass(link.RelationshipId),
                    new RoleAssignment(link.RoleIds[0], created[link.PlayerIds[0]]), new RoleAssignment(link.RoleIds[1], created[link.PlayerIds[1]]));
            }
            foreach (var e in group.roots) targetElement.MergeRelate(e, group);
            foreach (var e in group.roots.Where(e => DomainClassInfo.TryGetName(e, out var name) && name != null))
            {
                DomainClassInfo.TryGetName(e, out var name);
                DomainClassInfo.SetUniqueName(e, name);
            }
            foreach (var e in group.roots) e.MergeConfigure(group);
            return group;
        }
    }
}
