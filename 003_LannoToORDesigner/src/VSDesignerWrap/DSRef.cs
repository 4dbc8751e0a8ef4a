using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LannoTo.ORDesigner.CodeGenerator;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.VSDesigner.Data;
using LannoTo.VSDesigner.Data.VS;
using AData = LannoTo.VSDesigner.Data.VS;

namespace LannoTo.ORDesigner.VSDesignerWrap
{
	/// <summary>
	///   This is an innocent wrapper of an aggregated <see cref="AData::DSRef" /> instance.<br />
	///   The usage of the class hides its internal implementation, and makes the external     <br />
	///   clients untouchable to breaking changes.
	/// </summary>
	internal class DSRef
		: IDisposable
	{
		/// <summary>
		/// Flags values combine: Any (15) is all four kinds, SchemaTypes (3) is Table | View,
		/// MethodTypes (12) is StoredProcedure | Function.
		/// </summary>
		[Flags]
		public enum DatabaseObject
		{
			/// <summary>Match any type</summary>
			Any = 15,
			Function = 8,
			/// <summary>Methods</summary>
			MethodTypes = 12,
			SchemaTypes = 3,
			StoredProcedure = 4,
			Table = 1,
			View = 2,
		}

		/// <summary>
		/// Bit masks tested against DSRefNode.Type with a bitwise AND, so one node may match
		/// several of these.
		/// </summary>
		private const int DSRefTable = 0x200;
		private const int DSRefTrigger = 0x1000;
		private const int DSRefStoredProcedure = 0x2000;
		private const int DSRefView = 0x100000;
		private const int DSRefSynonym = 0x800000;
		private const int DSRefFunction = 0x1000000;

		private AData::DSRef theDSRef;

		public DSRef(IDataObject dataObject)
		{ this.theDSRef = new AData::DSRef(dataObject); }

		/// <summary>
		///   Check whether or not if the DSRef contains specific types.
		/// </summary>
		/// <param name="desiredTypes">The types are desired to check.</param>
		/// <param name="exclusive">
		///   If <c>true</c>, the method will return <c>false</c> when found one or many    <br />
		///   other types which does not contains in the <c>desiredTypes</c> parameter; If <br />
		///   <c>false</c>, the method will ignore the other types.
		/// </param>
		/// <returns>Whether or not the DSRef instance contains the <c>desiredTypes</c>.</returns>
		public bool ContainsTypes(DatabaseObject desiredTypes, bool exclusive)
		{
			// Maps the public DatabaseObject flags onto the DSRef type bits; for example Table |
			// View gives 0x200 | 0x100000 = 0x100200.
			int types = 0;

			if((desiredTypes & DatabaseObject.View) == DatabaseObject.View)
				types |= DSRefView;

			if((desiredTypes & DatabaseObject.Table) == DatabaseObject.Table)
				types |= DSRefTable;

			if((desiredTypes & DatabaseObject.StoredProcedure) == DatabaseObject.StoredProcedure)
				types |= DSRefStoredProcedure;

			if((desiredTypes & DatabaseObject.Function) == DatabaseObject.Function)
				types |= DSRefFunction;

			return ContainsTypes(this.theDSRef.GetRootNode(), types, exclusive);
		}

		/// <summary>
		/// Walks the item nodes two levels below the root. Any aggregate function, synonym or
		/// trigger rejects the whole drop, and with exclusive set so does any item of another type.
		/// The result is true only when at least one matching item has a field or has no children
		/// at all.
		/// </summary>
		private static bool ContainsTypes(DSRefNode rootNode, int types, bool exclusive)
		{
			if(rootNode == null || rootNode.IsNil)
				return false;

			bool hasField = false;

			foreach(DSRefNode node in FindDSRefItemNodes(rootNode))
			{
				// OriginalIssue: If the synonyms has no underlying tables, it is a duplicated node of Tables.
				if(IsAggregateFunction(node) || IsSynonym(node))
					return false;

				if(IsType(node, types))
				{
					// An item with no children counts as having fields, so a procedure or function
					// with no column list still matches.
					if(node.FirstChild != null && !node.FirstChild.IsNil)
					{
						foreach(DSRefNode child in NodeChildren(node))
						{
							// OriginalIssue: The triggers also stored in the tables!
							if(IsTrigger(child))
								return false;

							if(DSRefType.IsField(child.Type))
								hasField = true;
						}
					}
					else
						hasField = true;
				}
				else if(exclusive)
					return false;
			}
			// Stays false when no item matched, including when the root has no grandchildren.
			return hasField;
		}

		/// <summary>
		/// Safe to call more than once; the field is cleared after the first call.
		/// </summary>
		public void Dispose()
		{
			if(this.theDSRef != null)
			{
				this.theDSRef.Dispose();
				this.theDSRef = null;
			}
		}

		/// <summary>
		/// Yields grandchildren of the root: the root holds database nodes and each database node
		/// holds the dropped items.
		/// </summary>
		private static IEnumerable<DSRefNode> FindDSRefItemNodes(DSRefNode rootNode)
		{
			foreach(DSRefNode node in NodeChildren(rootNode))
				foreach(DSRefNode child in NodeChildren(node))
					yield return child;
		}

		/// <summary>Reterive the precise type of the node.</summary>
		/// <param name="node">The node to be evaluated.</param>
		/// <returns>The precise type of the node or <c>int.MinValue</c> if it does not available.</returns>
		private static int GetPreciseType(DSRefNode node)
		{
			// A property key read from the node; when it is absent or not an Int32, the result is
			// int.MinValue, which never equals the aggregate value below.
			var UserDataFieldName = new Guid("39a5a7e7-513f-44a4-b79d-7652cd8962d9");
			var obj = node.GetProperty(ref UserDataFieldName);
			return obj is Int32 ? (Int32) obj : Int32.MinValue;
		}

		private static bool IsAggregateFunction(DSRefNode node)
		{
			if(!IsType(node, DSRefFunction))
				return false;

			// A function whose precise type equals 531 is treated as an aggregate and rejected by
			// both the check and the parser.
			var AggregateFormatPrecision = 531;
			var preciseType = GetPreciseType(node);
			return (preciseType == AggregateFormatPrecision);
		}

		public static bool IsSupported(IDataObject oleDataObject)
		{
			// Only the clipboard format name is checked here; the payload itself is not read.
			if(oleDataObject != null)
				foreach(string format in oleDataObject.GetFormats())
					if(format.Equals("CF_DSREF", StringComparison.Ordinal))
						return true;

			return false;
		}

		private static bool IsSynonym(DSRefNode node)
		{
			return IsType(node, DSRefSynonym);
		}

		private static bool IsTrigger(DSRefNode node)
		{
			return IsType(node, DSRefTrigger);
		}

		private static bool IsType(DSRefNode node, Int32 types)
		{ return (node.Type & types) != 0; }

		private static IEnumerable<DSRefNode> NodeChildren(DSRefNode parentNode)
		{
			// Stops on an IsNil node, not on null, so FirstChild and NextSibling must return a nil
			// node rather than null at the end of the list.
			for(DSRefNode node = parentNode.FirstChild; !node.IsNil; node = node.NextSibling)
				yield return node;
		}

		public void Parse(IModelBuilder builder, DataClass dropOnto, IProgressFeedback progress)
		{ new DSRefParser().Parse(this.theDSRef, builder, dropOnto, progress); }

		private sealed class DSRefParser
		{
			private string designTimeCS;
			private string providerName;
			private string runTimeCS;

			/// <summary>Get all distinct column names of a table node.</summary>
			/// <param name="itemNode">A node with a valid <c>FirstChild</c>.</param>
			/// <returns>All distinct column names for the table or <c>null</c> while no columns found.</returns>
			private static IList<string> GetColumns(DSRefNode itemNode)
			{
				IList<string> columns = null;

				// check if table/view has at least one field(column)
				if((itemNode.FirstChild != null) && !itemNode.FirstChild.IsNil)
				{
					columns = new List<string>();

					foreach(DSRefNode child in NodeChildren(itemNode))
						if(DSRefType.IsField(child.Type))
							columns.Add(child.Name);
				}

				return columns;
			}

			/// <summary>
			/// Without both a design-time connection string and a provider name, the plain node
			/// name is used and no owner is added.
			/// </summary>
			private string GetIdentifier(DSRefNode tableNode, ItemType itemType)
			{
				string identifier = tableNode.Name;

				DbObjectType dbObjectType;
				switch(itemType)
				{
					case ItemType.Table: dbObjectType = DbObjectType.Table; break;
					case ItemType.View: dbObjectType = DbObjectType.View; break;
					case ItemType.StoredProcedure: dbObjectType = DbObjectType.StoredProcedure; break;
					case ItemType.Function: dbObjectType = DbObjectType.Function; break;
					default:  return identifier;
				}

				if(!String.IsNullOrEmpty(this.designTimeCS) && !String.IsNullOrEmpty(this.providerName))
				{
					var provider = SchemaServerUtil.CreateIManagedProviderInfo(this.designTimeCS, this.providerName);
                    identifier = tableNode.GetNameWithOwner(provider, dbObjectType);
				}

				return identifier;
			}

			public void Parse(AData::DSRef dsRef, IModelBuilder builder, DataClass dropOnto, IProgressFeedback progress)
			{
				var rootNode = dsRef.GetRootNode();

				if((rootNode != null) && !rootNode.IsNil && (rootNode.Type != 0))
				{
					var functionNodes = new List<DSRefNode>();

					foreach(DSRefNode node in NodeChildren(rootNode))
					{
						// Only children that are both a data source root and a database are
						// handled; anything else is skipped.
						if(!(DSRefType.IsDataSourceRoot(node.Type) && DSRefType.IsDatabase(node.Type)))
							continue;

						// if we can't make a connection to the selected database then
						//   there may be some permission problems
						//   so we need to get out of proccessing
						if(!this.ProcessDatabaseNode(node, builder))
							break;

						functionNodes.Clear();

						// The same index and count span both passes. Function nodes are counted in
						// the first pass and processed in the second, so the index can reach twice
						// the count; for example, with 4 items of which 2 are procedures, the last
						// report is 100 * 5 / 4 = 125. If a database node has no items, the count
						// is 0, but neither loop runs, so no division by zero happens.
						int index = 0;
						var items = NodeChildren(node);
						int count = items.Count();

						foreach(DSRefNode item in items)
						{
							if(progress != null)
								progress.SetProgress(100 * index / count);

							switch(DSRefUtil.GetSimpleDSRefType(item.Type))
							{
								case DSRefTable:
									ProcessItemNode(item, builder, ItemType.Table, null);
									break;

								case DSRefView:
									ProcessItemNode(item, builder, ItemType.View, null);
									break;

								// Procedures, functions and any other kinds are deferred, so every
								// table and view is added before methods are attached to dropOnto.
								default:
									functionNodes.Add(item);
									break;
							}
							index++;
						}

						foreach(DSRefNode item in functionNodes)
						{
							if(progress != null)
								progress.SetProgress(100 * index / count);
							switch(DSRefUtil.GetSimpleDSRefType(item.Type))
							{
								case DSRefStoredProcedure:
									ProcessItemNode(item, builder, ItemType.StoredProcedure, dropOnto);
									break;

								case DSRefFunction:
									ProcessItemNode(item, builder, ItemType.Function, dropOnto);
									// Deferred nodes of any other type are ignored but still
									// advance the progress index.
									break;
							}
							index++;
						}
						if(progress != null)
							progress.SetProgress(100);
					}
				}
			}

			/// <summary>
			/// Stores the provider and both connection strings on the parser for GetIdentifier,
			/// then registers the connection with the builder. Returns false when the provider or
			/// runtime string is missing or the builder rejects the provider.
			/// </summary>
			private bool ProcessDatabaseNode(DSRefNode databaseNode, IModelBuilder builder)
			{
				if(databaseNode == null || builder == null)
					return false;

				string dsRefCS = databaseNode.Name;
				string dsRefProviderName = databaseNode.AdoNetProviderName;

				// Since Server Explorer is also using the same connection manager,
				// if a connection is selected in the Server Explorer, VStudio's connection 
				// manager will have it stored and return it with the call databaseNode.Name.
				var cm = new VsConnectionManager(Services.ServiceProvider);
				int index = cm.FindConnection(dsRefCS, dsRefProviderName);
				System.Data.IDbConnection conn = null;
				Microsoft.VisualStudio.Data.Interop.IVsDataConnection lockedConn = null;
				// A negative index means the connection manager does not know this connection; the
				// node name is then used as the connection string and no live connection is read.
				if(index >= 0)
				{
					dsRefCS = cm.GetConnectionString(index);

					// Get the life connection
					object projectConn = null;
					var project = cm.GetConnectionHierarchy(index) as Microsoft.VisualStudio.Shell.Interop.IVsProjectDataConnection;
					if(project != null)
					{
						project.GetProjectSqlConnection(out projectConn);
						if(projectConn is Microsoft.VisualStudio.Data.Interop.IVsDataConnection)
						{
							// Only an IDbConnection from the project's data connection is used to
							// query the server version.
							object connection = ((Microsoft.VisualStudio.Data.Interop.IVsDataConnection) projectConn).GetLockedProviderObject(10);
							// A null object means the lock was not taken, so there is nothing to unlock.
							if(connection != null)
								lockedConn = (Microsoft.VisualStudio.Data.Interop.IVsDataConnection) projectConn;
							conn = connection as System.Data.IDbConnection;
						}
					}
				}

				this.providerName = dsRefProviderName;
				this.designTimeCS = ConnectionStringUtil.ToDesigntime(dsRefProviderName, dsRefCS);
				this.runTimeCS = ConnectionStringUtil.ToRuntime(dsRefProviderName, this.designTimeCS);
				// These checks come after the fields are assigned, so on failure the fields still
				// hold the values from this database.
				if(string.IsNullOrEmpty(this.providerName))
					return ReleaseLock(lockedConn);
				if(!builder.IsAcceptableProvider(dsRefProviderName))
					return ReleaseLock(lockedConn);
				if(string.IsNullOrEmpty(this.runTimeCS))
					return ReleaseLock(lockedConn);

				// If this is a web app then check if connection string is local
				if(MyProjectUtil.IsInProject)
				{
					string cs = ConnectionStringUtil.ConvertLocalConnection(dsRefProviderName, this.runTimeCS);
					if(cs != null)
						this.runTimeCS = cs;
				}

				// Get the version number from the object
				int connectionVersion = 0;
				if(conn != null)
					try
					{
						// The prior state is saved so that a connection that was already open is
						// left open.
						var cur = conn.State;
						if(conn.State != System.Data.ConnectionState.Open)
							conn.Open();
						var cmd = conn.CreateCommand();
						// "8.00.1038"
						cmd.CommandText = "SELECT SERVERPROPERTY('ProductVersion')";
						string version = cmd.ExecuteScalar() as string;
						if(version != null)
						{
							int dotIndex = version.IndexOf('.');
							if(dotIndex > 0)
							{
								string major = version.Substring(0, dotIndex);
								connectionVersion = Convert.ToInt32(major);
							}
						}
						if(cur != System.Data.ConnectionState.Open)
							conn.Close();
					}
					catch { }
				ReleaseLock(lockedConn);
				return builder.SetConnection(dsRefProviderName, this.runTimeCS, connectionVersion);
			}

			/// <summary>Unlocks the provider object if one was locked; always returns false.</summary>
			private static bool ReleaseLock(Microsoft.VisualStudio.Data.Interop.IVsDataConnection lockedConn)
			{
				if(lockedConn != null)
					lockedConn.UnlockProviderObject();
				return false;
			}

			/// <summary>Parse a single Item<br /> Allowed <see cref="ItemType" />s instead of arbitary types.</summary>
			/// <param name="itemNode">A Item node, "Table", "View", "StoredProcedure" or "Function".</param>
			/// <param name="builder">An valid object.</param>
			/// <param name="itemType">A valid value.</param>
			/// <param name="dropOnto">The target <see cref="DataClass" /> whether or not to add the <paramref name="itemNode" />.</param>
			private void ProcessItemNode(DSRefNode itemNode, IModelBuilder builder, ItemType itemType, DataClass dropOnto)
			{
				if(itemNode != null && builder != null)
				{
					// GetColumns returns null when there are no children, so such items are still
					// added; only an item whose children include no field is skipped.
					if(IsAggregateFunction(itemNode))
						// Don't handle aggregate functions
						return;

					var columns = GetColumns(itemNode);

					if(columns != null && columns.Count == 0)
						// Don't handle tables without columns
						return;

					var identifier = GetIdentifier(itemNode, itemType);

					// When dropOnto is set, the item becomes a method on that class instead of a
					// new model item.
					if(dropOnto != null)
						builder.AddRelatedMethod(dropOnto.Name, identifier, columns);
					else
						builder.AddItem(itemType, identifier, columns);
				}
			}
		}
	}
}
