/*
 * Builds the code generator's object model (Database, Table, Type, Column, Association, Function)
 * from the designer's DataContext, starting at ConvertToDBML. The context becomes a Database, and
 * each root entity class becomes a Table. The Table's Type gathers associations, columns and
 * derived types recursively. Stored-procedure methods become Functions. Two caches on the instance
 * tie these together: typeCache lets a procedure's result type reuse the Type built for its class,
 * and functionCache lets a table's default procedures share their Function with the context's
 * procedure list. Neither cache is ever cleared, so later calls on the same instance reuse objects
 * built by earlier calls.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace LannoTo.ORDesigner.Translator {
    using IAssociation = LannoTo.ORDesigner.Extensibility.IAssociation;
    using LannoTo.CodeGenerator;
    using LannoTo.CodeGenerator.Linq;
    using LannoTo.CodeGenerator.NHibernate;
    using LannoTo.CodeGenerator.ObjectModel;
    using LannoTo.ORDesigner.Extensibility;
    using IParameter = LannoTo.ORDesigner.Extensibility.IParameter;

    /// <summary>
    /// This is the code that hooks the .NET domain model with the Xml-based DBML schema. 
    /// It contains the utility methods to convert the schema store along with its property settings to
    /// the DBML classes.
    /// </summary>
    /// <remarks>
    /// This class converts the DataContext to a Database:
    /// - The name of the DataClass, eg "Northwind"
    /// - The connection identifies information needed to connect to the database.
    ///   It is stored in a <see cref="Connection"></see> object.
    /// - The Tables and their Columns
    ///   A table has an entity class and the columns for its row data.
    ///   A Column maps a row value to a property on the entity class.
    /// - Functions and their Sprocs
    /// </remarks>
    internal class DBMLTranslator {
        /// <summary>
        /// Holds the Functions built for the backing methods of default insert, update and delete
        /// methods, keyed by method. ConvertOMDataContext reads it so that a context procedure
        /// already used by a table yields the same Function object.
        /// </summary>
        private readonly Dictionary<IMethod, Function> functionCache;
        /// <summary>
        /// Holds every Type built by ConvertOMClassToType, keyed by type name. A later type with
        /// the same name overwrites the entry. ConvertOMSproc reads it to reuse a class's Type as a
        /// procedure result.
        /// </summary>
        private readonly Dictionary<string, LannoTo.CodeGenerator.ObjectModel.Type> typeCache;

        internal DBMLTranslator() {
            this.typeCache = new Dictionary<string, LannoTo.CodeGenerator.ObjectModel.Type>();
            this.functionCache = new Dictionary<IMethod, Function>();
        }

        /// <summary>
        /// Builds the association as seen from one end. With isForwardRelation true it describes
        /// the child collection property: it is typed by the child class, ThisKey comes from
        /// FKSource and OtherKey from FKTarget. With false it describes the parent reference
        /// property: it is typed by the parent class and the two keys are swapped.
        /// ConvertOMClassToType calls it with true for bidirectional child associations and with
        /// false for every parent association.
        /// </summary>
        internal static Association ConvertOMAssociation(LannoTo.ORDesigner.Association association, bool isForwardRelation) {
            Association result = new Association(association.Name());
            IObject associationProperty = isForwardRelation ? association.ChildCollectionProperty : association.ParentReferenceProperty;
            result.AccessModifier = TranslatorUtils.ConvertAccessModifier(associationProperty.AccessModifier());
            // The delete rule and DeleteOnNull are set only on the reference end.
            if (isForwardRelation == false) {
                result.DeleteRule = TranslatorUtils.ConvertDeleteRule(association.DeleteRule());
                result.DeleteOnNull = association.DeleteOnNull();
            }
            // In a many-to-many association neither end is marked as the foreign key. Otherwise
            // only the reference end (isForwardRelation false) is marked.
            if (association.Cardinality == LannoTo.ORDesigner.CardinalityEnum.ManyToMany) {
                result.IsForeignKey = false;
            }
            else {
                result.IsForeignKey = !isForwardRelation;
            }
            // prop selects the same end as associationProperty, but it is typed as
            // AssociationProperty so that the collection settings below can be read.
            AssociationProperty prop = isForwardRelation ? association.ChildCollectionProperty : association.ParentReferenceProperty;
            result.Member = associationProperty.Name();
            result.SetOtherKey(isForwardRelation ? association.FKTarget : association.FKSource);
            result.InheritanceModifier = (isForwardRelation ? association.ChildCollectionProperty
                : association.ParentReferenceProperty).InheritanceModifier;
            result.Type = isForwardRelation ? association.Child.Name() : association.Parent.Name();
            result.TableName = association.TableName;
            result.CollectionType = prop.CollectionType;
            result.CollectionIndexColumn = prop.CollectionIndexColumn;
            result.CollectionIndexType = prop.CollectionIndexType;
            // For a OneToMany association, the forward end gets Cardinality.Many and
            // NHCardinality.Many, and the reverse end gets One and ManyToOne. Both ends of
            // OneToOne get One, and both ends of ManyToMany get Many and ManyToMany. Any other
            // cardinality leaves the defaults.
            switch (association.Cardinality) {
                case LannoTo.ORDesigner.CardinalityEnum.OneToMany:
                    result.Cardinality = isForwardRelation ? LannoTo.CodeGenerator.Cardinality.Many : LannoTo.CodeGenerator.Cardinality.One;
                    result.NHCardinality = isForwardRelation ? NHCardinality.Many : NHCardinality.ManyToOne;
                    break;
                case LannoTo.ORDesigner.CardinalityEnum.OneToOne:
                    result.Cardinality = LannoTo.CodeGenerator.Cardinality.One;
                    result.NHCardinality = NHCardinality.One;
                    break;
                case LannoTo.ORDesigner.CardinalityEnum.ManyToMany:
                    result.Cardinality = LannoTo.CodeGenerator.Cardinality.Many;
                    result.NHCardinality = NHCardinality.ManyToMany;
                    break;
            }
            result.Storage = TranslatorUtils.GetPropertyValue<string>(associationProperty, "Storage");
            result.SetThisKey(isForwardRelation ? association.FKSource : association.FKTarget);

            //Association document from association collection.
            if (associationProperty == association.ChildCollectionProperty) {
                result.Documentation = association.ChildCollectionProperty.Document;
                result.CustomAttributes = association.ChildCollectionProperty.ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().ToArray();
                result.Lazy = ((AssociationProperty)associationProperty).Lazy;
                result.Cascade = ((AssociationProperty)associationProperty).Cascade;
            }
            else {
                result.Documentation = association.ParentReferenceProperty.Document;
                result.CustomAttributes = association.ParentReferenceProperty.ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().ToArray();
                result.Lazy = ((AssociationProperty)associationProperty).Lazy;
                result.Cascade = ((AssociationProperty)associationProperty).Cascade;
            }
            return result;
        }

        /// <summary>
        /// Wraps the class's Type in a Table named from the class's source. It then attaches the
        /// converted default insert, update and delete procedures. The Type is built first, inside
        /// the constructor call, so typeCache already holds it and its subtypes before any
        /// procedure is converted.
        /// </summary>
        private Table ConvertOMClassToTable(IDataClass dataClass) {
            Table result = new Table(dataClass.Source(), ConvertOMClassToType(dataClass));
            result.Origin = dataClass;
            result.AccessModifier = TranslatorUtils.GetPropertyValue<LannoTo.CodeGenerator.AccessModifier>(dataClass, "AccessModifier");
            result.Name = ((LannoTo.CodeGenerator.Linq.ITable)dataClass).Name;
            result.Member = ((LannoTo.CodeGenerator.Linq.ITable)dataClass).Member;
            result.Modifier = TranslatorUtils.GetPropertyValue<LannoTo.CodeGenerator.MemberModifier>(dataClass, "Modifier");
            result.CustomAttributes = ((DataClass)dataClass).ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().ToArray();
            // When no access modifier is set on the table, it takes the Type's access modifier.
            if (result.AccessModifier == LannoTo.CodeGenerator.AccessModifier.None && result.Type != null) {
                result.AccessModifier = result.Type.AccessModifier;
            }

            foreach (IMethod method in dataClass.Methods.Items) {
                // Only methods that are both default and stored procedures become table functions
                // here. Non-default procedures are picked up by the context-level loop in
                // ConvertOMDataContext.
                if (method.IsDefault() == false || method.IsStoredProcedure() == false) {
                    continue;
                }

                // Other method types are ignored. If two default methods share a type, the later
                // one replaces the earlier.
                switch (method.MethodType()) {
                    case RelatedMethodType.InsertMethod:
                        result.InsertFunction = this.ConvertOMDefaultSproc(method);
                        continue;
                    case RelatedMethodType.UpdateMethod:
                        result.UpdateFunction = this.ConvertOMDefaultSproc(method);
                        continue;
                    case RelatedMethodType.DeleteMethod:
                        result.DeleteFunction = this.ConvertOMDefaultSproc(method);
                        continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a Type from a class, then recurses into DerivedClasses. The whole inheritance
        /// hierarchy is therefore built from its root, and each subtype sits in its base's
        /// SubTypes. Every Type is registered in typeCache after its subtypes are, so a subtype is
        /// cached before its base.
        /// </summary>
        private LannoTo.CodeGenerator.ObjectModel.Type ConvertOMClassToType(IDataClass dataClass) {
            LannoTo.CodeGenerator.ObjectModel.Type result = new LannoTo.CodeGenerator.ObjectModel.Type(((DataClass)dataClass).Name) {
                AccessModifier = ((DataClass)dataClass).AccessModifier,
                Documentation = ((DataClass)dataClass).Document,
                CustomAttributes = ((DataClass)dataClass).ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().ToArray(),
                InheritanceModifier = ((DataClass)dataClass).InheritanceModifier, IsInheritanceDefault = ((DataClass)dataClass).IsInheritanceDefault,
                InheritanceCode = dataClass.DiscriminatorValue().NullifyString(),
                Lazy = ((DataClass)dataClass).Lazy
            };

            // Child associations are added only when bidirectional, while every parent association
            // is added. A one-way association therefore appears only on the class that lists it
            // among its parents.
            foreach (IAssociation child in dataClass.ChildClasses.Items) {
                if (((LannoTo.ORDesigner.Association)child).BiDirectional) {
                    result.Associations.Add(ConvertOMAssociation((LannoTo.ORDesigner.Association)child, true));
                }
            }

            foreach (IAssociation parent in dataClass.ParentClasses.Items) {
                result.Associations.Add(ConvertOMAssociation((LannoTo.ORDesigner.Association)parent, false));
            }

            foreach (IMemberProperty prop in dataClass.Properties.Items) {
                result.Columns.Add(ConvertOMMemberProperty(dataClass, prop));
            }

            foreach (IInheritance inheritance in dataClass.DerivedClasses.Items) {
                result.SubTypes.Add(ConvertOMClassToType(inheritance.Child));
            }
            this.typeCache[result.Name] = result;
            return result;
        }

        /// <summary>
        /// Picks one of three connection modes. In settings mode, a settings object named
        /// Web.config (compared with StringUtil.EqualValue) selects the configuration-file mode and
        /// points at ConfigurationManager.ConnectionStrings; any other name is used as given. Only
        /// settings mode passes the connection string through ConnectionStringUtil.ToSafeName; the
        /// direct mode copies it.
        /// </summary>
        private static LannoTo.CodeGenerator.ObjectModel.Connection ConvertOMConnection(IObject designConnection) {
            Connection result = new Connection(designConnection.Provider());
            if (designConnection.ApplicationSettings()) {
                if (LannoTo.ORDesigner.Common.StringUtil.EqualValue(designConnection.SettingsObjectName(), "Web.config")) {
                    result.Mode = ConnectionMode.ApplicationSettingsConfig;
                    result.SettingsObjectName = "System.Configuration.ConfigurationManager.ConnectionStrings";
                }
                else {
                    result.Mode = ConnectionMode.ApplicationSettings;
                    result.SettingsObjectName = designConnection.SettingsObjectName();
                }

                result.SettingsPropertyName = designConnection.SettingsPropertyName().NullifyString();
                // In settings mode the connection string is optional, and it is copied only when
                // it is not empty.
                if (LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.ConnectionString())) {
                    result.ConnectionString = LannoTo.ORDesigner.VSDesignerWrap.ConnectionStringUtil.ToSafeName(designConnection.Provider(), designConnection.ConnectionString());
                }
                return result;
            }
            result.Mode = ConnectionMode.ConnectionString;
            result.ConnectionString = designConnection.ConnectionString().NullifyString();
            return result;
        }

        private Database ConvertOMDataContext(DataContext dataContext) {
            Database result = new Database();
            result.AccessModifier = dataContext.AccessModifier;
            result.BaseType = dataContext.BaseType;
            result.Class = ((IObject)dataContext).Name().NullifyString();
            result.ContextNamespace = dataContext.ContextNamespace().NullifyString();
            result.EntityBase = dataContext.EntityBase;
            result.EntityNamespace = dataContext.EntityNamespace().NullifyString();
            result.ExternalMapping = dataContext.ExternalMapping;
            result.InheritanceModifier = dataContext.InheritanceModifier;
            result.Provider = dataContext.Provider;
            result.Serialization = (SerializationMode)dataContext.Serialization;
            result.Name = dataContext.DatabaseName().NullifyString();
            result.Documentation = dataContext.Document;
            result.CustomAttributes = dataContext.ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().ToArray();
            result.Framework = dataContext.Framework;
            result.DriverClass = dataContext.DriverClass;
            result.ShowSql = dataContext.ShowSql;
            result.AssemblyName = dataContext.AssemblyName;
            result.CommandTimeout = dataContext.CommandTimeout;
            result.ProxyFactoryClass = dataContext.ProxyFactoryClass;
            DesignConnection designConnection = dataContext.DesignConnection;
            if (designConnection != null) {
                // The connection is emitted only when it is complete for its mode. Settings mode
                // needs an object name, a property name and a provider; direct mode needs a
                // connection string and a provider. For example, a direct-mode connection with no
                // provider leaves result.Connection unset.
                bool include = false;
                if (designConnection.ApplicationSettings() && LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.SettingsObjectName()) && LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.SettingsPropertyName()) && LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.Provider())) {
                    include = true;
                }
                if (designConnection.ApplicationSettings() == false && LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.ConnectionString()) && LannoTo.ORDesigner.Common.StringUtil.NotEmpty(designConnection.Provider())) {
                    include = true;
                }

                if (include) {
                    result.Connection = ConvertOMConnection(designConnection);
                }
            }

            // Only entity classes without a base class become tables; derived classes reach the
            // output as SubTypes of their root's Type. This loop runs before the method loop so
            // that functionCache already holds the Functions built for default procedures.
            foreach (IDataClass dataClass in dataContext.DataClasses.Items) {
                if (dataClass.IsEntityClass() && dataClass.BaseClass == null) {
                    result.Tables.Add(ConvertOMClassToTable(dataClass));
                }
            }

            foreach (IMethod method in dataContext.Methods.Items) {
                // Non-default stored procedures are listed on the Database. One that backs a
                // table's default method reuses that cached Function, so both places refer to the
                // same object. Procedures converted here are not added to the cache.
                if (method.IsDefault() == false && method.IsStoredProcedure()) {
                    Function function;
                    if (this.functionCache.TryGetValue(method, out function) == false) {
                        function = this.ConvertOMSproc(method);
                    }
                    result.Functions.Add(function);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a TableFunction that maps a default method onto its backing stored procedure. The
        /// backing Function is cached, so tables and the context share it. Arguments skip InOut
        /// parameters and parameters with no mapped property. For example, a method with parameters
        /// (id mapped to Id, tag unmapped) yields one argument, id.
        /// </summary>
        internal TableFunction ConvertOMDefaultSproc(IMethod method) {
            TableFunction result = new TableFunction() {
                AccessModifier = TranslatorUtils.GetPropertyValue<LannoTo.CodeGenerator.AccessModifier>(method, "AccessModifier"),
                Modifier = (LannoTo.CodeGenerator.MemberModifier)((RelatedMethod)method).InheritanceModifier,
            };
            Function function;
            if (this.functionCache.TryGetValue(method.BackingMethod, out function) == false) {
                function = this.ConvertOMSproc(method.BackingMethod);
                this.functionCache[method.BackingMethod] = function;
            }
            result.MappedFunction = function;
            foreach (IParameter param in method.Parameters.Items) {
                if (param.Direction() != LannoTo.CodeGenerator.ParameterDirection.InOut && param.MappedProperty != null) {
                    result.Arguments.Add(ConvertOMDefaultSprocParameter(param));
                }
            }
            result.Return = TranslatorUtils.GetPropertyValue<TableFunctionReturn>(method, "Return");
            return result;
        }

        private static TableFunctionParameter ConvertOMDefaultSprocParameter(IParameter param) {
            // Member falls back to null when no property is mapped, although ConvertOMDefaultSproc
            // only passes mapped parameters.
            TableFunctionParameter result = new TableFunctionParameter(param.Name(), param.Name()) {
                Version = TranslatorUtils.ConvertParameterVersion(param.Version()),
                Member = param.MappedProperty != null ? param.MappedProperty.Name() : null
            };
            return result;
        }

        /// <summary>
        /// Copies one member property onto a Column. IsDiscriminator is true only when the
        /// property's name equals the class's DiscriminatorColumn under string equality, which is
        /// ordinal and case-sensitive. Custom attributes are copied into a new list.
        /// </summary>
        private static Column ConvertOMMemberProperty(IDataClass dataClass, IMemberProperty property) {
            MemberProperty memberProperty = (MemberProperty)property;
            Column result = new Column(property.Type());
            result.AccessModifier = memberProperty.AccessModifier;
            result.InheritanceModifier = memberProperty.InheritanceModifier;
            result.AutoSync = ((MemberProperty)property).AutoSync;
            result.CanBeNull = property.Nullable();
            result.DbType = memberProperty.ServerType;
            result.Expression = TranslatorUtils.GetPropertyValue<string>(property, "Expression");
            result.IsDbGenerated = memberProperty.Autogenerated;
            result.IsDelayLoaded = ((MemberProperty)property).DelayLoaded;
            result.IsDiscriminator = ((DataClass)dataClass).DiscriminatorColumn == ((MemberProperty)property).Name;
            result.IsPrimaryKey = property.PrimaryKey();
            result.IsReadOnly = property.ReadOnly();
            result.IsVersion = property.TimeStamp();
            result.Member = property.Name();
            result.InheritanceModifier = ((MemberProperty)property).InheritanceModifier;
            result.Name = ((LannoTo.CodeGenerator.Linq.IColumn)property).Name;
            result.Storage = TranslatorUtils.GetPropertyValue<string>(property, "Storage");
            result.UpdateCheck = ((LannoTo.CodeGenerator.Linq.IColumn)property).UpdateCheck;
            result.Documentation = memberProperty.Document;
            result.CustomAttributes = memberProperty.ClrAttributes.Cast<LannoTo.CodeGenerator.Linq.ICustomAttribute>().Select(o => o).ToList();
            return result;
        }

        /// <summary>
        /// Builds the Function for a stored procedure. It is named by the database procedure name
        /// and keeps every parameter except InOut ones. Without a related class, the result is a
        /// Return built from ReturnType, with a DbType, or no Return at all when ReturnType is
        /// null. With a related class, the result is that class's Type followed by any OtherTypes.
        /// </summary>
        private Function ConvertOMSproc(IMethod method) {
            Function result = new Function(method.DBSProcName());
            string returnType = ((RelatedMethod)method).ReturnType;
            result.AccessModifier = TranslatorUtils.ConvertAccessModifier(method.AccessModifier());
            result.HasMultipleResults = ((RelatedMethod)method).HasMultipleResults;
            // Only a database function with a result is composable. For example, a function with
            // no related class and a null return type is not composable, and a procedure is never
            // composable.
            result.IsComposable = method.IsFunction() && (method.RelatedClass != null || returnType != null);
            result.Method = method.Name();
            result.Modifier = (LannoTo.CodeGenerator.MemberModifier)((RelatedMethod)method).InheritanceModifier;
            foreach (IParameter param in method.Parameters.Items) {
                if (param.Direction() != LannoTo.CodeGenerator.ParameterDirection.InOut) {
                    result.Parameters.Add(ConvertOMSprocParameter(param));
                }
            }

            IDataClass dataClass = method.RelatedClass;
            if (dataClass == null) {
                if (returnType != null) {
                    result.Return = new Return(returnType);
                }
                if (result.Return != null) {
                    result.Return.DbType = TranslatorUtils.GetPropertyValue<string>(method, "DbType");
                }
                return result;
            }
            else
            {
                LannoTo.CodeGenerator.ObjectModel.Type type;
                if (this.typeCache.TryGetValue(dataClass.Name(), out type)) {
                    result.Types.Add(type);
                }
                else {
                    // Building the Type here also registers it in typeCache, but it does not add a
                    // Table for the class.
                    result.Types.Add(ConvertOMClassToType(dataClass));
                }

                // OtherTypes is read by property name and may be absent. These types are added
                // after the related class's type, so Types[0] is always the related class.
                List<LannoTo.CodeGenerator.ObjectModel.Type> otherTypes = TranslatorUtils.GetPropertyValue<List<LannoTo.CodeGenerator.ObjectModel.Type>>(method, "OtherTypes");
                if (otherTypes != null) {
                    foreach (LannoTo.CodeGenerator.ObjectModel.Type otherType in otherTypes) {
                        result.Types.Add(otherType);
                    }
                }

                return result;
            }
        }

        private static LannoTo.CodeGenerator.ObjectModel.Parameter ConvertOMSprocParameter(IParameter param) {
            LannoTo.CodeGenerator.ObjectModel.Parameter result = new LannoTo.CodeGenerator.ObjectModel.Parameter(param.DBName(), param.CLRType()) {
                DbType = param.DBType().NullifyString(),
                Direction = ((LannoTo.CodeGenerator.Linq.IParameter)param).Direction,
                ParameterName = param.Name()
            };
            return result;
        }

        /// <summary>
        /// Convert OMClass to DBML. This is the main interface.
        /// </summary>
        internal LannoTo.CodeGenerator.ObjectModel.Database ConvertToDBML(DataContext dataContext) {
            return this.ConvertOMDataContext(dataContext);
        }
    }
}
