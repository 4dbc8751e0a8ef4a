/*
 * Walks a model depth first and calls one virtual hook per node; a subclass overrides the hooks it
 * needs and calls the base method to keep descending. Tables and functions are visited in
 * collection order, and within a type its columns come first, then its associations, then its
 * subtypes. The value a child's Visit method returns is ignored by the parent, so returning a
 * different object from an override does not replace the node in the model. Null child collections
 * are skipped.
 */
using LannoTo.CodeGenerator.Linq;

namespace LannoTo.CodeGenerator
{
    /// <summary>
    /// Walks a model: database, its tables (each with its row type, columns, associations and
    /// subtypes) and its functions (parameters, result types, return). Each Visit method visits
    /// the children and returns its argument.
    /// </summary>
    public abstract class DatabaseVisitor
    {
        public virtual IDatabase VisitDatabase(IDatabase db)
        {
            // A database with neither tables nor functions is returned without any hook being
            // called.
            if (db.Tables != null)
            {
                foreach (ITable table in db.Tables)
                {
                    this.VisitTable(table);
                }
            }
            if (db.Functions != null)
            {
                foreach (IFunction function in db.Functions)
                {
                    this.VisitFunction(function);
                }
            }
            return db;
        }

        /// <summary>
        /// Visits the row type only; the insert, update and delete functions are not walked.
        /// </summary>
        public virtual ITable VisitTable(ITable table)
        {
            // table.Type must not be null, because VisitType reads its Columns straight away.
            this.VisitType(table.Type);
            return table;
        }

        public virtual IType VisitType(IType type)
        {
            if (type.Columns != null)
            {
                foreach (IColumn column in type.Columns)
                {
                    this.VisitColumn(column);
                }
            }
            if (type.Associations != null)
            {
                foreach (IAssociation association in type.Associations)
                {
                    this.VisitAssociation(association);
                }
            }
            if (type.SubTypes != null)
            {
                foreach (IType subType in type.SubTypes)
                {
                    // Recursion through SubTypes reaches every level of an inheritance tree; each
                    // subtype gets its own columns and associations visited.
                    this.VisitType(subType);
                }
            }
            return type;
        }

        public virtual IFunction VisitFunction(IFunction function)
        {
            if (function.Parameters != null)
            {
                foreach (IParameter parameter in function.Parameters)
                {
                    this.VisitParameter(parameter);
                }
            }
            if (function.Types != null)
            {
                foreach (IType type in function.Types)
                {
                    this.VisitType(type);
                }
            }
            // Called even when function.Return is null; an override must accept null.
            this.VisitReturn(function.Return);
            return function;
        }

        public virtual IParameter VisitParameter(IParameter parameter)
        {
            return parameter;
        }

        public virtual IReturn VisitReturn(IReturn r)
        {
            return r;
        }

        protected virtual IColumn VisitColumn(IColumn column)
        {
            return column;
        }

        protected virtual IAssociation VisitAssociation(IAssociation association)
        {
            return association;
        }
    }
}
