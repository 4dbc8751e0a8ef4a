/*
 * Converts models between DBML XML and the object model. FromStream checks the root element and
 * hands it to a Reader, and ToText builds its XML with a Writer. Both sides resolve shared nodes
 * by reference: the Reader looks up types by name and functions by id in dictionaries, so anything
 * it refers to must appear earlier in the document. The Writer numbers functions and collects
 * table types before writing, so it can emit those ids and name references. The copy methods run a
 * Copier, whose node-to-copy map keeps shared nodes shared in the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using LannoTo.CodeGenerator.Linq;
using LannoTo.CodeGenerator.NHibernate;

namespace LannoTo.CodeGenerator.ObjectModel
{
    /// <summary>
    /// Reads and writes models in the DBML format (root Database in the dbml/2007 namespace),
    /// and copies models with default values filled in (after loading) or left out (before
    /// saving). Attributes at their default value are not written; a missing attribute reads
    /// back as that default.
    /// </summary>
    public static class Dbml
    {
        /// <summary>
        /// Every element is read and written in this namespace; elements with the same local name
        /// in another namespace are not found by the lookups below.
        /// </summary>
        static readonly XNamespace ns = "http://schemas.microsoft.com/linqtosql/dbml/2007";

        /// <summary>
        /// Joins key member names into a key field: { "A", "B" } gives "A,B".
        /// </summary>
        public static string BuildKeyField(string[] keys)
        {
            // An empty array gives an empty string, which ParseKeyField reads back as no names.
            return string.Join(",", keys);
        }

        /// <summary>
        /// Splits a key field into its member names; null or empty gives no names.
        /// </summary>
        public static string[] ParseKeyField(string keys)
        {
            if (string.IsNullOrEmpty(keys))
            {
                return new string[0];
            }
            // Empty entries are dropped before trimming, so ",A,, B," gives "A" and "B".
            return keys.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(o => o.Trim()).ToArray();
        }

        public static Database FromStream(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            // The whole XName is compared, so a Database root in no namespace is rejected as well.
            if (root.Name != ns + "Database")
            {
                throw new InvalidDataException("The document is not a DBML file: its root is not a Database element in namespace " + ns.NamespaceName + ".");
            }
            // A fresh Reader per document, since its dictionaries hold the names and ids of a
            // single file.
            return new Reader().ReadDatabase(root);
        }

        /// <summary>
        /// The DBML text of the model, with an XML declaration naming the encoding.
        /// </summary>
        public static string ToText(Database db, Encoding encoding)
        {
            // The declaration only names the encoding, for example utf-8; the caller must write
            // the returned string with that same encoding. A null standalone value leaves that
            // attribute out.
            return new XDeclaration("1.0", encoding.WebName, null) + "\r\n" + new Writer(db).WriteDatabase(db);
        }

        /// <summary>
        /// A copy in which names left out of the file are set: column member and name, type
        /// names, function method, parameter names and types, return type.
        /// </summary>
        public static Database CopyWithFilledInDefaults(Database db)
        {
            return new Copier(true).CopyDatabase(db);
        }

        /// <summary>
        /// A copy without the column names that equal their member names; the names validators
        /// read (members, methods, parameter names) stay.
        /// </summary>
        public static Database CopyWithNulledOutDefaults(Database db)
        {
            return new Copier(false).CopyDatabase(db);
        }

        /// <summary>
        /// A missing attribute gives null, which the other readers treat as the default value.
        /// </summary>
        static string Str(XElement e, string name)
        {
            XAttribute a = e.Attribute(name);
            return a == null ? null : a.Value;
        }

        /// <summary>
        /// A missing attribute gives false, "1" and any casing of "true" give true, and other text
        /// such as "0" makes bool.Parse throw a FormatException.
        /// </summary>
        static bool Bool(XElement e, string name)
        {
            string v = Str(e, name);
            return v != null && (v == "1" || bool.Parse(v));
        }

        /// <summary>
        /// A missing attribute gives the enum's zero value. By default names match
        /// case-insensitively, and an unknown name makes Enum.Parse throw.
        /// </summary>
        static T Enum<T>(XElement e, string name, bool ignoreCase = true) where T : struct
        {
            string v = Str(e, name);
            return v == null ? default(T) : (T)System.Enum.Parse(typeof(T), v, ignoreCase);
        }

        /// <summary>
        /// A null value writes no attribute, so it reads back as null through Str.
        /// </summary>
        static void Set(XElement e, string name, string v)
        {
            if (v != null)
            {
                e.SetAttributeValue(name, v);
            }
        }

        /// <summary>
        /// False writes nothing, which Bool reads back as false.
        /// </summary>
        static void Set(XElement e, string name, bool v)
        {
            if (v)
            {
                e.SetAttributeValue(name, "true");
            }
        }

        /// <summary>
        /// An enum value is written by its first declared name, so aliases give one name.
        /// </summary>
        static void Set<T>(XElement e, string name, T v) where T : struct
        {
            // The zero value is skipped, so it round-trips through Enum's missing-attribute
            // default. An int is written with ToString, so a CommandTimeout of 0 is never written.
            // An enum value with no named field makes First throw.
            if (!v.Equals(default(T)))
            {
                e.SetAttributeValue(name, typeof(T).IsEnum ? typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).First(o => v.Equals(o.GetValue(null))).Name : v.ToString());
            }
        }

        static void SetLazy(XElement e, Lazy lazy)
        {
            // For example, NoProxy is written "noproxy" and read back by the case-insensitive
            // Enum. None writes nothing.
            Set(e, "Lazy", lazy == Lazy.None ? null : lazy.ToString().ToLowerInvariant());
        }

        class Reader
        {
            /// <summary>
            /// Types keyed by Name, so an IdRef can point back to any named type read earlier,
            /// including subtypes and function result types.
            /// </summary>
            readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
            /// <summary>
            /// Functions keyed by their Id attribute, for the FunctionId references of table
            /// functions.
            /// </summary>
            readonly Dictionary<string, Function> functions = new Dictionary<string, Function>();

            internal Database ReadDatabase(XElement e)
            {
                Database db = new Database();
                db.Name = Str(e, "Name");
                db.Class = Str(e, "Class");
                db.EntityNamespace = Str(e, "EntityNamespace");
                db.ContextNamespace = Str(e, "ContextNamespace");
                db.AccessModifier = Enum<AccessModifier>(e, "AccessModifier");
                db.InheritanceModifier = Enum<ClassModifier>(e, "Modifier");
                db.BaseType = Str(e, "BaseType");
                db.Provider = Str(e, "Provider");
                db.ExternalMapping = Bool(e, "ExternalMapping");
                db.Serialization = Enum<SerializationMode>(e, "Serialization");
                db.EntityBase = Str(e, "EntityBase");
                db.Framework = Enum<Framework>(e, "Framework");
                string driver = Str(e, "DriverClass");
                // A name that matches no loadable driver type gives null, and the Writer then
                // leaves the attribute out.
                db.DriverClass = NHDriverClasses.All.FirstOrDefault(o => o.FullName == driver);
                string factory = Str(e, "ProxyFactoryClass");
                db.ProxyFactoryClass = NHFactories.All.FirstOrDefault(o => o.FullName == factory);
                db.ShowSql = Bool(e, "ShowSql");
                // A missing attribute gives 0, and text that is not a number makes int.Parse
                // throw.
                db.CommandTimeout = Str(e, "CommandTimeout") == null ? 0 : int.Parse(Str(e, "CommandTimeout"));
                db.AssemblyName = Str(e, "AssemblyName");
                XElement c = e.Element(ns + "Connection");
                if (c != null)
                {
                    // Without a Connection element, db.Connection stays null. When there is more
                    // than one, only the first is read.
                    db.Connection = new Connection(Str(c, "Provider"))
                    {
                        Mode = Enum<ConnectionMode>(c, "Mode"),
                        ConnectionString = Str(c, "ConnectionString"),
                        SettingsObjectName = Str(c, "SettingsObjectName"),
                        SettingsPropertyName = Str(c, "SettingsPropertyName")
                    };
                }
                // Table types first, since function result types may refer to them; table
                // functions last, since they refer to functions by id.
                List<XElement> tables = e.Elements(ns + "Table").ToList();
                foreach (XElement t in tables)
                {
                    XElement type = t.Element(ns + "Type");
                    // A table with no Type element gets a null row type.
                    db.Tables.Add(new Table(Str(t, "Name"), type == null ? null : this.ReadType(type))
                    {
                        Member = Str(t, "Member"),
                        AccessModifier = Enum<AccessModifier>(t, "AccessModifier"),
                        Modifier = Enum<MemberModifier>(t, "Modifier")
                    });
                }
                foreach (XElement f in e.Elements(ns + "Function"))
                {
                    db.Functions.Add(this.ReadFunction(f));
                }
                // Index i pairs XML table i with db.Tables[i]. This holds because the first loop
                // added the tables in the same order.
                for (int i = 0; i < tables.Count; i++)
                {
                    // A missing element gives null, because ReadTableFunction returns null for a
                    // null element.
                    db.Tables[i].InsertFunction = this.ReadTableFunction(tables[i].Element(ns + "InsertFunction"));
                    db.Tables[i].UpdateFunction = this.ReadTableFunction(tables[i].Element(ns + "UpdateFunction"));
                    db.Tables[i].DeleteFunction = this.ReadTableFunction(tables[i].Element(ns + "DeleteFunction"));
                }
                return db;
            }

            Type ReadType(XElement e)
            {
                string idRef = Str(e, "IdRef");
                if (idRef != null)
                {
                    // The referenced type must already have been read; an unknown name makes the
                    // indexer throw KeyNotFoundException.
                    return this.types[idRef];
                }
                Type t = new Type(Str(e, "Name"))
                {
                    InheritanceCode = Str(e, "InheritanceCode"),
                    IsInheritanceDefault = Bool(e, "IsInheritanceDefault"),
                    AccessModifier = Enum<AccessModifier>(e, "AccessModifier"),
                    InheritanceModifier = Enum<ClassModifier>(e, "Modifier"),
                    Lazy = Enum<Lazy>(e, "Lazy")
                };
                // The first type with a given name wins, so a later duplicate cannot be reached
                // through IdRef, and unnamed types are never registered.
                if (t.Name != null && !this.types.ContainsKey(t.Name))
                {
                    this.types.Add(t.Name, t);
                }
                foreach (XElement c in e.Elements(ns + "Column"))
                {
                    t.Columns.Add(new Column(Str(c, "Type"))
                    {
                        Name = Str(c, "Name"),
                        Member = Str(c, "Member"),
                        Storage = Str(c, "Storage"),
                        AccessModifier = Enum<AccessModifier>(c, "AccessModifier"),
                        InheritanceModifier = Enum<MemberModifier>(c, "Modifier"),
                        DbType = Str(c, "DbType"),
                        IsReadOnly = Bool(c, "IsReadOnly"),
                        IsPrimaryKey = Bool(c, "IsPrimaryKey"),
                        IsDbGenerated = Bool(c, "IsDbGenerated"),
                        CanBeNull = Bool(c, "CanBeNull"),
                        UpdateCheck = Enum<UpdateCheck>(c, "UpdateCheck"),
                        IsDiscriminator = Bool(c, "IsDiscriminator"),
                        Expression = Str(c, "Expression"),
                        IsVersion = Bool(c, "IsVersion"),
                        IsDelayLoaded = Bool(c, "IsDelayLoaded"),
                        AutoSync = Enum<AutoSync>(c, "AutoSync")
                    });
                }
                foreach (XElement a in e.Elements(ns + "Association"))
                {
                    // CollectionType is parsed case-sensitively because the enum has both "list"
                    // and "List", and both must come back as written.
                    t.Associations.Add(new Association(Str(a, "Name"))
                    {
                        Member = Str(a, "Member"),
                        Storage = Str(a, "Storage"),
                        AccessModifier = Enum<AccessModifier>(a, "AccessModifier"),
                        InheritanceModifier = Enum<MemberModifier>(a, "Modifier"),
                        Type = Str(a, "Type"),
                        ThisKey = Str(a, "ThisKey"),
                        OtherKey = Str(a, "OtherKey"),
                        IsForeignKey = Bool(a, "IsForeignKey"),
                        Cardinality = Enum<Cardinality>(a, "Cardinality"),
                        DeleteRule = Str(a, "DeleteRule"),
                        DeleteOnNull = Bool(a, "DeleteOnNull"),
                        TableName = Str(a, "TableName"),
                        CollectionType = Enum<CollectionType>(a, "CollectionType", false),
                        CollectionIndexColumn = Str(a, "CollectionIndexColumn"),
                        CollectionIndexType = Str(a, "CollectionIndexType"),
                        NHCardinality = Enum<NHCardinality>(a, "NHCardinality"),
                        Lazy = Enum<Lazy>(a, "Lazy"),
                        Cascade = Str(a, "Cascade")
                    });
                }
                // Subtypes are read after the parent's members, and each one is registered by name
                // as it is read.
                foreach (XElement s in e.Elements(ns + "Type"))
                {
                    t.SubTypes.Add(this.ReadType(s));
                }
                return t;
            }

            Function ReadFunction(XElement e)
            {
                Function f = new Function(Str(e, "Name"))
                {
                    Method = Str(e, "Method"),
                    AccessModifier = Enum<AccessModifier>(e, "AccessModifier"),
                    Modifier = Enum<MemberModifier>(e, "Modifier"),
                    HasMultipleResults = Bool(e, "HasMultipleResults"),
                    IsComposable = Bool(e, "IsComposable")
                };
                // Assigning through the indexer lets a later function with the same id replace an
                // earlier one, whereas types keep the first one with a name.
                string id = Str(e, "Id");
                if (id != null)
                {
                    this.functions[id] = f;
                }
                foreach (XElement p in e.Elements(ns + "Parameter"))
                {
                    f.Parameters.Add(new Parameter(Str(p, "Name"), Str(p, "Type"))
                    {
                        ParameterName = Str(p, "Parameter"),
                        DbType = Str(p, "DbType"),
                        Direction = Enum<ParameterDirection>(p, "Direction")
                    });
                }
                // An element type can be an IdRef to a table's row type, which resolves because
                // ReadDatabase reads every table before any function.
                foreach (XElement t in e.Elements(ns + "ElementType"))
                {
                    f.Types.Add(this.ReadType(t));
                }
                // With no Return element, f.Return stays null.
                XElement r = e.Element(ns + "Return");
                if (r != null)
                {
                    f.Return = new Return(Str(r, "Type")) { DbType = Str(r, "DbType") };
                }
                return f;
            }

            TableFunction ReadTableFunction(XElement e)
            {
                if (e == null)
                {
                    return null;
                }
                // The id must name a function that has already been read; an unknown id makes the
                // dictionary throw KeyNotFoundException.
                string id = Str(e, "FunctionId");
                TableFunction tf = new TableFunction()
                {
                    AccessModifier = Enum<AccessModifier>(e, "AccessModifier"),
                    Modifier = Enum<MemberModifier>(e, "Modifier"),
                    MappedFunction = id == null ? null : this.functions[id]
                };
                foreach (XElement a in e.Elements(ns + "Argument"))
                {
                    string version = Str(a, "Version");
                    tf.Arguments.Add(new TableFunctionParameter(Str(a, "Parameter"), Str(a, "Member"))
                    {
                        Version = version == null ? (Linq.Version?)null : (Linq.Version)System.Enum.Parse(typeof(Linq.Version), version, true)
                    });
                }
                XElement r = e.Element(ns + "Return");
                if (r != null)
                {
                    tf.Return = new TableFunctionReturn() { Member = Str(r, "Member") };
                }
                return tf;
            }
        }

        /// <summary>
        /// All lookups are built in the constructor, because tables, and with them references to
        /// function ids, are written before the functions themselves.
        /// </summary>
        class Writer
        {
            /// <summary>
            /// Row types of every table and, recursively, their subtypes. Function result types
            /// found here are written as IdRef references.
            /// </summary>
            readonly HashSet<Type> tableTypes = new HashSet<Type>();
            readonly Dictionary<Function, string> ids = new Dictionary<Function, string>();
            readonly List<Function> functions;

            /// <summary>
            /// Functions get ids "FunctionId1", "FunctionId2", ...; a function mapped by a table
            /// but missing from the model's functions is written after them.
            /// </summary>
            internal Writer(Database db)
            {
                foreach (Table t in db.Tables)
                {
                    this.AddTableType(t.Type);
                }
                // Model functions come first, in their own order. Then come functions mapped by
                // tables but not in the model, in the order Insert, Update, Delete. Distinct keeps
                // a function that is in both places to a single id and a single element.
                this.functions = db.Functions.Concat(db.Tables.SelectMany(t => new[] { t.InsertFunction, t.UpdateFunction, t.DeleteFunction })
                    .Where(o => o != null && o.MappedFunction != null).Select(o => o.MappedFunction)).Distinct().ToList();
                foreach (Function f in this.functions)
                {
                    // Count grows by one each pass, so three functions get FunctionId1,
                    // FunctionId2 and FunctionId3.
                    this.ids[f] = "FunctionId" + (this.ids.Count + 1);
                }
            }

            void AddTableType(Type t)
            {
                // HashSet.Add returns false for a type already seen, which stops the recursion
                // from visiting it again.
                if (t != null && this.tableTypes.Add(t))
                {
                    t.SubTypes.ForEach(this.AddTableType);
                }
            }

            internal XElement WriteDatabase(Database db)
            {
                XElement e = new XElement(ns + "Database");
                Set(e, "Name", db.Name);
                Set(e, "Class", db.Class);
                Set(e, "EntityNamespace", db.EntityNamespace);
                Set(e, "ContextNamespace", db.ContextNamespace);
                Set(e, "AccessModifier", db.AccessModifier);
                Set(e, "Modifier", db.InheritanceModifier);
                Set(e, "BaseType", db.BaseType);
                Set(e, "Provider", db.Provider);
                Set(e, "ExternalMapping", db.ExternalMapping);
                Set(e, "Serialization", db.Serialization);
                Set(e, "EntityBase", db.EntityBase);
                Set(e, "Framework", db.Framework);
                // The full type name is what the Reader matches against the loadable drivers.
                Set(e, "DriverClass", db.DriverClass == null ? null : db.DriverClass.FullName);
                Set(e, "ProxyFactoryClass", db.ProxyFactoryClass == null ? null : db.ProxyFactoryClass.FullName);
                Set(e, "ShowSql", db.ShowSql);
                Set(e, "CommandTimeout", db.CommandTimeout);
                Set(e, "AssemblyName", db.AssemblyName);
                if (db.Connection != null)
                {
                    XElement c = new XElement(ns + "Connection");
                    Set(c, "Mode", db.Connection.Mode);
                    Set(c, "ConnectionString", db.Connection.ConnectionString);
                    Set(c, "SettingsObjectName", db.Connection.SettingsObjectName);
                    Set(c, "SettingsPropertyName", db.Connection.SettingsPropertyName);
                    Set(c, "Provider", db.Connection.Provider);
                    e.Add(c);
                }
                foreach (Table t in db.Tables)
                {
                    XElement te = new XElement(ns + "Table");
                    Set(te, "Name", t.Name);
                    Set(te, "Member", t.Member);
                    Set(te, "AccessModifier", t.AccessModifier);
                    Set(te, "Modifier", t.Modifier);
                    // With no row type, no Type element is written, and the Reader gives back a
                    // null type.
                    if (t.Type != null)
                    {
                        te.Add(this.WriteType("Type", t.Type));
                    }
                    // A missing table function gives null, and XElement.Add ignores null content,
                    // so no element is written.
                    te.Add(this.WriteTableFunction("InsertFunction", t.InsertFunction));
                    te.Add(this.WriteTableFunction("UpdateFunction", t.UpdateFunction));
                    te.Add(this.WriteTableFunction("DeleteFunction", t.DeleteFunction));
                    e.Add(te);
                }
                foreach (Function f in this.functions)
                {
                    e.Add(this.WriteFunction(f));
                }
                return e;
            }

            XElement WriteType(string tag, Type t)
            {
                XElement e = new XElement(ns + tag);
                Set(e, "Name", t.Name);
                Set(e, "InheritanceCode", t.InheritanceCode);
                Set(e, "IsInheritanceDefault", t.IsInheritanceDefault);
                Set(e, "AccessModifier", t.AccessModifier);
                Set(e, "Modifier", t.InheritanceModifier);
                SetLazy(e, t.Lazy);
                foreach (Column c in t.Columns)
                {
                    XElement ce = new XElement(ns + "Column");
                    Set(ce, "Name", c.Name);
                    Set(ce, "Member", c.Member);
                    Set(ce, "Storage", c.Storage);
                    Set(ce, "AccessModifier", c.AccessModifier);
                    Set(ce, "Modifier", c.InheritanceModifier);
                    Set(ce, "Type", c.Type);
                    Set(ce, "DbType", c.DbType);
                    Set(ce, "IsReadOnly", c.IsReadOnly);
                    Set(ce, "IsPrimaryKey", c.IsPrimaryKey);
                    Set(ce, "IsDbGenerated", c.IsDbGenerated);
                    Set(ce, "CanBeNull", c.CanBeNull);
                    Set(ce, "UpdateCheck", c.UpdateCheck);
                    Set(ce, "IsDiscriminator", c.IsDiscriminator);
                    Set(ce, "Expression", c.Expression);
                    Set(ce, "IsVersion", c.IsVersion);
                    Set(ce, "IsDelayLoaded", c.IsDelayLoaded);
                    Set(ce, "AutoSync", c.AutoSync);
                    e.Add(ce);
                }
                foreach (Association a in t.Associations)
                {
                    XElement ae = new XElement(ns + "Association");
                    Set(ae, "Name", a.Name);
                    Set(ae, "Member", a.Member);
                    Set(ae, "Storage", a.Storage);
                    Set(ae, "AccessModifier", a.AccessModifier);
                    Set(ae, "Modifier", a.InheritanceModifier);
                    Set(ae, "Type", a.Type);
                    Set(ae, "ThisKey", a.ThisKey);
                    Set(ae, "OtherKey", a.OtherKey);
                    Set(ae, "IsForeignKey", a.IsForeignKey);
                    Set(ae, "Cardinality", a.Cardinality);
                    Set(ae, "DeleteRule", a.DeleteRule);
                    Set(ae, "DeleteOnNull", a.DeleteOnNull);
                    Set(ae, "TableName", a.TableName);
                    // The zero value, bag, is never written and reads back as bag; other values
                    // are written by their declared name.
                    Set(ae, "CollectionType", a.CollectionType);
                    Set(ae, "CollectionIndexColumn", a.CollectionIndexColumn);
                    Set(ae, "CollectionIndexType", a.CollectionIndexType);
                    Set(ae, "NHCardinality", a.NHCardinality);
                    SetLazy(ae, a.Lazy);
                    Set(ae, "Cascade", a.Cascade);
                    e.Add(ae);
                }
                foreach (Type s in t.SubTypes)
                {
                    e.Add(this.WriteType("Type", s));
                }
                return e;
            }

            XElement WriteFunction(Function f)
            {
                XElement e = new XElement(ns + "Function");
                // Every function written here is in ids, since ids was built from the same list.
                Set(e, "Id", this.ids[f]);
                Set(e, "Name", f.Name);
                Set(e, "Method", f.Method);
                Set(e, "AccessModifier", f.AccessModifier);
                Set(e, "Modifier", f.Modifier);
                Set(e, "HasMultipleResults", f.HasMultipleResults);
                Set(e, "IsComposable", f.IsComposable);
                foreach (Parameter p in f.Parameters)
                {
                    XElement pe = new XElement(ns + "Parameter");
                    Set(pe, "Name", p.Name);
                    Set(pe, "Parameter", p.ParameterName);
                    Set(pe, "Type", p.Type);
                    Set(pe, "DbType", p.DbType);
                    Set(pe, "Direction", p.Direction);
                    e.Add(pe);
                }
                // An IdRef resolves when read because the tables, and so their types, come before
                // the functions in the output.
                foreach (Type t in f.Types)
                {
                    // A table's type is referred to by name rather than written twice.
                    e.Add(this.tableTypes.Contains(t) ? new XElement(ns + "ElementType", new XAttribute("IdRef", t.Name)) : this.WriteType("ElementType", t));
                }
                if (f.Return != null)
                {
                    XElement r = new XElement(ns + "Return");
                    Set(r, "Type", f.Return.Type);
                    Set(r, "DbType", f.Return.DbType);
                    e.Add(r);
                }
                return e;
            }

            XElement WriteTableFunction(string tag, TableFunction tf)
            {
                if (tf == null)
                {
                    return null;
                }
                XElement e = new XElement(ns + tag);
                // The constructor gave every mapped function an id, so this lookup finds it.
                Set(e, "FunctionId", tf.MappedFunction == null ? null : this.ids[tf.MappedFunction]);
                Set(e, "AccessModifier", tf.AccessModifier);
                Set(e, "Modifier", tf.Modifier);
                foreach (TableFunctionParameter a in tf.Arguments)
                {
                    XElement ae = new XElement(ns + "Argument");
                    Set(ae, "Parameter", a.ParameterName);
                    Set(ae, "Member", a.Member);
                    Set(ae, "Version", a.Version == null ? null : a.Version.ToString());
                    e.Add(ae);
                }
                if (tf.Return != null)
                {
                    XElement r = new XElement(ns + "Return");
                    Set(r, "Member", tf.Return.Member);
                    e.Add(r);
                }
                return e;
            }
        }

        /// <summary>
        /// Deep copy that keeps shared nodes shared (a table type that is also a function's
        /// result type, a function mapped by a table), setting or clearing defaults on the way.
        /// </summary>
        class Copier
        {
            /// <summary>
            /// True fills in default names while copying; false clears names that only repeat a
            /// default.
            /// </summary>
            readonly bool fill;
            /// <summary>
            /// Maps each original node to its copy, so a second path to the same node gets the same
            /// copy.
            /// </summary>
            readonly Dictionary<Node, Node> map = new Dictionary<Node, Node>();

            internal Copier(bool fill)
            {
                this.fill = fill;
            }

            /// <summary>
            /// True when the node is copied now; false for null or a node copied before.
            /// </summary>
            bool Copy<T>(T node, out T copy) where T : Node
            {
                // When the node is copied now, callers overwrite the copy's child lists and links
                // with copied ones, and apply defaults only then.
                Node done = null;
                if (node == null || this.map.TryGetValue(node, out done))
                {
                    // For a null node, done stays null, so copy is null too.
                    copy = (T)done;
                    return false;
                }
                copy = (T)node.Clone();
                this.map.Add(node, copy);
                return true;
            }

            internal Database CopyDatabase(Database db)
            {
                Database r;
                // The database is the first node copied, so this always makes a new copy.
                this.Copy(db, out r);
                Connection c;
                // A null connection copies to null.
                this.Copy(db.Connection, out c);
                r.Connection = c;
                r.Tables = db.Tables.Select(this.CopyTable).ToList();
                // Functions are copied after tables. A function a table already mapped comes back
                // from the map, so the copy's table and function list share one object.
                r.Functions = db.Functions.Select(this.CopyFunction).ToList();
                return r;
            }

            Table CopyTable(Table t)
            {
                Table r;
                // Only a type copied for the first time is named here. A table name without a dot
                // keeps all of it: LastIndexOf gives -1, so Substring starts at 0.
                if (this.Copy(t, out r))
                {
                    // The row type is named after the table without its schema: "dbo.Orders"
                    // gives "Orders".
                    r.Type = this.CopyType(t.Type, t.Name == null ? null : t.Name.Substring(t.Name.LastIndexOf('.') + 1));
                    r.InsertFunction = this.CopyTableFunction(t.InsertFunction);
                    r.UpdateFunction = this.CopyTableFunction(t.UpdateFunction);
                    r.DeleteFunction = this.CopyTableFunction(t.DeleteFunction);
                }
                return r;
            }

            Type CopyType(Type t, string defaultName)
            {
                Type r;
                if (this.Copy(t, out r))
                {
                    // Filling never replaces a name; it only sets one that is null.
                    if (this.fill && r.Name == null)
                    {
                        r.Name = defaultName;
                    }
                    r.Columns = t.Columns.Select(this.CopyColumn).ToList();
                    // Associations are copied without filling or clearing.
                    r.Associations = t.Associations.Select(o => { Association a; this.Copy(o, out a); return a; }).ToList();
                    // Subtypes get no default name, so unnamed subtypes stay unnamed even when
                    // filling.
                    r.SubTypes = t.SubTypes.Select(o => this.CopyType(o, null)).ToList();
                }
                return r;
            }

            Column CopyColumn(Column c)
            {
                Column r;
                this.Copy(c, out r);
                if (this.fill)
                {
                    // Member is filled from Name first, then Name from Member. For example, Name
                    // "OrderID" with Member null gives both "OrderID". When both are null, both
                    // stay null.
                    r.Member = r.Member ?? r.Name;
                    r.Name = r.Name ?? r.Member;
                }
                else if (r.Name == r.Member)
                {
                    // Name "OrderID" with Member "OrderID" drops Name. A later fill puts it back
                    // from Member.
                    r.Name = null;
                }
                return r;
            }

            Function CopyFunction(Function f)
            {
                Function r;
                if (this.Copy(f, out r))
                {
                    if (this.fill)
                    {
                        // The method name falls back to the function's Name; with fill false it is
                        // kept as it is.
                        r.Method = r.Method ?? r.Name;
                    }
                    r.Parameters = f.Parameters.Select(o =>
                    {
                        Parameter p;
                        this.Copy(o, out p);
                        if (this.fill)
                        {
                            // The parameter name falls back to Name, and the type to
                            // System.Object.
                            p.ParameterName = p.ParameterName ?? p.Name;
                            p.Type = p.Type ?? "System.Object";
                        }
                        return p;
                    }).ToList();
                    // With Method "GetOrders", an unnamed result type becomes "GetOrdersResult". A
                    // type already copied as a table's row type comes back from the map with the
                    // name it got there.
                    r.Types = f.Types.Select(o => this.CopyType(o, r.Method + "Result")).ToList();
                    Return ret;
                    this.Copy(f.Return, out ret);
                    if (this.fill && ret != null)
                    {
                        // The default return type is set only when there is a Return; a function
                        // without one keeps a null Return.
                        ret.Type = ret.Type ?? "System.Int32";
                    }
                    r.Return = ret;
                }
                return r;
            }

            TableFunction CopyTableFunction(TableFunction tf)
            {
                TableFunction r;
                if (this.Copy(tf, out r))
                {
                    // The mapped function goes through the same map, so CopyDatabase later finds
                    // this copy for the model's function list. When filling, its defaults are set
                    // here on first contact.
                    r.MappedFunction = this.CopyFunction(tf.MappedFunction);
                    // Arguments are copied as they are, with no defaults applied.
                    r.Arguments = tf.Arguments.Select(o => { TableFunctionParameter a; this.Copy(o, out a); return a; }).ToList();
                    TableFunctionReturn ret;
                    this.Copy(tf.Return, out ret);
                    r.Return = ret;
                }
                return r;
            }
        }
    }
}
