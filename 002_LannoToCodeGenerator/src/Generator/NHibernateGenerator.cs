/*
 * Turns the model's tables into NHibernate output: CodeDOM entity classes, one XML mapping per
 * table and one session factory configuration. Build first indexes every table type and its
 * subtypes by name in the types field. KeyColumns later reads that index to turn key member names
 * into column names, so Build must fill it before any mapping is written. AddClasses emits classes
 * recursively, parents before subtypes, while Mapping, AddSubclasses and AddMembers build the XML
 * tree for one table hierarchy. Kind and CollectionKind classify associations for both the classes
 * and the mappings, so property types and mapped collection elements follow one rule.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LannoTo.CodeGenerator.Linq;
using LannoTo.CodeGenerator.NHibernate;
using OM = LannoTo.CodeGenerator.ObjectModel;

namespace LannoTo.CodeGenerator.Generator
{
    /// <summary>
    /// NHibernate output: plain entity classes with virtual members, a "Class.hbm.xml" mapping
    /// per table (subtypes as subclasses) and "hibernate.cfg.xml" for the session factory.
    /// </summary>
    class NHibernateGenerator : GeneratorBase
    {
        /// <summary>
        /// Every mapping element name carries this namespace; the configuration file uses its own.
        /// </summary>
        static readonly XNamespace ns = "urn:nhibernate-mapping-2.2";
        /// <summary>
        /// Maps a type name to its type and is filled by Build; it is read only by KeyColumns.
        /// </summary>
        Dictionary<string, IType> types;

        internal NHibernateGenerator(CodeDomProvider provider)
            : base(provider)
        {
        }

        protected override IEnumerable<string> Build()
        {
            this.types = new Dictionary<string, IType>();
            var tables = (this.db.Tables ?? Enumerable.Empty<ITable>()).Where(t => t.Type != null).ToList();
            // A later type with the same name replaces an earlier one, and a null type name would
            // make the dictionary throw.
            foreach (IType type in tables.SelectMany(t => WithSubTypes(t.Type)))
            {
                this.types[type.Name] = type;
            }
            // Entity classes and mappings share this namespace, which falls back to the context
            // namespace when no entity namespace is set.
            string entityNs = this.db.EntityNamespace ?? this.db.ContextNamespace;
            var classes = new List<CodeTypeDeclaration>();
            foreach (ITable table in tables)
            {
                // Only root table types get EntityBase as base class; AddClasses gives each
                // subtype its parent's name instead.
                this.AddClasses(classes, table.Type, this.db.EntityBase);
                // One mapping file per table, named after its type (for example "Order.hbm.xml"),
                // holds the whole subtype hierarchy.
                this.AddFile(table.Type.Name + ".hbm.xml", this.Mapping(table, entityNs), false, false);
            }
            // With one class per file, a unit holding only the namespace comes first, then one
            // unit per class keyed by its name; otherwise all classes share a single unit.
            if (this.options.CodePerClassPerFile)
            {
                this.AddCode(null, Namespace(entityNs));
                foreach (CodeTypeDeclaration type in classes)
                {
                    this.AddCode(type.Name, Namespace(entityNs, type));
                }
            }
            else
            {
                this.AddCode(null, Namespace(entityNs, classes.ToArray()));
            }
            this.AddFile("hibernate.cfg.xml", this.Configuration(), false, false);
            return null;
        }

        void AddClasses(List<CodeTypeDeclaration> classes, IType type, string baseType)
        {
            CodeTypeDeclaration entity = Class(type.Name, type.AccessModifier, type.InheritanceModifier, type);
            if (!string.IsNullOrEmpty(baseType))
            {
                entity.BaseTypes.Add(baseType);
            }
            var constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
            foreach (IColumn column in type.Columns ?? Enumerable.Empty<IColumn>())
            {
                // Every column becomes a property made virtual through Virtual; its backing field
                // defaults to an underscore plus the member name, for example "_Name".
                this.Property(entity, column.Member, TypeRef(column.Type, column.CanBeNull), Access(column.AccessModifier) | Virtual(column.InheritanceModifier),
                    column, column.Storage ?? "_" + column.Member, true);
            }
            foreach (IAssociation association in type.Associations ?? Enumerable.Empty<IAssociation>())
            {
                CodeTypeReference propertyType = new CodeTypeReference(association.Type);
                CodeTypeReference collection = null;
                if (Kind(association) == "collection")
                {
                    // For an association Kind classes as "collection" with element type Order: a
                    // set gives ISet<Order> created as HashSet<Order>, a bag or list gives
                    // IList<Order> created as List<Order>, and a map gives a non-generic
                    // IDictionary created as Hashtable.
                    switch (CollectionKind(association))
                    {
                        case CollectionType.set:
                            propertyType = new CodeTypeReference("System.Collections.Generic.ISet", propertyType);
                            collection = new CodeTypeReference("System.Collections.Generic.HashSet", new CodeTypeReference(association.Type));
                            break;
                        case CollectionType.array:
                            // An array gives Order[] and no initializer, so collection stays null
                            // and the constructor leaves it unset.
                            propertyType = new CodeTypeReference(propertyType, 1);
                            break;
                        case CollectionType.Map:
                            propertyType = new CodeTypeReference("System.Collections.IDictionary");
                            collection = new CodeTypeReference("System.Collections.Hashtable");
                            break;
                        default:
                            propertyType = new CodeTypeReference("System.Collections.Generic.IList", propertyType);
                            collection = new CodeTypeReference("System.Collections.Generic.List", new CodeTypeReference(association.Type));
                            break;
                    }
                }
                string storage = association.Storage ?? "_" + association.Member;
                this.Property(entity, association.Member, propertyType, Access(association.AccessModifier) | Virtual(association.InheritanceModifier), association, storage, true);
                if (collection != null)
                {
                    // With auto-implemented properties there is no named field, so the constructor
                    // assigns through the property; otherwise it writes the storage field
                    // directly.
                    CodeExpression target = this.options.AutoImplementedProperties ? new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), association.Member) : This(storage);
                    constructor.Statements.Add(new CodeAssignStatement(target, new CodeObjectCreateExpression(collection)));
                }
            }
            // The constructor is emitted only when at least one collection needs an initial
            // instance.
            if (constructor.Statements.Count > 0)
            {
                entity.Members.Add(constructor);
            }
            classes.Add(entity);
            // Subtypes are added after their parent and derive from the parent's name, so the list
            // is in parent-first depth order.
            foreach (IType sub in type.SubTypes ?? Enumerable.Empty<IType>())
            {
                this.AddClasses(classes, sub, type.Name);
            }
        }

        /// <summary>
        /// NHibernate proxies need virtual members: unset and New modifiers become virtual ones.
        /// </summary>
        static MemberAttributes Virtual(MemberModifier modifier)
        {
            // None becomes Virtual and New becomes NewVirtual; every other modifier passes through
            // unchanged.
            return Modifier(modifier == MemberModifier.None ? MemberModifier.Virtual : modifier == MemberModifier.New ? MemberModifier.NewVirtual : modifier);
        }

        /// <summary>
        /// "many-to-one" on the foreign key side, "many-to-many" or "collection" (one-to-many) on a
        /// many side, "one-to-one" otherwise.
        /// </summary>
        static string Kind(IAssociation association)
        {
            var om = association as OM.Association;
            // Many-to-many is tested first, so it wins even on a foreign key side; only the object
            // model's association carries that setting.
            if (om != null && om.NHCardinality == NHCardinality.ManyToMany)
            {
                return "many-to-many";
            }
            if (association.IsForeignKey)
            {
                return "many-to-one";
            }
            return association.Cardinality == Cardinality.Many ? "collection" : "one-to-one";
        }

        static CollectionType CollectionKind(IAssociation association)
        {
            var om = association as OM.Association;
            // Associations outside the object model are always bags. List is lowered to list
            // because the mapping names the collection element after the enum value's name.
            return om == null ? CollectionType.bag : om.CollectionType == CollectionType.List ? CollectionType.list : om.CollectionType;
        }

        /// <summary>
        /// Column names of the members named in a key list ("A,B"), looked up in the type's columns.
        /// </summary>
        string[] KeyColumns(string typeName, string keys)
        {
            if (string.IsNullOrEmpty(keys))
            {
                return new string[0];
            }
            IType type;
            this.types.TryGetValue(typeName ?? "", out type);
            var columns = type == null ? Enumerable.Empty<IColumn>() : WithSubTypes(type).SelectMany(t => t.Columns ?? Enumerable.Empty<IColumn>());
            // Each trimmed member name is matched exactly, with case, against columns of the type
            // and its subtypes and replaced by the column name, or kept when nothing matches:
            // "CustomerID, Region" with CustomerID stored in customer_id gives ["customer_id",
            // "Region"] if Region is no member.
            return keys.Split(',').Select(k => k.Trim()).Select(k => columns.Where(c => c.Member == k).Select(c => c.Name ?? c.Member).FirstOrDefault() ?? k).ToArray();
        }

        static XElement WithColumns(XElement element, string[] columns)
        {
            // One column becomes an attribute; several become nested column elements, and an empty
            // list adds nothing.
            if (columns.Length == 1)
            {
                element.Add(new XAttribute("column", columns[0]));
            }
            else
            {
                element.Add(columns.Select(c => new XElement(ns + "column", new XAttribute("name", c))));
            }
            return element;
        }

        static XAttribute Attr(string name, object value)
        {
            // Null and empty values give null, which LINQ to XML ignores as content, so the
            // attribute is left out.
            return value == null || "".Equals(value) ? null : new XAttribute(name, value);
        }

        string Mapping(ITable table, string entityNs)
        {
            var odb = this.db as OM.Database;
            // The assembly attribute appears only for the object model database and only when it
            // names an assembly.
            var root = new XElement(ns + "hibernate-mapping", Attr("assembly", odb == null ? null : odb.AssemblyName), Attr("namespace", entityNs));
            IType type = table.Type;
            var element = new XElement(ns + "class", new XAttribute("name", type.Name), Attr("table", table.Name ?? type.Name), Attr("lazy", ClassLazy(type)));
            var keys = (type.Columns ?? Enumerable.Empty<IColumn>()).Where(c => c.IsPrimaryKey).ToList();
            // One key column gives an id whose generator is native when the database generates the
            // value and assigned otherwise; several give a composite-id of key-property elements;
            // none gives no id at all.
            if (keys.Count == 1)
            {
                element.Add(new XElement(ns + "id", new XAttribute("name", keys[0].Member), new XAttribute("column", keys[0].Name ?? keys[0].Member),
                    new XElement(ns + "generator", new XAttribute("class", keys[0].IsDbGenerated ? "native" : "assigned"))));
            }
            else if (keys.Count > 1)
            {
                element.Add(new XElement(ns + "composite-id",
                    keys.Select(k => new XElement(ns + "key-property", new XAttribute("name", k.Member), new XAttribute("column", k.Name ?? k.Member)))));
            }
            // The discriminator is searched across the whole hierarchy, so one declared on a
            // subtype is still mapped on the root class; the first match wins.
            IColumn discriminator = WithSubTypes(type).SelectMany(t => t.Columns ?? Enumerable.Empty<IColumn>()).FirstOrDefault(c => c.IsDiscriminator);
            if (discriminator != null)
            {
                element.Add(new XElement(ns + "discriminator", new XAttribute("column", discriminator.Name ?? discriminator.Member)));
            }
            // Only the root type's first version column that is not a key is mapped; it and the
            // key columns are skipped as plain properties below.
            IColumn version = (type.Columns ?? Enumerable.Empty<IColumn>()).FirstOrDefault(c => c.IsVersion && !c.IsPrimaryKey);
            if (version != null)
            {
                element.Add(new XElement(ns + "version", new XAttribute("name", version.Member), new XAttribute("column", version.Name ?? version.Member)));
            }
            this.AddMembers(element, type, c => c.IsPrimaryKey || c == version);
            // Unlike Attr, this test writes an empty inheritance code as an empty attribute.
            if (type.InheritanceCode != null)
            {
                element.Add(new XAttribute("discriminator-value", type.InheritanceCode));
            }
            this.AddSubclasses(element, type);
            root.Add(element);
            // The result is the XML declaration, a newline and the serialized tree.
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + root;
        }

        void AddSubclasses(XElement element, IType type)
        {
            foreach (IType sub in type.SubTypes ?? Enumerable.Empty<IType>())
            {
                var subclass = new XElement(ns + "subclass", new XAttribute("name", sub.Name), Attr("discriminator-value", sub.InheritanceCode), Attr("lazy", ClassLazy(sub)));
                // Subclasses map all their own columns except the discriminator; id and version
                // exist only on the root class.
                this.AddMembers(subclass, sub, c => false);
                // Nesting follows the subtype tree, so a grandchild sits inside its parent's
                // subclass element.
                this.AddSubclasses(subclass, sub);
                element.Add(subclass);
            }
        }

        static string ClassLazy(IType type)
        {
            var om = type as OM.Type;
            // Yes gives "true", No and False give "false"; any other value leaves lazy out,
            // keeping NHibernate's default.
            return om == null ? null : om.Lazy == Lazy.Yes ? "true" : om.Lazy == Lazy.No || om.Lazy == Lazy.False ? "false" : null;
        }

        /// <summary>
        /// Properties, then associations: many-to-one, one-to-one, and collections (bag, set, list,
        /// array or map) of one-to-many or many-to-many elements.
        /// </summary>
        void AddMembers(XElement element, IType type, Func<IColumn, bool> skip)
        {
            // A foreign key column is written through its many-to-one, so its property is read-only.
            var foreignKeys = new HashSet<string>((type.Associations ?? Enumerable.Empty<IAssociation>())
                .Where(a => Kind(a) == "many-to-one" && a.ThisKey != null).SelectMany(a => a.ThisKey.Split(',').Select(k => k.Trim())));
            foreach (IColumn column in (type.Columns ?? Enumerable.Empty<IColumn>()).Where(c => !skip(c) && !c.IsDiscriminator))
            {
                // Read-only and database-generated columns, like foreign key columns, get insert
                // and update false, so NHibernate never writes them through the property.
                bool readOnly = column.IsReadOnly || column.IsDbGenerated || foreignKeys.Contains(column.Member);
                element.Add(new XElement(ns + "property", new XAttribute("name", column.Member), new XAttribute("column", column.Name ?? column.Member),
                    column.CanBeNull ? null : new XAttribute("not-null", true),
                    readOnly ? new XAttribute("insert", false) : null,
                    readOnly ? new XAttribute("update", false) : null));
            }
            foreach (IAssociation association in type.Associations ?? Enumerable.Empty<IAssociation>())
            {
                var om = association as OM.Association;
                string cascade = om == null ? null : om.Cascade;
                Lazy lazy = om == null ? Lazy.None : om.Lazy;
                string kind = Kind(association);
                if (kind == "many-to-one")
                {
                    // Lazy maps Yes to proxy, NoProxy to no-proxy, and No or False to false; the
                    // columns come from ThisKey resolved on this type.
                    element.Add(WithColumns(new XElement(ns + kind, new XAttribute("name", association.Member), new XAttribute("class", association.Type),
                        Attr("cascade", cascade), Attr("lazy", lazy == Lazy.Yes ? "proxy" : lazy == Lazy.NoProxy ? "no-proxy" : lazy == Lazy.No || lazy == Lazy.False ? "false" : null)),
                        this.KeyColumns(type.Name, association.ThisKey)));
                    continue;
                }
                if (kind == "one-to-one")
                {
                    // One-to-one writes no columns.
                    element.Add(new XElement(ns + kind, new XAttribute("name", association.Member), new XAttribute("class", association.Type), Attr("cascade", cascade)));
                    continue;
                }
                CollectionType collectionType = CollectionKind(association);
                // The element is named after the collection kind (bag, set, list or array), with
                // Map written as "map".
                var collection = new XElement(ns + (collectionType == CollectionType.Map ? "map" : collectionType.ToString()), new XAttribute("name", association.Member),
                    Attr("table", om == null ? null : om.TableName), Attr("cascade", cascade),
                    Attr("lazy", lazy == Lazy.Yes ? "true" : lazy == Lazy.Extra ? "extra" : lazy == Lazy.No || lazy == Lazy.False ? "false" : null),
                    kind == "collection" && collectionType != CollectionType.array ? new XAttribute("inverse", true) : null);
                // One-to-many keys come from OtherKey on the element type and many-to-many keys
                // from ThisKey on this type; with no key the column defaults to the type name plus
                // Id, for example "OrderId".
                string[] keyColumns = kind == "collection" ? this.KeyColumns(association.Type, association.OtherKey) : this.KeyColumns(type.Name, association.ThisKey);
                collection.Add(WithColumns(new XElement(ns + "key"), keyColumns.Length > 0 ? keyColumns : new[] { type.Name + "Id" }));
                // List, array and map need an index column, defaulting to Position, and a map's
                // index type defaults to String. Non-object-model associations are always bags, so
                // om is set whenever this branch runs.
                if (collectionType != CollectionType.bag && collectionType != CollectionType.set)
                {
                    collection.Add(new XElement(ns + "index", new XAttribute("column", (om == null ? null : om.CollectionIndexColumn) ?? "Position"),
                        Attr("type", collectionType == CollectionType.Map ? om.CollectionIndexType ?? "String" : null)));
                }
                // The element side is one-to-many of the target class, or many-to-many with
                // columns from OtherKey resolved on the target type.
                collection.Add(kind == "collection" ? new XElement(ns + "one-to-many", new XAttribute("class", association.Type))
                    : WithColumns(new XElement(ns + "many-to-many", new XAttribute("class", association.Type)), this.KeyColumns(association.Type, association.OtherKey)));
                element.Add(collection);
            }
        }

        /// <summary>
        /// The session factory settings: driver, connection, dialect (the model's provider),
        /// show_sql, command timeout, proxy factory and the mapped assembly.
        /// </summary>
        string Configuration()
        {
            XNamespace cfg = "urn:nhibernate-configuration-2.2";
            var odb = this.db as OM.Database;
            // Settings with a null or empty value are dropped, so only configured properties are
            // written.
            Func<string, object, XElement> property = (name, value) => value == null || "".Equals(value) ? null : new XElement(cfg + "property", new XAttribute("name", name), value);
            // A type becomes its full name, a comma and its assembly's short name, for example
            // "Namespace.Type, AssemblyName".
            Func<System.Type, string> typeName = t => t == null ? null : t.FullName + ", " + t.Assembly.GetName().Name;
            IConnection connection = this.db.Connection;
            // Any connection mode other than a plain connection string is written as a named
            // connection string taken from SettingsPropertyName.
            bool named = connection != null && connection.Mode != ConnectionMode.ConnectionString;
            // The dialect takes the model's provider string as it stands, defaulting to
            // MsSql2005Dialect. show_sql is always written, command_timeout only when positive,
            // and the mapping element only when an assembly is named.
            var factory = new XElement(cfg + "session-factory",
                property("connection.provider", "NHibernate.Connection.DriverConnectionProvider"),
                property("connection.driver_class", odb == null ? null : typeName(odb.DriverClass)),
                property(named ? "connection.connection_string_name" : "connection.connection_string", connection == null ? null : named ? connection.SettingsPropertyName : connection.ConnectionString),
                property("dialect", string.IsNullOrEmpty(this.db.Provider) ? "NHibernate.Dialect.MsSql2005Dialect" : this.db.Provider),
                property("show_sql", odb != null && odb.ShowSql ? "true" : "false"),
                property("command_timeout", odb == null || odb.CommandTimeout <= 0 ? null : (object)odb.CommandTimeout),
                property("proxyfactory.factory_class", odb == null ? null : typeName(odb.ProxyFactoryClass)),
                odb == null || string.IsNullOrEmpty(odb.AssemblyName) ? null : new XElement(cfg + "mapping", new XAttribute("assembly", odb.AssemblyName)));
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + new XElement(cfg + "hibernate-configuration", factory);
        }
    }
}
