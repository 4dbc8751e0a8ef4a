// Stand-in for the DSL Tools store (Microsoft.VisualStudio.Modeling: Store, transactions with rollback, rules and
// the rule manager, the event manager directory and the undo manager).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
    public class Store : IServiceProvider, IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private readonly Dictionary<Guid, IMonikerResolver> resolvers = new Dictionary<Guid, IMonikerResolver>();
        internal readonly List<Moniker> pendingMonikers = new List<Moniker>();
        internal bool inRollback;
        internal int monikerRound;

        public Store(IServiceProvider serviceProvider) : this(serviceProvider, null) { }

        public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
        {
            this.serviceProvider = serviceProvider;
            DefaultPartition = new Partition(this);
            DomainDataDirectory = new DomainDataDirectory();
            ElementDirectory = new ElementDirectory(this);
            ElementFactory = new ElementFactory(this);
            EventManagerDirectory = new EventManagerDirectory();
            RuleManager = new RuleManager();
            TransactionManager = new TransactionManager(this);
            UndoManager = new UndoManager();
            if (domainModelTypes != null && domainModelTypes.Length > 0) LoadDomainModels(domainModelTypes);
        }

        public Partition DefaultPartition { get; }
        public DomainDataDirectory DomainDataDirectory { get; }
        public ElementDirectory ElementDirectory { get; }
        public ElementFactory ElementFactory { get; }
        public EventManagerDirectory EventManagerDirectory { get; }
        public RuleManager RuleManager { get; }
        public TransactionManager TransactionManager { get; }
        public UndoManager UndoManager { get; }
        public bool Disposed { get; private set; }
        public bool TransactionActive => TransactionManager.InTransaction;
        /// <summary>
        /// InUndo and InRedo are always false in this stub, unlike the DSL Tools store, which
        /// reports true while an undo or a redo is being carried out.
        /// </summary>
        public bool InUndo => false;
        public bool InRedo => false;
        /// <summary>
        /// This is true only while a transaction rolls back, because this stub has no undo or redo;
        /// in the DSL Tools store it is also true during undo and redo.
        /// </summary>
        public bool InUndoRedoOrRollback => inRollback;

        /// <summary>Loads the domain models of the given types (not yet loaded) and registers their rules.</summary>
        public void LoadDomainModels(params Type[] domainModelTypes)
        {
            foreach (var t in domainModelTypes)
            {
                if (DomainDataDirectory.models.Any(m => m.GetType() == t)) continue;
                var model = (DomainModel)Activator.CreateInstance(t, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null);
                DomainDataDirectory.Add(model);
                foreach (var rt in model.AllTypes().Where(x => typeof(Rule).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters))
                {
                    RuleManager.Register(rt);
                }
            }
        }

        public object GetService(Type serviceType) => serviceType == typeof(Store) ? this : serviceProvider?.GetService(serviceType);

        public void AddMonikerResolver(Guid domainModelId, IMonikerResolver resolver) => resolvers[domainModelId] = resolver;
        public IMonikerResolver FindMonikerResolver(Guid domainModelId) => resolvers.TryGetValue(domainModelId, out var r) ? r : null;

        public void Dispose()
        {
            if (Disposed) return;
            Disposed = true;
            foreach (var r in resolvers.Values.OfType<IDisposable>()) r.Dispose();
            resolvers.Clear();
        }

        internal void CheckTransaction()
        {
            if (!TransactionActive) throw new InvalidOperationException("The model can only be changed inside a transaction.");
        }

        /// <summary>Records how to undo a change in the current transaction (nothing while rolling back).</summary>
        internal void Record(Action undo)
        {
            if (inRollback) return;
            TransactionManager.CurrentTransaction?.undo.Add(undo);
        }

        internal void QueueEvent(Action<EventManagerDirectory> raise)
        {
            if (inRollback) return;
            TransactionManager.CurrentTransaction?.events.Add(raise);
        }

        internal void OnElementAdded(ModelElement element)
        {
            var args = new ElementAddedEventArgs(element);
            FireRules<AddRule>(element, r => r.ElementAdded(args), false);
            QueueEvent(m => m.ElementAdded.Raise(args));
        }

        internal void OnPropertyChanged(ModelElement element, DomainPropertyValueHandler handler, object oldValue, object newValue)
        {
            if (element.initializing || inRollback || element.Partition == null) return;
            Record(() => handler.SetValueAsObject(element, oldValue));
            var prop = DomainDataDirectory.FindDomainProperty(handler.DomainPropertyId);
            if (prop == null) return;
            var args = new ElementPropertyChangedEventArgs(element, prop, oldValue, newValue);
            FireRules<ChangeRule>(element, r => r.ElementPropertyChanged(args), false);
            QueueEvent(m => m.ElementPropertyChanged.Raise(args));
        }

        /// <summary>Runs (inline) or queues (local or top-level commit) the enabled rules of kind T that apply to the element.</summary>
        internal void FireRules<T>(ModelElement element, Action<T> fire, bool alwaysInline) where T : Rule
        {
            if (inRollback) return;
            var tx = TransactionManager.CurrentTransaction;
            foreach (var reg in RuleManager.For(element))
            {
                if (!(reg.Rule is T rule)) continue;
                if (alwaysInline || reg.FireTime == TimeToFire.Inline || tx == null)
                {
                    fire(rule);
                }
                else
                {
                    var pending = new PendingRule(reg, element, () => fire(rule));
                    (reg.FireTime == TimeToFire.LocalCommit ? tx.localRules : tx.topRules).Add(pending);
                }
            }
        }

        /// <summary>Resolves the monikers read in the serializing transaction by the resolvers of the domain models.</summary>
        internal void ResolveMonikers()
        {
            while (pendingMonikers.Count > 0)
            {
                var monikers = pendingMonikers.ToList();
                pendingMonikers.Clear();
                monikerRound++;
                foreach (var m in monikers)
                {
                    if (m.Link.IsDeleted) continue;
                    var cls = DomainDataDirectory.FindDomainClass(m.Key.DomainClassId) ?? m.Role.RolePlayer;
                    var resolver = FindMonikerResolver(cls?.DomainModel.Id ?? Guid.Empty) ?? resolvers.Values.FirstOrDefault();
                    var target = resolver?.ResolveMoniker(m);
                    if (target != null)
                    {
                        m.Role.SetRolePlayer(m.Link, target);
                    }
                    else
                    {
                        if (!m.Duplicate) (resolver as SimpleMonikerResolver)?.Unresolved(m);
                        m.Link.Delete();
                    }
                }
            }
        }
    }

    internal sealed class PendingRule
    {
        internal PendingRule(RuleManager.Registration reg, ModelElement element, Action fire) { Registration = reg; Element = element; Fire = fire; }
        internal RuleManager.Registration Registration { get; }
        internal ModelElement Element { get; }
        internal Action Fire { get; }
    }

    public class TransactionManager
    {
        private readonly Store store;
        internal TransactionManager(Store store) { this.store = store; }

        public Transaction CurrentTransaction { get; internal set; }
        public bool InTransaction => CurrentTransaction != null;

        public Transaction BeginTransaction() => BeginTransaction(string.Empty, false);
        public Transaction BeginTransaction(string transactionName) => BeginTransaction(transactionName, false);
        public Transaction BeginTransaction(string transactionName, bool isSerializing)
        {
            var t = new Transaction(store, CurrentTransaction, transactionName, isSerializing || (CurrentTransaction?.IsSerializing ?? false));
            CurrentTransaction = t;
            return t;
        }

        public event EventHandler<TransactionCommitEventArgs> TransactionCommitting;
        public event EventHandler<TransactionCommitEventArgs> TransactionCommitted;

        internal void OnCommitting(Transaction t) => TransactionCommitting?.Invoke(this, new TransactionCommitEventArgs(t));
        internal void OnCommitted(Transaction t) => TransactionCommitted?.Invoke(this, new TransactionCommitEventArgs(t));
    }

    public class TransactionEventArgs : EventArgs
    {
        public TransactionEventArgs(Transaction t) { Transaction = t; }
        public Transaction Transaction { get; }
    }

    public class TransactionCommitEventArgs : TransactionEventArgs
    {
        public TransactionCommitEventArgs(Transaction t) : base(t) { }
    }

    /// <summary>A unit of change: committed it hands its changes to its parent (or raises the events at the top);
    /// rolled back it undoes every change made in it.</summary>
    public class Transaction : IDisposable
    {
        private readonly Store store;
        internal readonly List<Action> undo = new List<Action>();
        internal readonly List<Action<EventManagerDirectory>> events = new List<Action<EventManagerDirectory>>();
        internal readonly List<PendingRule> localRules = new List<PendingRule>();
        internal readonly List<PendingRule> topRules = new List<PendingRule>();

        internal Transaction(Store store, Transaction parent, string name, bool isSerializing)
        {
            this.store = store;
            Parent = parent;
            Name = name;
            IsSerializing = isSerializing;
            IsActive = true;
            TransactionDepth = parent == null ? 1 : parent.TransactionDepth + 1;
        }

        public string Name { get; }
        public Transaction Parent { get; }
        public bool IsActive { get; private set; }
        public bool IsSerializing { get; }
        public int TransactionDepth { get; }
        public Store Store => store;
        public bool HasPendingChanges => undo.Count > 0;

        public void Commit()
        {
            if (!IsActive) throw new InvalidOperationException("The transaction is not active.");
            if (store.TransactionManager.CurrentTransaction != this) throw new InvalidOperationException("A nested transaction is still open.");
            if (IsSerializing) store.ResolveMonikers();
            Drain(localRules);
            if (Parent == null)
            {
                Drain(topRules);
                store.TransactionManager.OnCommitting(this);
                Drain(topRules);
            }
            if (!IsActive) return;
            IsActive = false;
            store.TransactionManager.CurrentTransaction = Parent;
            if (Parent != null)
            {
                Parent.undo.AddRange(undo);
                Parent.events.AddRange(events);
                Parent.topRules.AddRange(topRules);
            }
            else
            {
                foreach (var raise in events) raise(store.EventManagerDirectory);
                store.TransactionManager.OnCommitted(this);
            }
        }

        private void Drain(List<PendingRule> rules)
        {
            while (rules.Count > 0 || localRules.Count > 0)
            {
                var list = rules.Count > 0 ? rules : localRules;
                var batch = list.OrderBy(p => p.Registration.Priority).ToList();
                list.Clear();
                foreach (var next in batch)
                {
                    if (!next.Element.IsDeleted || next.Registration.Rule is DeleteRule) next.Fire();
                }
            }
        }

        public void Rollback()
        {
            if (!IsActive) throw new InvalidOperationException("The transaction is not active.");
            while (store.TransactionManager.CurrentTransaction != this && store.TransactionManager.CurrentTransaction != null)
            {
                store.TransactionManager.CurrentTransaction.Rollback();
            }
            bool was = store.inRollback;
            store.inRollback = true;
            try
            {
                for (int i = undo.Count - 1; i >= 0; i--) undo[i]();
            }
            finally
            {
                store.inRollback = was;
            }
            if (Parent == null) store.pendingMonikers.Clear();
            undo.Clear();
            events.Clear();
            localRules.Clear();
            topRules.Clear();
            IsActive = false;
            store.TransactionManager.CurrentTransaction = Parent;
        }

        public void Dispose()
        {
            if (IsActive) Rollback();
        }
    }

    public class UndoManager
    {
        /// <summary>
        /// Flush does nothing in this stub, unlike the DSL Tools UndoManager, whose Flush clears
        /// its undo and redo stacks. This stub keeps no such stacks, and committed transactions are
        /// not recorded for undo.
        /// </summary>
        public void Flush() { }
    }

    public enum TimeToFire { TopLevelCommit, LocalCommit, Inline }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RuleOnAttribute : Attribute
    {
        public RuleOnAttribute(Type typeApplyRuleTo) { TypeApplyRuleTo = typeApplyRuleTo; }
        public Type TypeApplyRuleTo { get; }
        public TimeToFire FireTime { get; set; } = TimeToFire.TopLevelCommit;
        public int Priority { get; set; }
        public bool InitiallyDisabled { get; set; }
    }

    public abstract class Rule
    {
        public virtual TimeToFire FireTime { get; set; }
        public bool IsEnabled { get; internal set; }
    }

    public abstract class AddRule : Rule { public virtual void ElementAdded(ElementAddedEventArgs e) { } }
    public abstract class ChangeRule : Rule { public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e) { } }
    public abstract class DeleteRule : Rule { public virtual void ElementDeleted(ElementDeletedEventArgs e) { } }
    public abstract class DeletingRule : Rule { public virtual void ElementDeleting(ElementDeletingEventArgs e) { } }
    public abstract class RolePlayerChangeRule : Rule { public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e) { } }
    public abstract class RolePlayerPositionChangeRule : Rule { public virtual void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e) { } }

    /// <summary>Holds the store's rules (one instance per rule type) with the classes they apply to, and whether each is enabled.</summary>
    public class RuleManager
    {
        internal sealed class Registration
        {
            internal Rule Rule;
            internal Type Target;
            internal TimeToFire FireTime;
            internal int Priority;
        }

        private readonly List<Registration> registrations = new List<Registration>();
        private readonly Dictionary<Type, Rule> rules = new Dictionary<Type, Rule>();

        internal void Register(Type ruleType)
        {
            if (rules.ContainsKey(ruleType)) return;
            var attrs = ruleType.GetCustomAttributes<RuleOnAttribute>(true).ToList();
            if (attrs.Count == 0) return;
            var rule = (Rule)Activator.CreateInstance(ruleType, true);
            rule.IsEnabled = !attrs.Any(a => a.InitiallyDisabled);
            rule.FireTime = attrs[0].FireTime;
            rules[ruleType] = rule;
            foreach (var a in attrs)
            {
                registrations.Add(new Registration { Rule = rule, Target = a.TypeApplyRuleTo, FireTime = a.FireTime, Priority = a.Priority });
            }
        }

        internal IEnumerable<Registration> For(ModelElement element)
            => registrations.Where(r => r.Rule.IsEnabled && r.Target.IsInstanceOfType(element)).GroupBy(r => r.Rule).Select(g => g.First()).ToList();

        public void EnableRule(Type ruleType) { if (rules.TryGetValue(ruleType, out var r)) r.IsEnabled = true; }
        public void DisableRule(Type ruleType) { if (rules.TryGetValue(ruleType, out var r)) r.IsEnabled = false; }
    }

    public class ElementEventArgs : EventArgs
    {
        internal ElementEventArgs(ModelElement element) { ModelElement = element; }
        public ModelElement ModelElement { get; }
    }

    public class ElementAddedEventArgs : ElementEventArgs { internal ElementAddedEventArgs(ModelElement e) : base(e) { } }
    public class ElementDeletedEventArgs : ElementEventArgs { internal ElementDeletedEventArgs(ModelElement e) : base(e) { } }
    public class ElementDeletingEventArgs : ElementEventArgs { internal ElementDeletingEventArgs(ModelElement e) : base(e) { } }

    public class ElementPropertyChangedEventArgs : ElementEventArgs
    {
        internal ElementPropertyChangedEventArgs(ModelElement e, DomainPropertyInfo p, object oldValue, object newValue) : base(e)
        {
            DomainProperty = p; OldValue = oldValue; NewValue = newValue;
        }
        public DomainPropertyInfo DomainProperty { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class RolePlayerChangedEventArgs : ElementEventArgs
    {
        internal RolePlayerChangedEventArgs(ElementLink link, DomainRoleInfo role, ModelElement oldPlayer, ModelElement newPlayer) : base(link)
        {
            DomainRole = role; OldRolePlayer = oldPlayer; NewRolePlayer = newPlayer;
        }
        public ElementLink ElementLink => (ElementLink)ModelElement;
        public DomainRoleInfo DomainRole { get; }
        public DomainRelationshipInfo DomainRelationship => DomainRole.DomainRelationship;
        public ModelElement OldRolePlayer { get; }
        public ModelElement NewRolePlayer { get; }
    }

    public class RolePlayerOrderChangedEventArgs : ElementEventArgs
    {
        internal RolePlayerOrderChangedEventArgs(ElementLink link, DomainRoleInfo sourceRole, ModelElement source, ModelElement counterpart, int oldIndex, int newIndex) : base(link)
        {
            SourceDomainRole = sourceRole; SourceElement = source; CounterpartRolePlayer = counterpart; OldOrdinal = oldIndex; NewOrdinal = newIndex;
        }
        public DomainRoleInfo SourceDomainRole { get; }
        public DomainRoleInfo CounterpartDomainRole => SourceDomainRole.OppositeDomainRole;
        public DomainRelationshipInfo DomainRelationship => SourceDomainRole.DomainRelationship;
        public ModelElement SourceElement { get; }
        public ModelElement CounterpartRolePlayer { get; }
        public int OldOrdinal { get; }
        public int NewOrdinal { get; }
    }

    /// <summary>Handlers called after a top-level transaction commits, once per recorded change.</summary>
    public class EventManager<T> where T : ElementEventArgs
    {
        private readonly List<KeyValuePair<DomainClassInfo, EventHandler<T>>> handlers = new List<KeyValuePair<DomainClassInfo, EventHandler<T>>>();
        public void Add(EventHandler<T> handler) => Add(null, handler);
        public void Remove(EventHandler<T> handler) => Remove(null, handler);
        public void Add(DomainClassInfo domainClass, EventHandler<T> handler) => handlers.Add(new KeyValuePair<DomainClassInfo, EventHandler<T>>(domainClass, handler));
        public void Remove(DomainClassInfo domainClass, EventHandler<T> handler)
        {
            int i = handlers.FindIndex(h => h.Key == domainClass && h.Value == handler);
            if (i >= 0) handlers.RemoveAt(i);
        }
        internal void Raise(T args)
        {
            foreach (var h in handlers.ToList())
            {
                if (h.Key == null || args.ModelElement.GetDomainClass().IsDerivedFrom(h.Key)) h.Value(this, args);
            }
        }
    }

    public class ElementAddedEventManager : EventManager<ElementAddedEventArgs> { }
    public class ElementDeletedEventManager : EventManager<ElementDeletedEventArgs> { }
    public class ElementPropertyChangedEventManager : EventManager<ElementPropertyChangedEventArgs> { }
    public class RolePlayerChangedEventManager : EventManager<RolePlayerChangedEventArgs> { }
    public class RolePlayerOrderChangedEventManager : EventManager<RolePlayerOrderChangedEventArgs> { }

    public class EventManagerDirectory
    {
        public ElementAddedEventManager ElementAdded { get; } = new ElementAddedEventManager();
        public ElementDeletedEventManager ElementDeleted { get; } = new ElementDeletedEventManager();
        public ElementPropertyChangedEventManager ElementPropertyChanged { get; } = new ElementPropertyChangedEventManager();
        public RolePlayerChangedEventManager RolePlayerChanged { get; } = new RolePlayerChangedEventManager();
        public RolePlayerOrderChangedEventManager RolePlayerOrderChanged { get; } = new RolePlayerOrderChangedEventManager();
    }

    /// <summary>Gets and sets one domain property of an element; SetValue implementations call ValueChanging/ValueChanged.</summary>
    public abstract class DomainPropertyValueHandler
    {
        public abstract Guid DomainPropertyId { get; }
        internal abstract Type ValueType { get; }
        public abstract object GetValueAsObject(ModelElement element);
        public abstract void SetValueAsObject(ModelElement element, object value);
    }

    public abstract class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler where TElement : ModelElement
    {
        internal override Type ValueType => typeof(TValue);
        public abstract TValue GetValue(TElement element);
        public abstract void SetValue(TElement element, TValue newValue);
        public override object GetValueAsObject(ModelElement element) => GetValue((TElement)element);
        public override void SetValueAsObject(ModelElement element, object value)
        {
            if (value != null && !(value is TValue))
            {
                value = typeof(TValue).IsEnum ? Enum.Parse(typeof(TValue), value.ToString()) : Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue));
            }
            SetValue((TElement)element, (TValue)value);
        }

        protected virtual void OnValueChanging(TElement element, TValue oldValue, TValue newValue) { }
        protected virtual void OnValueChanged(TElement element, TValue oldValue, TValue newValue) { }

        protected void ValueChanging(TElement element, TValue oldValue, TValue newValue)
        {
            if (!element.initializing && !element.Store.inRollback) element.Store.CheckTransaction();
            OnValueChanging(element, oldValue, newValue);
        }

        protected void ValueChanged(TElement element, TValue oldValue, TValue newValue)
        {
            OnValueChanged(element, oldValue, newValue);
            element.Store.OnPropertyChanged(element, this, oldValue, newValue);
        }
    }

    /// <summary>Handler of a calculated property: the value comes from the element's Get{Property}Value method.</summary>
    public abstract class CalculatedPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler<TElement, TValue> where TElement : ModelElement
    {
        private MethodInfo getter;
        public override TValue GetValue(TElement element)
        {
            if (getter == null)
            {
                var prop = typeof(TElement).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .First(p => p.GetCustomAttribute<DomainObjectIdAttribute>(true)?.Id == DomainPropertyId);
                getter = typeof(TElement).GetMethod("Get" + prop.Name + "Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            return (TValue)getter.Invoke(element, null);
        }
        public override void SetValue(TElement element, TValue newValue) => throw new InvalidOperationException("A calculated property cannot be set.");
    }
}
