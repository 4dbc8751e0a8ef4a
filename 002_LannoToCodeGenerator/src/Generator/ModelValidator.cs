/*
 * Walks a database model and collects error and warning messages, each tied to the model node it
 * concerns. ValidateModel first gathers table types and function result types with their subtypes
 * through Collect, which also records each subtype's base. It then checks type names, then each
 * type's members and association keys, then the data context's table and function members. Keys
 * follows the recorded base chain, so it needs that first pass. Identifier and Add append to the
 * message list that ValidateModel creates anew on each call and returns.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LannoTo.CodeGenerator.Common;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator.Generator
{
    /// <summary>
    /// Finds what keeps a model from generating code in one language: names that are no
    /// identifiers or are used twice, types without a primary key, association keys naming no
    /// member. Each message lands on the model node it is about.
    /// </summary>
    class ModelValidator : ICodeValidator
    {
        readonly CodeDomProvider provider;
        /// <summary>
        /// Every name comparison here uses this comparer: duplicate checks, reserved names, member
        /// against type name and key lookups, so the one flag switches all of them together.
        /// </summary>
        readonly StringComparer comparer;
        /// <summary>
        /// Replaced by a new list at the start of each ValidateModel call and filled only through
        /// Add; the caller receives this same list object.
        /// </summary>
        List<ValidationMessage> messages;

        /// <summary>
        /// VB names are compared without case, C# names with it.
        /// </summary>
        internal ModelValidator(CodeDomProvider provider, bool ignoreCase)
        {
            this.provider = provider;
            this.comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public IEnumerable<ValidationMessage> ValidateModel(IDatabase db)
        {
            this.messages = new List<ValidationMessage>();
            // Tables without a type are dropped here, so they also escape the member-name and
            // primary-key checks below.
            var tables = (db.Tables ?? Enumerable.Empty<ITable>()).Where(t => t.Type != null).ToList();
            var functions = (db.Functions ?? Enumerable.Empty<IFunction>()).ToList();
            var types = new List<IType>();
            var bases = new Dictionary<IType, IType>();
            // Function result types join table types, so a type reached from both is collected
            // once and keeps the base from its first path.
            foreach (IType root in tables.Select(t => t.Type).Concat(functions.SelectMany(f => f.Types ?? Enumerable.Empty<IType>())))
            {
                this.Collect(root, null, types, bases);
            }
            var byName = new Dictionary<string, IType>(this.comparer);
            foreach (IType type in types)
            {
                this.Identifier(type, type.Name);
                // Null names share the key "", so two unnamed types are also reported as
                // duplicates; the first holder of a name stays silent and each later one gets the
                // error.
                if (byName.ContainsKey(type.Name ?? ""))
                {
                    this.Add(type, Severity.Error, "DBML1007: The type name '{0}' is used more than once.", type.Name);
                }
                byName[type.Name ?? ""] = type;
                if (Shared.ReservedTypeNames.Contains(type.Name, this.comparer))
                {
                    this.Add(type, Severity.Error, "DBML1009: The type name '{0}' is reserved.", type.Name);
                }
            }
            foreach (IType type in types)
            {
                // Columns and associations share one name set per type; members of base types are
                // not in it, so only the type's own members are compared.
                var members = new HashSet<string>(this.comparer);
                var nodes = (type.Columns ?? Enumerable.Empty<IColumn>()).Select(c => Tuple.Create((INode)c, c.Member))
                    .Concat((type.Associations ?? Enumerable.Empty<IAssociation>()).Select(a => Tuple.Create((INode)a, a.Member)));
                foreach (var node in nodes)
                {
                    this.Identifier(node.Item1, node.Item2);
                    if (this.comparer.Equals(node.Item2, type.Name))
                    {
                        this.Add(node.Item1, Severity.Error, "DBML1008: The member '{0}' has the same name as its type.", node.Item2);
                    }
                    if (!members.Add(node.Item2 ?? ""))
                    {
                        this.Add(node.Item1, Severity.Error, "DBML1006: The member name '{0}' is used more than once in type '{1}'.", node.Item2, type.Name);
                    }
                }
                foreach (IAssociation association in type.Associations ?? Enumerable.Empty<IAssociation>())
                {
                    IType other;
                    // The target is resolved through byName, so it follows the same case rule; an
                    // unknown target is reported and its key checks are skipped.
                    byName.TryGetValue(association.Type ?? "", out other);
                    if (other == null)
                    {
                        this.Add(association, Severity.Error, "DBML1010: The association '{0}' refers to the unknown type '{1}'.", association.Member, association.Type);
                        continue;
                    }
                    string[] thisKey = this.Keys(association, type, association.ThisKey, bases);
                    string[] otherKey = this.Keys(association, other, association.OtherKey, bases);
                    // A count mismatch is reported only when both lists are non-empty: ThisKey
                    // "A,B" with OtherKey "X" reports 2 against 1, while an empty OtherKey reports
                    // nothing here.
                    if (thisKey.Length > 0 && otherKey.Length > 0 && thisKey.Length != otherKey.Length)
                    {
                        this.Add(association, Severity.Error, "DBML1010: The association '{0}' has {1} key members on this side and {2} on the other.", association.Member, thisKey.Length, otherKey.Length);
                    }
                }
            }
            // Tables and functions share this set, so a table member and a function method with
            // the same name clash.
            var contextMembers = new HashSet<string>(this.comparer);
            foreach (ITable table in tables)
            {
                this.Identifier(table, table.Member);
                if (!contextMembers.Add(table.Member ?? ""))
                {
                    this.Add(table, Severity.Error, "DBML1006: The member name '{0}' is used more than once in the data context.", table.Member);
                }
                // Collects the table type and its subtypes into a throwaway list; the warning
                // appears only when none of them has a primary key column.
                if (!Collect(table.Type, null, new List<IType>(), new Dictionary<IType, IType>()).Any(t => (t.Columns ?? Enumerable.Empty<IColumn>()).Any(c => c.IsPrimaryKey)))
                {
                    this.Add(table, Severity.Warning, "DBML1011: The type '{0}' has no primary key: its rows can be read but not changed.", table.Type.Name);
                }
            }
            foreach (IFunction function in functions)
            {
                this.Identifier(function, function.Method);
                if (!contextMembers.Add(function.Method ?? ""))
                {
                    this.Add(function, Severity.Error, "DBML1006: The member name '{0}' is used more than once in the data context.", function.Method);
                }
                foreach (IParameter parameter in function.Parameters ?? Enumerable.Empty<IParameter>())
                {
                    this.Identifier(parameter, parameter.ParameterName);
                }
            }
            // Messages come in check order: type names, then members and keys, then tables and
            // functions.
            return this.messages;
        }

        /// <summary>
        /// Adds the type and its subtypes once each, noting each subtype's base.
        /// </summary>
        IEnumerable<IType> Collect(IType type, IType baseType, List<IType> types, Dictionary<IType, IType> bases)
        {
            // The Contains test makes a type reached twice keep its first base; the walk is depth
            // first, with each parent before its subtypes.
            if (type != null && !types.Contains(type))
            {
                types.Add(type);
                bases[type] = baseType;
                foreach (IType sub in type.SubTypes ?? Enumerable.Empty<IType>())
                {
                    this.Collect(sub, type, types, bases);
                }
            }
            return types;
        }

        /// <summary>
        /// The members of a key list ("A,B"); each must be a column of the type or of a base type.
        /// </summary>
        string[] Keys(IAssociation association, IType type, string keys, Dictionary<IType, IType> bases)
        {
            // "A, B" gives ["A", "B"]; a null or empty list gives no names, so nothing is checked
            // and the count test above is skipped.
            string[] names = string.IsNullOrEmpty(keys) ? new string[0] : keys.Split(',').Select(k => k.Trim()).ToArray();
            foreach (string name in names)
            {
                bool found = false;
                // TryGetValue sets t to null for a type missing from bases, and a root's recorded
                // base is null, so the walk ends after the top of the chain.
                for (IType t = type; t != null && !found; bases.TryGetValue(t, out t))
                {
                    found = (t.Columns ?? Enumerable.Empty<IColumn>()).Any(c => this.comparer.Equals(c.Member, name));
                }
                if (!found)
                {
                    this.Add(association, Severity.Error, "DBML1010: The association '{0}' names the key member '{1}', which type '{2}' does not have.", association.Member, name, type.Name);
                }
            }
            return names;
        }

        void Identifier(INode node, string name)
        {
            // Empty names are rejected before the provider is asked, and the provider judges the
            // name by the target language's rules.
            if (string.IsNullOrEmpty(name) || !this.provider.IsValidIdentifier(name))
            {
                this.Add(node, Severity.Error, "DBML1005: '{0}' is not a valid identifier.", name);
            }
        }

        void Add(INode node, Severity severity, string format, params object[] args)
        {
            // Arguments are formatted with the current culture, so numbers such as key counts
            // follow the user's locale.
            this.messages.Add(new ValidationMessage { Node = node, Severity = severity, Description = string.Format(CultureInfo.CurrentCulture, format, args) });
        }
    }
}
