/*
 * Turns a model into LINQ to SQL source. Build first collects entity classes from each table's row
 * type and each function's result types, then builds the data context, which holds table
 * properties, insert/update/delete helpers and function methods. It then places the context and
 * entities into one file or several, according to the options. UseAttributes decides whether the
 * mapping goes into attributes in the code or into a separate ".map" file. In the second case, the
 * generated context loads that file at run time from the application's base directory. Every
 * helper reads the db and options fields that Generate sets before Build runs.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LannoTo.CodeGenerator.Linq;
using LannoTo.CodeGenerator.Mapping;

namespace LannoTo.CodeGenerator.Generator
{
    /// <summary>
    /// LINQ to SQL code: a DataContext-derived class with a Table&lt;T&gt; property per table and
    /// a method per function, and an entity class per type. The mapping is in attributes, or in
    /// "Model.map" when the options ask for Xml mapping.
    /// </summary>
    class LinqGenerator : GeneratorBase
    {
        /// <summary>
        /// The trailing dot lets a type name be appended directly, as in MappingNs + "Table".
        /// </summary>
        const string MappingNs = "System.Data.Linq.Mapping.";
        /// <summary>
        /// Indexed by the numeric AutoSync value (0 to 4); the aliases OnInsertAndUpdate and
        /// OnSelect share values with Always and Default, so they print as those names.
        /// </summary>
        static readonly string[] AutoSyncNames = { "Default", "Always", "Never", "OnInsert", "OnUpdate" };

        internal LinqGenerator(CodeDomProvider provider)
            : base(provider)
        {
        }

        bool UseAttributes
        {
            // Every mapping type except Xml, including Fluent and SQL, uses attributes.
            get { return this.options.MappingType != MappingType.Xml; }
        }

        protected override IEnumerable<string> Build()
        {
            var entities = new List<CodeTypeDeclaration>();
            // Shared by tables and functions, so a type first reached through a table keeps its
            // table attributes. A function result type with the same name is then skipped.
            var seen = new HashSet<string>();
            foreach (ITable table in this.db.Tables ?? Enumerable.Empty<ITable>())
            {
                // Only root types get the model's EntityBase as their base class; subtypes derive
                // from their parent type instead.
                this.AddEntities(entities, seen, table.Type, this.db.EntityBase, table);
            }
            foreach (IFunction function in this.db.Functions ?? Enumerable.Empty<IFunction>())
            {
                foreach (IType type in function.Types ?? Enumerable.Empty<IType>())
                {
                    // A null table means function result types get no Table or InheritanceMapping
                    // attributes.
                    this.AddEntities(entities, seen, type, this.db.EntityBase, null);
                }
            }
            // With no entity namespace, entities share the context's namespace.
            string entityNs = this.db.EntityNamespace ?? this.db.ContextNamespace;
            // The prefix is null when the namespaces match, because null + name is just the name.
            // Otherwise it qualifies names; for example "Data.Entities." + "Customer".
            CodeTypeDeclaration context = this.Context(entityNs == this.db.ContextNamespace ? null : entityNs + ".");
            if (this.options.CodePerClassPerFile)
            {
                // The context goes into the primary file, and each entity gets its own
                // "Model.code.Entity.ext" file in the entity namespace.
                this.AddCode(null, Namespace(this.db.ContextNamespace, context));
                foreach (CodeTypeDeclaration entity in entities)
                {
                    this.AddCode(entity.Name, Namespace(entityNs, entity));
                }
            }
            else if (entityNs == this.db.ContextNamespace)
            {
                // One namespace: the context first, then the entities in the order they were
                // collected.
                this.AddCode(null, Namespace(entityNs, new[] { context }.Concat(entities).ToArray()));
            }
            else
            {
                // One primary file holding two namespace blocks.
                this.AddCode(null, Namespace(this.db.ContextNamespace, context), Namespace(entityNs, entities.ToArray()));
            }
            if (!this.UseAttributes)
            {
                // The mapping is built from the same model with an empty ModelInfo. It is written
                // as a file that is neither primary nor a source file, and is named to match the
                // path the context loads at run time.
                DatabaseMapping mapping = new GenerateMapping().CreateDbMapping(this.db, new CodeGeneratorFactory.ModelInfo());
                this.AddFile(this.baseName + ".map", WriteMapping(mapping), false, false);
            }
            // Returned for every model; System.Configuration is there for the ConfigurationManager
            // call that the connection code can emit.
            return new[] { "System.Data.Linq", "System.Configuration" };
        }

        /// <summary>
        /// An entity class for the type and one for each subtype, deriving from its parent type.
        /// Types already generated (a function's result type that is also a table's) are skipped.
        /// </summary>
        void AddEntities(List<CodeTypeDeclaration> entities, HashSet<string> seen, IType type, string baseType, ITable table)
        {
            // HashSet.Add returns false for a name already generated. In that case the type is
            // skipped along with its subtypes, so each class name appears once.
            if (type == null || !seen.Add(type.Name))
            {
                return;
            }
            CodeTypeDeclaration entity = Class(type.Name, type.AccessModifier, type.InheritanceModifier, type);
            if (!string.IsNullOrEmpty(baseType))
            {
                entity.BaseTypes.Add(baseType);
            }
            // Table and InheritanceMapping go only on the root class of a table, because subtypes
            // are passed a null table.
            if (this.UseAttributes && table != null)
            {
                entity.CustomAttributes.Add(Attribute(MappingNs + "Table", "Name", table.Name));
                // Each type in the hierarchy that has an inheritance code, the root included, gets
                // an InheritanceMapping on the root class; IsDefault appears only when true.
                foreach (IType sub in WithSubTypes(type).Where(t => t.InheritanceCode != null))
                {
                    entity.CustomAttributes.Add(Attribute(MappingNs + "InheritanceMapping", "Code", sub.InheritanceCode,
                        "Type", new CodeTypeOfExpression(sub.Name), "IsDefault", sub.IsInheritanceDefault));
                }
            }
            // Filled only by many-side associations, which create their EntitySet here; it is
            // added only when it has statements.
            var constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
            foreach (IColumn column in type.Columns ?? Enumerable.Empty<IColumn>())
            {
                this.AddColumn(entity, column);
            }
            foreach (IAssociation association in type.Associations ?? Enumerable.Empty<IAssociation>())
            {
                this.AddAssociation(entity, constructor, association);
            }
            if (constructor.Statements.Count > 0)
            {
                entity.Members.Add(constructor);
            }
            entities.Add(entity);
            foreach (IType sub in type.SubTypes ?? Enumerable.Empty<IType>())
            {
                this.AddEntities(entities, seen, sub, type.Name, null);
            }
        }

        void AddColumn(CodeTypeDeclaration entity, IColumn column)
        {
            // Without an explicit storage name the field is "_" plus the member name; for example
            // Name gives "_Name".
            string storage = column.Storage ?? "_" + column.Member;
            // The property gets a setter unless the column is read-only; its type is
            // nullable-wrapped when the column can be null.
            CodeMemberProperty property = this.Property(entity, column.Member, TypeRef(column.Type, column.CanBeNull),
                Access(column.AccessModifier) | Modifier(column.InheritanceModifier), column, storage, !column.IsReadOnly);
            if (this.UseAttributes)
            {
                // Storage is left out with auto properties because no field exists. CanBeNull is
                // written only when false, and wrapped so that Attribute keeps it. UpdateCheck
                // Always and AutoSync Never write no argument; other values are written by enum
                // name, so AutoSync.OnInsertAndUpdate prints as AutoSync.Always.
                property.CustomAttributes.Add(Attribute(MappingNs + "Column",
                    "Storage", this.options.AutoImplementedProperties ? null : storage,
                    "Name", column.Name,
                    "DbType", column.DbType,
                    "CanBeNull", column.CanBeNull ? null : new CodePrimitiveExpression(false),
                    "IsPrimaryKey", column.IsPrimaryKey,
                    "IsDbGenerated", column.IsDbGenerated,
                    "IsVersion", column.IsVersion,
                    "IsDiscriminator", column.IsDiscriminator,
                    "UpdateCheck", column.UpdateCheck == UpdateCheck.Always ? null : EnumValue(MappingNs + "UpdateCheck", column.UpdateCheck.ToString()),
                    "AutoSync", column.AutoSync == AutoSync.Never ? null : EnumValue(MappingNs + "AutoSync", AutoSyncNames[(int)column.AutoSync]),
                    "Expression", column.Expression));
            }
        }

        /// <summary>
        /// The many side is an EntitySet&lt;T&gt;, the one side an EntityRef&lt;T&gt; behind a T property.
        /// </summary>
        void AddAssociation(CodeTypeDeclaration entity, CodeConstructor constructor, IAssociation association)
        {
            // A foreign-key association is always treated as the one side. Only a Many association
            // that is not a foreign key gets a collection.
            bool many = association.Cardinality == Cardinality.Many && !association.IsForeignKey;
            string storage = association.Storage ?? "_" + association.Member;
            // The EntitySet or EntityRef storage field is created even when auto-implemented
            // properties are on.
            var storageType = new CodeTypeReference(many ? "System.Data.Linq.EntitySet" : "System.Data.Linq.EntityRef", new CodeTypeReference(association.Type));
            entity.Members.Add(new CodeMemberField(storageType, storage));
            var property = new CodeMemberProperty
            {
                Name = association.Member,
                Type = many ? storageType : new CodeTypeReference(association.Type),
                Attributes = Access(association.AccessModifier) | Modifier(association.InheritanceModifier)
            };
            Decorate(property, association);
            if (many)
            {
                // The set is created in the entity constructor; the one side needs no
                // initialization because EntityRef<T> is a struct.
                constructor.Statements.Add(new CodeAssignStatement(This(storage), new CodeObjectCreateExpression(storageType)));
                property.GetStatements.Add(new CodeMethodReturnStatement(This(storage)));
                // The setter calls Assign, which refills the existing EntitySet instead of
                // replacing the field.
                property.SetStatements.Add(new CodeMethodInvokeExpression(This(storage), "Assign", new CodePropertySetValueReferenceExpression()));
            }
            else
            {
                // The one side reads and writes the referenced entity through EntityRef.Entity, so
                // the property type is T itself.
                var entityRef = new CodePropertyReferenceExpression(This(storage), "Entity");
                property.GetStatements.Add(new CodeMethodReturnStatement(entityRef));
                property.SetStatements.Add(new CodeAssignStatement(entityRef, new CodePropertySetValueReferenceExpression()));
            }
            if (this.UseAttributes)
            {
                // Storage is always written here, because this field always exists.
                property.CustomAttributes.Add(Attribute(MappingNs + "Association", "Name", association.Name, "Storage", storage,
                    "ThisKey", association.ThisKey, "OtherKey", association.OtherKey, "IsForeignKey", association.IsForeignKey,
                    "DeleteRule", association.DeleteRule, "DeleteOnNull", association.DeleteOnNull));
            }
            entity.Members.Add(property);
        }

        /// <summary>
        /// The data context; entityPrefix qualifies entity names when they live in another namespace.
        /// </summary>
        CodeTypeDeclaration Context(string entityPrefix)
        {
            // Without db.Class the name comes from the base name; for example "Northwind" gives
            // "NorthwindDataContext".
            CodeTypeDeclaration context = Class(this.db.Class ?? this.baseName + "DataContext", this.db.AccessModifier, this.db.InheritanceModifier, this.db);
            context.BaseTypes.Add(string.IsNullOrEmpty(this.db.BaseType) ? "System.Data.Linq.DataContext" : this.db.BaseType);
            // The Database attribute is written only when a database name exists and attribute
            // mapping is in use.
            if (this.UseAttributes && this.db.Name != null)
            {
                context.CustomAttributes.Add(Attribute(MappingNs + "Database", "Name", this.db.Name));
            }
            var mappingSourceType = new CodeTypeReference(MappingNs + "MappingSource");
            // With attribute mapping the source reads the attributes written above.
            CodeExpression source = new CodeObjectCreateExpression(MappingNs + "AttributeMappingSource");
            if (!this.UseAttributes)
            {
                var baseDirectory = new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeTypeReferenceExpression("System.AppDomain"), "CurrentDomain"), "BaseDirectory");
                var path = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression("System.IO.Path"), "Combine", baseDirectory, new CodePrimitiveExpression(this.baseName + ".map"));
                // With XML mapping the generated code loads "Model.map" from the application's
                // base directory, the same name that Build gives the mapping file.
                source = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(MappingNs + "XmlMappingSource"), "FromUrl", path);
            }
            // A private static field, so its initializer runs once and every context instance
            // shares the same mapping source.
            context.Members.Add(new CodeMemberField(mappingSourceType, "mappingSource") { Attributes = MemberAttributes.Private | MemberAttributes.Static, InitExpression = source });
            // A null target makes this reference the field by its bare name.
            var mappingSource = new CodeFieldReferenceExpression(null, "mappingSource");
            CodeExpression connection = this.ConnectionExpression();
            // The parameterless constructor exists only when the model yields a connection
            // expression.
            if (connection != null)
            {
                var constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
                constructor.BaseConstructorArgs.Add(connection);
                constructor.BaseConstructorArgs.Add(mappingSource);
                context.Members.Add(constructor);
            }
            // Adds four constructors: (string), (string, MappingSource), (IDbConnection) and
            // (IDbConnection, MappingSource); the one-argument forms pass the static mapping
            // source.
            foreach (string connectionType in new[] { "System.String", "System.Data.IDbConnection" })
            {
                var constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
                constructor.Parameters.Add(new CodeParameterDeclarationExpression(connectionType, "connection"));
                constructor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression("connection"));
                constructor.BaseConstructorArgs.Add(mappingSource);
                context.Members.Add(constructor);
                constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
                constructor.Parameters.Add(new CodeParameterDeclarationExpression(connectionType, "connection"));
                constructor.Parameters.Add(new CodeParameterDeclarationExpression(mappingSourceType, "mappingSource"));
                constructor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression("connection"));
                constructor.BaseConstructorArgs.Add(new CodeArgumentReferenceExpression("mappingSource"));
                context.Members.Add(constructor);
            }
            // Tables without a row type get no property and no table functions.
            foreach (ITable table in (this.db.Tables ?? Enumerable.Empty<ITable>()).Where(t => t.Type != null))
            {
                // The row type is prefixed so that it resolves when entities live in another
                // namespace.
                var rowType = new CodeTypeReference(entityPrefix + table.Type.Name);
                var property = new CodeMemberProperty
                {
                    Name = table.Member ?? table.Type.Name,
                    Type = new CodeTypeReference("System.Data.Linq.Table", rowType),
                    Attributes = Access(table.AccessModifier) | Modifier(table.Modifier),
                    HasGet = true
                };
                // The body is a get-only "return this.GetTable<T>();".
                property.GetStatements.Add(new CodeMethodReturnStatement(new CodeMethodInvokeExpression(
                    new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetTable", rowType))));
                context.Members.Add(property);
                this.AddTableFunction(context, table, "Insert", table.InsertFunction, rowType);
                this.AddTableFunction(context, table, "Update", table.UpdateFunction, rowType);
                this.AddTableFunction(context, table, "Delete", table.DeleteFunction, rowType);
            }
            foreach (IFunction function in this.db.Functions ?? Enumerable.Empty<IFunction>())
            {
                context.Members.Add(this.Function(function, entityPrefix));
            }
            return context;
        }

        /// <summary>
        /// The connection of the parameterless constructor: the model's connection string, a
        /// Web.config connection string or a settings property; null without a connection.
        /// </summary>
        CodeExpression ConnectionExpression()
        {
            IConnection connection = this.db.Connection;
            if (connection == null)
            {
                return null;
            }
            switch (connection.Mode)
            {
                case ConnectionMode.AppSettings:
                    // AppSettings mode reads
                    // ConfigurationManager.ConnectionStrings[SettingsPropertyName].ConnectionString.
                    var strings = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression("System.Configuration.ConfigurationManager"), "ConnectionStrings");
                    return new CodePropertyReferenceExpression(new CodeIndexerExpression(strings, new CodePrimitiveExpression(connection.SettingsPropertyName)), "ConnectionString");
                case ConnectionMode.ApplicationSettings:
                    // ApplicationSettings mode reads
                    // SettingsObjectName.Default.SettingsPropertyName.
                    var settings = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(connection.SettingsObjectName), "Default");
                    return new CodePropertyReferenceExpression(settings, connection.SettingsPropertyName);
                default:
                    // Every other mode embeds the connection string as a literal; a null string
                    // means no parameterless constructor.
                    return connection.ConnectionString == null ? null : new CodePrimitiveExpression(connection.ConnectionString);
            }
        }

        /// <summary>
        /// "InsertCustomer(Customer instance)" and the like: LINQ calls these in place of its own
        /// commands; they call the mapped function with the instance's members.
        /// </summary>
        void AddTableFunction(CodeTypeDeclaration context, ITable table, string verb, ITableFunction tableFunction, CodeTypeReference rowType)
        {
            // Without a mapped function no method is written, and LINQ to SQL keeps its own
            // command for that verb.
            if (tableFunction == null || tableFunction.MappedFunction == null)
            {
                return;
            }
            // The name joins the verb and the type name; for example "Update" and "Customer" give
            // UpdateCustomer.
            var method = new CodeMemberMethod { Name = verb + table.Type.Name, Attributes = Access(tableFunction.AccessModifier) | Modifier(tableFunction.Modifier) };
            Decorate(method, tableFunction);
            method.Parameters.Add(new CodeParameterDeclarationExpression(rowType, "instance"));
            var instance = new CodeArgumentReferenceExpression("instance");
            // Builds the cast "(T)this.GetTable<T>().GetOriginalEntityState(instance)", used for
            // arguments that ask for the original value.
            var original = new CodeCastExpression(rowType, new CodeMethodInvokeExpression(
                new CodeMethodInvokeExpression(new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "GetTable", rowType)), "GetOriginalEntityState", instance));
            var call = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), tableFunction.MappedFunction.Method);
            int i = 0;
            foreach (IParameter parameter in tableFunction.MappedFunction.Parameters ?? Enumerable.Empty<IParameter>())
            {
                // A mapped parameter takes the first argument whose ParameterName matches either
                // its ParameterName or its Name.
                ITableFunctionParameter argument = (tableFunction.Arguments ?? Enumerable.Empty<ITableFunctionParameter>())
                    .FirstOrDefault(a => a.ParameterName == parameter.ParameterName || a.ParameterName == parameter.Name);
                // An unmatched parameter, or one without a member, is passed as null.
                CodeExpression value = argument == null || argument.Member == null ? (CodeExpression)new CodePrimitiveExpression(null)
                    : new CodePropertyReferenceExpression(argument.Version == Linq.Version.Original ? (CodeExpression)original : instance, argument.Member);
                // Tests the Out bit: Out (1) and InOut (3) have it, while In (0) and Return (4) do
                // not.
                if (((int)parameter.Direction & (int)ParameterDirection.Out) != 0)
                {
                    // The counter advances only for out parameters, so the locals are numbered p0,
                    // p1 and so on in order.
                    string local = "p" + i++;
                    method.Statements.Add(new CodeVariableDeclarationStatement(TypeRef(parameter.Type, true), local, value));
                    // The local starts with the member value and is passed by ref; its value after
                    // the call is not used further.
                    value = new CodeDirectionExpression(FieldDirection.Ref, new CodeVariableReferenceExpression(local));
                }
                call.Parameters.Add(value);
            }
            // The return value of the mapped function is discarded.
            method.Statements.Add(call);
            context.Members.Add(method);
        }

        /// <summary>
        /// A method calling the stored procedure or function: ISingleResult&lt;T&gt; for one result
        /// type, IMultipleResults for several, IQueryable&lt;T&gt; for a composable table function,
        /// else the scalar return type (int for a procedure without one).
        /// </summary>
        CodeMemberMethod Function(IFunction function, string entityPrefix)
        {
            // The C# method name is Method when set; otherwise it is the database function name.
            var method = new CodeMemberMethod { Name = function.Method ?? function.Name, Attributes = Access(function.AccessModifier) | Modifier(function.Modifier) };
            Decorate(method, function);
            List<IType> types = (function.Types ?? Enumerable.Empty<IType>()).ToList();
            if (this.UseAttributes)
            {
                method.CustomAttributes.Add(Attribute(MappingNs + "Function", "Name", function.Name, "IsComposable", function.IsComposable));
                // ResultType attributes are written only for functions with multiple results, one
                // per type in model order.
                if (function.HasMultipleResults)
                {
                    foreach (IType type in types)
                    {
                        method.CustomAttributes.Add(Attribute(MappingNs + "ResultType", "", new CodeTypeOfExpression(entityPrefix + type.Name)));
                    }
                }
            }
            // The first result type is the element type; with no result types it is null.
            CodeTypeReference element = types.Count > 0 ? new CodeTypeReference(entityPrefix + types[0].Name) : null;
            // A composable function with one kind of result becomes a query instead of an executed
            // call.
            bool query = function.IsComposable && element != null && !function.HasMultipleResults;
            // For example, a procedure with a single result type gives ISingleResult<T>, and one
            // with no types and no Return gives int. HasMultipleResults without any types falls
            // through to the scalar cases.
            method.ReturnType = function.HasMultipleResults && element != null ? new CodeTypeReference("System.Data.Linq.IMultipleResults")
                : query ? new CodeTypeReference("System.Linq.IQueryable", element)
                : element != null ? new CodeTypeReference("System.Data.Linq.ISingleResult", element)
                : function.Return != null ? TypeRef(function.Return.Type, true)
                : new CodeTypeReference(typeof(int));
            // These are the instance and MethodInfo arguments that ExecuteMethodCall and
            // CreateMethodCallQuery take before the parameter values.
            var arguments = new List<CodeExpression>
            {
                new CodeThisReferenceExpression(),
                new CodeCastExpression("System.Reflection.MethodInfo", new CodeMethodInvokeExpression(new CodeTypeReferenceExpression("System.Reflection.MethodInfo"), "GetCurrentMethod"))
            };
            var outs = new List<CodeStatement>();
            int index = 0;
            foreach (IParameter parameter in function.Parameters ?? Enumerable.Empty<IParameter>())
            {
                // Value-type parameters are always nullable, so a database NULL can be passed.
                CodeTypeReference type = TypeRef(parameter.Type, true);
                string name = parameter.ParameterName ?? parameter.Name;
                var declaration = new CodeParameterDeclarationExpression(type, name);
                if (this.UseAttributes)
                {
                    declaration.CustomAttributes.Add(Attribute(MappingNs + "Parameter", "Name", parameter.Name, "DbType", parameter.DbType));
                }
                // Out and InOut parameters become ref parameters.
                if (((int)parameter.Direction & (int)ParameterDirection.Out) != 0)
                {
                    declaration.Direction = FieldDirection.Ref;
                    // The position index counts every parameter; for parameters (a In, b InOut), b
                    // is read back with GetParameterValue(1).
                    outs.Add(new CodeAssignStatement(new CodeArgumentReferenceExpression(name), new CodeCastExpression(type,
                        new CodeMethodInvokeExpression(new CodeVariableReferenceExpression("result"), "GetParameterValue", new CodePrimitiveExpression(index)))));
                }
                method.Parameters.Add(declaration);
                arguments.Add(new CodeArgumentReferenceExpression(name));
                index++;
            }
            // The query path returns at once, so ref parameters get no value copied back.
            if (query)
            {
                method.Statements.Add(new CodeMethodReturnStatement(new CodeMethodInvokeExpression(
                    new CodeMethodReferenceExpression(new CodeThisReferenceExpression(), "CreateMethodCallQuery", element), arguments.ToArray())));
                return method;
            }
            // Executes the call first, because the out assignments and the return both read the
            // "result" variable.
            method.Statements.Add(new CodeVariableDeclarationStatement("System.Data.Linq.IExecuteResult", "result",
                new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "ExecuteMethodCall", arguments.ToArray())));
            method.Statements.AddRange(outs.ToArray());
            // Casts ReturnValue to whatever return type was chosen above.
            method.Statements.Add(new CodeMethodReturnStatement(new CodeCastExpression(method.ReturnType,
                new CodePropertyReferenceExpression(new CodeVariableReferenceExpression("result"), "ReturnValue"))));
            return method;
        }

        /// <summary>
        /// The external mapping file (LINQ to SQL mapping schema) written from the model's mapping.
        /// </summary>
        static string WriteMapping(DatabaseMapping mapping)
        {
            // The XML namespace of the LINQ to SQL external mapping schema.
            XNamespace ns = "http://schemas.microsoft.com/linqtosql/mapping/2007";
            // Gives null for null or false values, and XElement skips null content, so default
            // values write no attribute.
            Func<string, object, XAttribute> a = (name, value) => value == null || false.Equals(value) ? null : new XAttribute(name, value);
            // Declared before it is assigned so the lambda can call itself for derived types at
            // any depth.
            Func<XName, TypeMapping, XElement> type = null;
            // Members that are not ColumnMapping are cast to AssociationMapping.
            type = (name, t) => new XElement(name, a("Name", t.Name), a("InheritanceCode", t.InheritanceCode), a("IsInheritanceDefault", t.IsInheritanceDefault),
                t.Members.Select(m => m is ColumnMapping ? Column(ns, a, (ColumnMapping)m) : Association(ns, a, (AssociationMapping)m)),
                t.DerivedTypes.Select(d => type(ns + "Type", d)));
            // Function return types are written as ElementType elements, and a Return element only
            // exists when the function has a FunReturn.
            var root = new XElement(ns + "Database", a("Name", mapping.DatabaseName), a("Provider", mapping.Provider),
                mapping.Tables.Select(t => new XElement(ns + "Table", a("Name", t.TableName), a("Member", t.Member), type(ns + "Type", t.RowType))),
                mapping.Functions.Select(f => new XElement(ns + "Function", a("Name", f.Name), a("Method", f.MethodName), a("IsComposable", f.IsComposable),
                    f.Parameters.Select(p => new XElement(ns + "Parameter", a("Name", p.Name), a("Parameter", p.ParameterName), a("DbType", p.DbType))),
                    f.Types.Select(t => type(ns + "ElementType", t)),
                    f.FunReturn == null ? null : new XElement(ns + "Return", a("DbType", f.FunReturn.DbType)))));
            // Writes the XML declaration on its own line, followed by the root element.
            return new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + root;
        }

        static XElement Column(XNamespace ns, Func<string, object, XAttribute> a, ColumnMapping c)
        {
            // CanBeNull is written only when false, because the helper a drops false values.
            return new XElement(ns + "Column", a("Name", c.DbName), a("Member", c.MemberName), a("Storage", c.StorageMemberName), a("DbType", c.DbType),
                c.CanBeNull ? null : new XAttribute("CanBeNull", false), a("IsPrimaryKey", c.IsPrimaryKey), a("IsDbGenerated", c.IsDbGenerated),
                a("IsVersion", c.IsVersion), a("IsDiscriminator", c.IsDiscriminator), a("Expression", c.Expression),
                a("UpdateCheck", c.UpdateCheck), a("AutoSync", c.AutoSync == null ? null : AutoSyncNames[(int)c.AutoSync.Value]));
        }

        static XElement Association(XNamespace ns, Func<string, object, XAttribute> a, AssociationMapping m)
        {
            // Storage falls back to "_" plus the member name, the same default AddAssociation uses
            // for its field.
            return new XElement(ns + "Association", a("Name", m.DbName), a("Member", m.MemberName), a("Storage", m.StorageMemberName ?? "_" + m.MemberName),
                a("ThisKey", m.ThisKey), a("OtherKey", m.OtherKey), a("IsForeignKey", m.IsForeignKey), a("DeleteRule", m.DeleteRule), a("DeleteOnNull", m.DeleteOnNull));
        }
    }
}
