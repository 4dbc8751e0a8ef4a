/*
 * Maps a node from the code generator's Linq database tree back to the matching designer object in
 * a data context, in two phases. First a depth-first search over the database compares the nested
 * functions, tables, types, associations, columns, parameters, returns and connection by
 * reference. As the recursion unwinds it pushes one tagged NodeEntry per level, so the finished
 * stack holds the database on top and the matched node at the bottom. Then the Traverse methods
 * pop that stack level by level and turn each entry into a designer object, mostly by name
 * lookups. Found results are cached per node in nodeLookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using LannoTo.CodeGenerator.Linq;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Translator;
using System.Collections;
using System.Data.Common;
using Microsoft.VisualStudio.TextTemplating;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using System.Windows.Forms;

namespace LannoTo.ORDesigner.Translator
{
    /// <summary>
    /// Locates an OMObject for the code generator node passed
    /// </summary>
    internal class NodeLocator
    {
        /// <summary>
        /// Root of the designer model. It is returned when the path holds only the database, and it
        /// is searched by name for data classes and methods.
        /// </summary>
        private IDataContext dataContext;
        /// <summary>
        /// Code generator database that every search starts from; FindNodePath pushes it as the
        /// root entry of each path.
        /// </summary>
        private IDatabase db;
        /// <summary>
        /// Cache from Linq node to resolved designer object. It is filled only with non-null
        /// results, so a node that cannot be resolved is searched again on each call.
        /// </summary>
        private Dictionary<LannoTo.CodeGenerator.Linq.INode, LannoTo.ORDesigner.Extensibility.IObject> nodeLookup;

        /// <summary>
        /// Simple node type wrapper
        /// </summary>
        internal class NodeEntry
        {
            private INode _node;
            /// <summary>
            /// The tag, not the node's runtime type, decides which branch of the Traverse methods
            /// handles this entry.
            /// </summary>
            private NodeType _nodeType;

            /// <summary>
            /// Construct a wrapper for the given node
            /// </summary>
            internal NodeEntry(INode node, NodeType nodeType)
            {
                _node = node;
                _nodeType = nodeType;
            }

            /// <summary>
            /// Get the Linq node
            /// </summary>
            internal INode Node
            {
                get { return _node; }
            }

            /// <summary>
            /// Get the node type
            /// </summary>
            internal NodeType NodeType
            {
                get { return _nodeType; }
            }
        }

        /// <summary>
        /// Enumeration of all supported node types
        /// </summary>
        internal enum NodeType
        {
            /// <summary>
            /// Tags for path entries. FindModelElement accepts only Database as a root, and the
            /// search never descends below Connection, Parameter, Return, Association or Column
            /// entries.
            /// </summary>
            Database,
            Table,
            InsertFunction,
            UpdateFunction,
            DeleteFunction,
            TableFunctionParameter,
            TableFunctionReturn,
            Type,
            Association,
            Column,
            Function,
            Parameter,
            Return,
            Connection
        }

        /// <summary>
        /// Construct a NodeLocation for the given Linq database
        /// </summary>
        internal NodeLocator(IDataContext dc, IDatabase db)
        {
            this.dataContext = dc;
            this.db = db;
            this.nodeLookup = new Dictionary<INode, LannoTo.ORDesigner.Extensibility.IObject>();
        }

        // Locate the model node for the Linq node specified
        internal IObject NodeToModelElement(INode node)
        {
            IObject modelElement = null;
            // A cached hit returns at once; otherwise the path is built and walked, and a null
            // from either phase leaves the cache untouched. A null node makes the dictionary
            // lookup throw ArgumentNullException.
            if (!this.nodeLookup.TryGetValue(node, out modelElement))
            {
                // Null means the node is not reachable from this.db.
                Stack<NodeEntry> nodePath = FindNodePath(node);
                if (nodePath != null)
                    modelElement = FindModelElement(nodePath);

                if (modelElement != null)
                    this.nodeLookup[node] = modelElement;
            }

            return modelElement;
        }

        // Tabularize the node location information
        // top should be a database
        private IObject FindModelElement(Stack<NodeEntry> nodePath)
        {
            // FindNodePath pushes the database last, so the popped entry is the database and the
            // Database case is the one taken.
            NodeEntry node = nodePath.Pop();
            switch (node.NodeType)
            {
                case NodeType.Database:
                    return TraverseDatabase(nodePath);
                default:
                    Debug.Fail("Unexpected node type");
                    return null;
            }
        }

        // Search the linq database for the node path
        private Stack<NodeEntry> FindNodePath(INode node)
        {
            Stack<NodeEntry> nodePath = new Stack<NodeEntry>();
            // SearchDatabase pushes only the levels below the database, innermost first, so the
            // root is pushed after a successful search and ends on top. Example: for a column of a
            // table's type the stack reads, from the top, Database, Table, Type, Column.
            bool found = this.SearchDatabase(this.db, node, nodePath);
            if (found)
            {
                nodePath.Push(new NodeEntry(this.db, NodeType.Database));
                return nodePath;
            }
            // Entries are pushed only on a successful return, so a failed search leaves nothing to
            // undo.
            return null;
        }

        /// <summary>
        /// Helper to search through an Object Model association class
        /// </summary>
        private static bool SearchAssociation(LannoTo.CodeGenerator.Linq.IAssociation association, INode node)
        {
            // Casting both sides to object forces reference equality, so only the very same
            // instance matches, whatever equality the node types define.
            return ((object)node == (object)association);
        }

        /// <summary>
        /// Helper to search through an Object Model column class
        /// </summary>
        private static bool SearchColumn(LannoTo.CodeGenerator.Linq.IColumn column, INode node)
        {
            return ((object)node == (object)column);
        }

        /// <summary>
        /// Helper to search through an Object Model connection class
        /// </summary>
        private static bool SearchConnection(LannoTo.CodeGenerator.Linq.IConnection connection, INode node)
        {
            // Same reference test; a null connection never matches a non-null node.
            return ((object)node == (object)connection);
        }

        /// <summary>
        /// Helper to search through an Object Model database class
        /// </summary>
        private bool SearchDatabase(LannoTo.CodeGenerator.Linq.IDatabase database, INode node, Stack<NodeEntry> nodePath)
        {
            if (database != null)
            {
                // A match on the database itself pushes nothing, leaving only the root entry, so
                // TraverseDatabase returns the data context.
                if ((object)node == (object)database)
                    return true;

                // check procedures
                foreach (LannoTo.CodeGenerator.Linq.IFunction function in database.Functions)
                {
                    // Functions are searched before tables and the connection, and the first hit
                    // stops the search, so a node reachable twice resolves through the earliest
                    // path.
                    if (this.SearchFunction(function, node, nodePath))
                    {
                        // Pushed after the recursive call returns, so this entry sits above
                        // anything deeper that SearchFunction pushed.
                        nodePath.Push(new NodeEntry(function, NodeType.Function));
                        return true;
                    }
                }

                // check tables
                foreach (LannoTo.CodeGenerator.Linq.ITable table in database.Tables)
                {
                    if (this.SearchTable(table, node, nodePath))
                    {
                        nodePath.Push(new NodeEntry(table, NodeType.Table));
                        return true;
                    }
                }

                // Check connection
                if (SearchConnection(database.Connection, node))
                {
                    nodePath.Push(new NodeEntry(database.Connection, NodeType.Connection));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Helper to search through an Object Model function class
        /// </summary>
        private bool SearchFunction(LannoTo.CodeGenerator.Linq.IFunction function, INode node, Stack<NodeEntry> nodePath)
        {
            if (function != null)
            {
                // If the function itself matches, nothing is pushed here and the caller's Function
                // entry becomes the innermost one.
                if ((object)node == (object)function)
                    return true;

                // check parameters
                foreach (LannoTo.CodeGenerator.Linq.IParameter parameter in function.Parameters)
                {
                    if (SearchFunctionParameter(parameter, node))
                    {
                        nodePath.Push(new NodeEntry(parameter, NodeType.Parameter));
                        return true;
                    }
                }

                // check types
                foreach (LannoTo.CodeGenerator.Linq.IType type in function.Types)
                {
                    // The function's types are searched recursively, so a column of a function
                    // type is found as Function, Type, Column.
                    if (SearchType(type, node, nodePath))
                    {
                        nodePath.Push(new NodeEntry(type, NodeType.Type));
                        return true;
                    }
                }

                // check return
                if (SearchFunctionReturn(function.Return, node))
                {
                    nodePath.Push(new NodeEntry(function.Return, NodeType.Return));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Helper to search through an Object Model function class
        /// </summary>
        private static bool SearchFunctionParameter(LannoTo.CodeGenerator.Linq.IParameter parameter, INode node)
        {
            return ((object)node == (object)parameter);
        }

        /// <summary>
        /// Helper to search through an Object Model function class
        /// </summary>
        private static bool SearchFunctionReturn(LannoTo.CodeGenerator.Linq.IReturn functionReturn, INode node)
        {
            return ((object)node == (object)functionReturn);
        }

        /// <summary>
        /// Helper to search through an Object Model table class
        /// </summary>
        private bool SearchTable(LannoTo.CodeGenerator.Linq.ITable table, INode node, Stack<NodeEntry> nodePath)
        {
            if (table != null)
            {
                if ((object)node == (object)table)
                    return true;

                // check delete function
                if (SearchTableFunction(table.DeleteFunction, node, nodePath))
                {
                    // Delete, insert and update functions are checked in that order, all before
                    // the table's type.
                    nodePath.Push(new NodeEntry(table.DeleteFunction, NodeType.DeleteFunction));
                    return true;
                }

                // check insert function
                if (SearchTableFunction(table.InsertFunction, node, nodePath))
                {
                    nodePath.Push(new NodeEntry(table.InsertFunction, NodeType.InsertFunction));
                    return true;
                }

                // check update function
                if (SearchTableFunction(table.UpdateFunction, node, nodePath))
                {
                    nodePath.Push(new NodeEntry(table.UpdateFunction, NodeType.UpdateFunction));
                    return true;
                }

                // check type
                if (SearchType(table.Type, node, nodePath))
                {
                    // The table's own type is tagged Type; TraverseDataClass consumes this entry
                    // and keeps the class already resolved from the table.
                    nodePath.Push(new NodeEntry(table.Type, NodeType.Type));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Helper to search through an Object Model Table class
        /// </summary>
        private static bool SearchTableFunction(LannoTo.CodeGenerator.Linq.ITableFunction tableFunction, INode node, Stack<NodeEntry> nodePath)
        {
            if (tableFunction != null)
            {
                if ((object)node == (object)tableFunction)
                    return true;

                // check parameters
                foreach (LannoTo.CodeGenerator.ObjectModel.TableFunctionParameter parameter in tableFunction.Arguments)
                {
                    if (SearchTableFunctionParameter(parameter, node))
                    {
                        nodePath.Push(new NodeEntry(parameter, NodeType.TableFunctionParameter));
                        return true;
                    }
                }

                // check return
                if (SearchTableFunctionReturn(tableFunction.Return, node))
                {
                    nodePath.Push(new NodeEntry(tableFunction.Return, NodeType.TableFunctionReturn));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Helper to search through an Object Model Table class
        /// </summary>
        private static bool SearchTableFunctionParameter(LannoTo.CodeGenerator.Linq.ITableFunctionParameter parameter, INode node)
        {
            return ((object)node == (object)parameter);
        }

        /// <summary>
        /// Helper to search through an Object Model Table class
        /// </summary>
        private static bool SearchTableFunctionReturn(LannoTo.CodeGenerator.Linq.ITableFunctionReturn tableFunctionReturn, INode node)
        {
            return ((object)node == (object)tableFunctionReturn);
        }

        /// <summary>
        /// Helper to search through an Object Model type class
        /// </summary>
        private bool SearchType(LannoTo.CodeGenerator.Linq.IType type, INode node, Stack<NodeEntry> nodePath)
        {
            if (type != null)
            {
                if ((object)node == (object)type)
                    return true;

                // Search associations
                foreach (LannoTo.CodeGenerator.Linq.IAssociation assoc in type.Associations)
                {
                    // Associations, then columns, then subtypes are checked; associations and
                    // columns are leaves compared by reference only.
                    if (SearchAssociation(assoc, node))
                    {
                        nodePath.Push(new NodeEntry(assoc, NodeType.Association));
                        return true;
                    }
                }

                // Search columns
                foreach (LannoTo.CodeGenerator.Linq.IColumn column in type.Columns)
                {
                    if (SearchColumn(column, node))
                    {
                        nodePath.Push(new NodeEntry(column, NodeType.Column));
                        return true;
                    }
                }

                // check inheritance
                foreach (LannoTo.CodeGenerator.Linq.IType subtype in type.SubTypes)
                {
                    // Each inheritance level pushes one Type entry. Example: a column on a direct
                    // subtype of a table's type yields Type, Type, Column below the Table entry.
                    if (SearchType(subtype, node, nodePath))
                    {
                        nodePath.Push(new NodeEntry(subtype, NodeType.Type));
                        return true;
                    }
                }
            }
            return false;
        }

        // Traversal methods


        // Find the top level node
        private IObject TraverseDatabase(Stack<NodeEntry> nodePath)
        {
            // An empty remainder means the database node itself was requested, which maps to the
            // whole data context.
            if (nodePath.Count == 0)
                return dataContext;

            NodeEntry node = nodePath.Pop();
            switch (node.NodeType)
            {
                case NodeType.Table:
                LannoTo.CodeGenerator.Linq.ITable table = node.Node as LannoTo.CodeGenerator.Linq.ITable;
                // The table is mapped through its type's name to a data class, because the table
                // level has no designer object of its own.
                IDataClass tableClass = FindDataClass(table.Type);

                return TraverseDataClass(tableClass, nodePath);
                
                case NodeType.Function:
                LannoTo.CodeGenerator.Linq.IFunction function = node.Node as LannoTo.CodeGenerator.ObjectModel.Function;
                // Functions map to a non-default method of the data context, matched by name in
                // FindRelatedMethod.
                IMethod funcMethod = FindRelatedMethod(function);

                return TraverseRelatedMethod(funcMethod, nodePath);
                case NodeType.Connection:
                    // Nothing is searched beneath the connection, so its entry is always the last
                    // one on the stack.
                    return dataContext.Connection;

                default:
                    // SearchDatabase pushes only Function, Table and Connection entries directly
                    // below the root, so other tags do not appear here.
                    return null;
            }
        }

        // Look for DataClass then find match
        private IObject TraverseDataClass(IDataClass dataClass, Stack<NodeEntry> nodePath)
        {
            // When no entries remain the table's data class is the answer; a null class ends the
            // walk with null.
            if (dataClass == null || nodePath.Count == 0)
                return dataClass;

            NodeEntry node = nodePath.Pop();
            switch (node.NodeType)
            {
                case NodeType.InsertFunction:
                case NodeType.UpdateFunction:
                case NodeType.DeleteFunction:
                    // Insert, update and delete table functions resolve to the data class's
                    // default method of the matching kind rather than by name.
                    IMethod dcMethod = FindDefaultRelatedMethod(dataClass, node.NodeType);
                    return TraverseRelatedMethod(dcMethod, nodePath);
                case NodeType.Type:
                    // This Type entry is the table's own type, already resolved to dataClass, so
                    // it is consumed without a new lookup.
                    return TraverseType(dataClass, nodePath);
                case NodeType.TableFunctionParameter:
                case NodeType.TableFunctionReturn:
                default:
                    return null;
            }
        }

        // Look for related method then find match
        // On Method
        private IObject TraverseRelatedMethod(IMethod method, Stack<NodeEntry> nodePath)
        {
            // When no entries remain the method itself is the answer; a null method ends the walk
            // with null.
            if (method == null || nodePath.Count == 0)
                return method;

            NodeEntry node = nodePath.Pop();
            switch (node.NodeType)
            {
                case NodeType.Parameter:
                    // Parameters and returns resolve to their owning method rather than to a
                    // separate designer object.
                    return method;
                case NodeType.Return:
                    return method;
                case NodeType.Type:
                    LannoTo.CodeGenerator.ObjectModel.Type type = node.Node as LannoTo.CodeGenerator.ObjectModel.Type;
                    IDataClass dcType = FindDataClass(type);
                    // A function type switches the walk to the data class named by that type.
                    return TraverseType(dcType, nodePath);
                default:
                    return null;
            }
        }

        // On DataClass
        private IObject TraverseType(IDataClass dataClass, Stack<NodeEntry> nodePath)
        {
            // When no entries remain the class itself is the answer; a null class ends the walk
            // with null.
            if (dataClass == null || nodePath.Count == 0)
                return dataClass;

            NodeEntry node = nodePath.Pop();
            switch (node.NodeType)
            {
                case NodeType.Type:
                    LannoTo.CodeGenerator.ObjectModel.Type type = node.Node as LannoTo.CodeGenerator.ObjectModel.Type;
                    IDataClass dcType = FindDataClass(type);
                    // A Type entry popped here comes from a subtype search, so the walk
                    // re-resolves by the subtype's name and continues in that derived data class.
                    return TraverseType(dcType, nodePath);
                case NodeType.Association:
                    LannoTo.CodeGenerator.ObjectModel.Association association = node.Node as LannoTo.CodeGenerator.ObjectModel.Association;
                    // The association is looked up between the current class and the class named
                    // by the association's Type, in either direction.
                    IDataClass assType = FindDataClass(association.Type);
                    return FindAssociation(dataClass, assType, association);
                case NodeType.Column:
                    LannoTo.CodeGenerator.Linq.IColumn column = node.Node as LannoTo.CodeGenerator.Linq.IColumn;
                    // Columns map to the member property with the same name, compared with
                    // StringUtil.EqualValue.
                    return FindMemberProperty(dataClass, column.Name);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Generic function to find a type in the data context
        /// </summary>
        private IDataClass FindDataClass(LannoTo.CodeGenerator.Linq.IType type)
        {
            // A null type gives null without a name lookup.
            if (type != null)
                return FindDataClass(type.Name);
            return null;
        }

        /// <summary>
        /// Generic function to find a type in the data context by name
        /// </summary>
        private IDataClass FindDataClass(string name)
        {
            // The lookup is by name only, so two code generator types with equal names resolve to
            // the same data class.
            IDataClass result = TranslatorUtils.FindDataClass(this.dataContext, name);
            return result;
        }

        /// <summary>
        /// Find property in type corresponding to given name
        /// </summary>
        private static IObject FindMemberProperty(IDataClass dataClass, string name)
        {
            if (dataClass != null)
            {
                // The first property whose name matches is returned; no match or a null class
                // gives null.
                foreach (IMemberProperty property in dataClass.Properties.Items)
                {
                    if (StringUtil.EqualValue(((IObject)property).Name(), name))
                    {
                        return property;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Return the related code function in this database for the given OM Procedure
        /// </summary>
        private IMethod FindRelatedMethod(LannoTo.CodeGenerator.Linq.IFunction function)
        {
            if (function != null)
            {
                // Three filters apply in order: default methods are skipped, the method must be a
                // stored procedure whose name equals function.Method, and its DBSProcName must
                // equal function.Name. The first method passing all three is returned.
                foreach (IMethod method in this.dataContext.Methods.Items)
                {
                    // Skip defaults
                    if (method.IsDefault())
                        continue;
                    // Don't associate non-stored procedures here
                    if (!method.IsStoredProcedure() || !StringUtil.EqualValue(((IObject)method).Name(), function.Method))
                        continue;
                    // Compare data names
                    if (StringUtil.EqualValue(method.DBSProcName(), function.Name))
                        return method;
                }
            }
            return null;
        }

        /// <summary>
        /// Find Association corresponding to the name and type specified
        /// </summary>
        private static IObject FindAssociation(IDataClass dataClass, IDataClass targetClass, LannoTo.CodeGenerator.Linq.IAssociation assoc)
        {
            if (dataClass != null && targetClass != null && assoc != null)
            {
                // Associations from dataClass to targetClass are tried first, then those from
                // targetClass back to dataClass, so a name found in both directions resolves to
                // the first direction.
                foreach (LannoTo.ORDesigner.Extensibility.IAssociation a in dataClass.AssociationsToChild(targetClass))
                {
                    if (StringUtil.EqualValue(a.Name(), assoc.Name))
                    {
                        return a;
                    }
                }

                foreach (LannoTo.ORDesigner.Extensibility.IAssociation a in targetClass.AssociationsToChild(dataClass))
                {
                    if (StringUtil.EqualValue(a.Name(), assoc.Name))
                    {
                        return a;
                    }
                }
            }

            // Any null argument, or no association with a matching name, gives null.
            return null;
        }

        /// <summary>
        /// Find first default method having type specified
        /// </summary>
        private static IMethod FindDefaultRelatedMethod(IDataClass dataClass, NodeType nodeType)
        {
            if (dataClass != null)
            {
                RelatedMethodType methodType;
                // Only the three table function tags map to a related method kind; any other tag
                // returns null before the loop.
                switch (nodeType)
                {
                    case NodeType.InsertFunction:
                        methodType = RelatedMethodType.InsertMethod;
                        break;
                    case NodeType.UpdateFunction:
                        methodType = RelatedMethodType.UpdateMethod;
                        break;
                    case NodeType.DeleteFunction:
                        methodType = RelatedMethodType.DeleteMethod;
                        break;
                    default:
                        return null;
                }

                // Returns the first default method of that kind in the class's own method list,
                // ignoring names.
                foreach (IMethod method in dataClass.Methods.Items)
                {
                    if (method.IsDefault() && method.MethodType() == methodType)
                        return method;
                }
            }
            return null;
        }
    }
}
