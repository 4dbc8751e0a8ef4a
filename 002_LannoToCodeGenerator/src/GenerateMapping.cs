/*
 * Walks an IDatabase model through the DatabaseVisitor hooks and builds a Mapping.DatabaseMapping
 * from it. VisitDatabase creates the root mapping. VisitTable and VisitFunction then add a table
 * or function mapping to it, and VisitType opens a type mapping that VisitColumn and
 * VisitAssociation fill. The current-mapping fields and visitingFunction are state shared between
 * these hooks, so the walk must keep this nesting: tables and functions inside a database, columns
 * and associations inside a type, and parameters and returns inside a function.
 */
using System;
using LannoTo.CodeGenerator.Mapping;
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator
{
    class GenerateMapping:DatabaseVisitor
    {
        /// <summary>
        /// Function being filled; parameters, the return and result types are attached here.
        /// </summary>
        Mapping.FunctionMapping curFunctionMapping;
        TableMapping curTableMapping;
        /// <summary>
        /// Type whose members are being collected; VisitType saves and restores it around nested
        /// types, so it is null between top-level types.
        /// </summary>
        Mapping.TypeMapping curTypeMapping;
        /// <summary>
        /// Result being built; each VisitDatabase call replaces it.
        /// </summary>
        Mapping.DatabaseMapping dbMapping;
        string nsName;
        /// <summary>
        /// Set by VisitFunction and cleared by VisitTable; tells VisitType whether a finished type
        /// goes into a function's result types or becomes a table's row type.
        /// </summary>
        bool visitingFunction;

        /// <summary>
        /// Stores the entity namespace before the walk so VisitType can qualify names, then returns
        /// the mapping built by VisitDatabase; with a null db it returns whatever dbMapping already
        /// held, null on a fresh instance.
        /// </summary>
        internal Mapping.DatabaseMapping CreateDbMapping(IDatabase db, CodeGeneratorFactory.ModelInfo modelInfo)
        {
            this.nsName = db.EntityNamespace;
            this.VisitDatabase(db);
            return dbMapping;
        }


        /// <summary>
        /// Passes each of the five listed AutoSync values through unchanged and throws via
        /// Error.ArgumentOutOfRange for any other value, such as an integer cast to the enum.
        /// </summary>
        static AutoSync ConvertAutoSync(AutoSync autoSync) {
            AutoSync result = autoSync;
            switch (result) {
                case AutoSync.Default:
                    return AutoSync.Default;
                case AutoSync.Always:
                    return AutoSync.Always;
                case AutoSync.Never:
                    return AutoSync.Never;
                case AutoSync.OnInsert:
                    return AutoSync.OnInsert;
                case AutoSync.OnUpdate:
                    return AutoSync.OnUpdate;
                default:
                    throw Error.ArgumentOutOfRange("autoSync");
            }
        }

        /// <summary>
        /// Same pass-through check for UpdateCheck: the three listed values come back as they are
        /// and anything else throws.
        /// </summary>
        static UpdateCheck ConvertUpdateCheck(UpdateCheck updateCheck) {
 UpdateCheck result = updateCheck;
            switch(result) {
                case UpdateCheck.Always:
                    return UpdateCheck.Always;
                case UpdateCheck.Never:
                    return UpdateCheck.Never;
                case UpdateCheck.WhenChanged:
                    return UpdateCheck.WhenChanged;
                default:
                    throw Error.ArgumentOutOfRange("updateCheck");
            }
        }

        /// <summary>
        /// Adds an AssociationMapping to the current type and returns the association without
        /// calling base.VisitAssociation.
        /// </summary>
        protected override IAssociation VisitAssociation(IAssociation association)
        {
            if (association == null)
            {
                return null;
            }
            var associationMapping = new AssociationMapping();
            associationMapping.DbName = association.Name;
            associationMapping.MemberName = association.Member;
            associationMapping.StorageMemberName = association.Storage;
            associationMapping.ThisKey = association.ThisKey;
            associationMapping.OtherKey = association.OtherKey;
            associationMapping.DeleteRule = association.DeleteRule;
			associationMapping.DeleteOnNull = association.DeleteOnNull;
            associationMapping.IsForeignKey = association.IsForeignKey;
            this.curTypeMapping.Members.Add(associationMapping);
            return association;
        }

        protected override IColumn VisitColumn(IColumn column)
        {
            if (column == null)
            {
                return null;
            }
            var columnMapping = new ColumnMapping();
            columnMapping.CanBeNull = column.CanBeNull;
            columnMapping.DbName = column.Name;
            columnMapping.DbType = column.DbType;
            columnMapping.Expression = column.Expression;
            // These flags are only ever set to true, so a false input leaves the ColumnMapping's
            // own default.
            if (column.IsDbGenerated)
            {
                columnMapping.IsDbGenerated = true;
            }
            if (column.IsDiscriminator)
            {
                columnMapping.IsDiscriminator = true;
            }
            if (column.IsPrimaryKey)
            {
                columnMapping.IsPrimaryKey = true;
            }
            if (column.IsVersion)
            {
                columnMapping.IsVersion = true;
            }
            columnMapping.MemberName = column.Member;
            columnMapping.StorageMemberName = column.Storage;
            // UpdateCheck is copied only when it is not Always; for example WhenChanged is
            // written, while Always leaves the mapping's own value.
            if (column.UpdateCheck != UpdateCheck.Always) {
                columnMapping.UpdateCheck = ConvertUpdateCheck(column.UpdateCheck);
            }
            // Likewise, AutoSync is copied only when it is not Never.
            if (column.AutoSync != AutoSync.Never) {
                columnMapping.AutoSync = ConvertAutoSync(column.AutoSync);
            }

            this.curTypeMapping.Members.Add(columnMapping);
            return base.VisitColumn(column);
        }

        public override IDatabase VisitDatabase(IDatabase db)
        {
            if (db == null)
            {
                return null;
            }
            this.dbMapping = new Mapping.DatabaseMapping();
            // Falls back to Class only when Name is null; an empty Name is kept.
            this.dbMapping.DatabaseName = (db.Name ?? db.Class);
            this.dbMapping.Provider = db.Provider;
            return base.VisitDatabase(db);
        }

        public override IFunction VisitFunction(IFunction f)
        {
            if (f == null)
            {
                return null;
            }
            // Types visited from here on belong to this function until VisitTable clears the flag.
            this.visitingFunction = true;
            this.curFunctionMapping = new FunctionMapping();
            this.curFunctionMapping.MethodName = f.Method;
            this.curFunctionMapping.Name = f.Name;
            if (f.IsComposable)
            {
                this.curFunctionMapping.IsComposable = f.IsComposable;
            }
            this.dbMapping.Functions.Add(this.curFunctionMapping);
            return base.VisitFunction(f);
        }

        public override IParameter VisitParameter(IParameter parameter)
        {
            if (parameter == null)
            {
                return null;
            }
            var parameterMapping = new ParameterMapping();
            parameterMapping.DbType = parameter.DbType;
            parameterMapping.Name = parameter.Name;
            parameterMapping.ParameterName = parameter.ParameterName;
            // Parameters are appended to the current function in visit order.
            this.curFunctionMapping.Parameters.Add(parameterMapping);
            return parameter;
        }

        public override IReturn VisitReturn(IReturn r)
        {
            if (r == null)
            {
                return null;
            }
            var returnMapping = new ReturnMapping();
            returnMapping.DbType = r.DbType;
            // A later return replaces an earlier one, so only one FunReturn is kept.
            this.curFunctionMapping.FunReturn = returnMapping;
            return base.VisitReturn(r);
        }

        public override ITable VisitTable(ITable table)
        {
            if (table == null)
            {
                return null;
            }
            // Clears the function flag so the row type visited below is attached to this table.
            this.visitingFunction = false;
            this.curTableMapping = new TableMapping();
            this.curTableMapping.TableName = table.Name;
            this.curTableMapping.Member = table.Member;
            this.dbMapping.Tables.Add(this.curTableMapping);
            return base.VisitTable(table);
        }

        public override IType VisitType(IType type)
        {
            if (type == null)
            {
                return null;
            }
            // Saves the enclosing type, which is non-null only when this type is visited inside
            // another type's visit.
            var curTypeMapping = this.curTypeMapping;
            this.curTypeMapping = new Mapping.TypeMapping();
            // With nsName "Shop.Data" and type "Order" the name becomes "Shop.Data.Order"; with a
            // null or empty nsName it is just "Order".
            if (!String.IsNullOrEmpty(nsName))
            {
                this.curTypeMapping.Name = nsName + "." + type.Name;
            }
            else
            {
                this.curTypeMapping.Name = type.Name;
            }
            if (type.InheritanceCode != null)
            {
                this.curTypeMapping.InheritanceCode = type.InheritanceCode;
            }
            if (type.IsInheritanceDefault)
            {
                this.curTypeMapping.IsInheritanceDefault = true;
            }
            // A nested type becomes a derived type of the enclosing one, linked in both
            // directions.
            if (curTypeMapping != null)
            {
                this.curTypeMapping.BaseType = curTypeMapping;
                curTypeMapping.DerivedTypes.Add(this.curTypeMapping);
            }
            base.VisitType(type);
            // Attaching happens after base.VisitType, so types visited inside it are attached
            // first. For a table each type writes RowType in turn and the outermost writes last,
            // so RowType ends as the top type. For a function every type in the tree is appended
            // to Types.
            if (this.visitingFunction)
            {
                this.curFunctionMapping.Types.Add(this.curTypeMapping);
            }
            else
            {
                this.curTableMapping.RowType = this.curTypeMapping;
            }
            // Restores the enclosing type so its remaining columns and associations land on it
            // again.
            this.curTypeMapping = curTypeMapping;
            return type;
        }
    }
}
