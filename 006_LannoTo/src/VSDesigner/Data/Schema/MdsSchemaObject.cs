/*
 * Presents data-services mapped objects as schema objects. Display, short and quoted names are
 * built from the object's identifier on first use and then cached. The short and quoted names also
 * pass through SQLOLEDB_Fixup, which uses the server's initial connection string.
 * MdsSchemaTable<C> adds columns and constraints built on demand from the underlying tabular
 * object, and views refuse constraints. The non-generic MdsSchemaTable fixes C to MdsSchemaColumn.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using LannoTo.VSDesigner.Common;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;
namespace LannoTo.VSDesigner.Data.Schema
{
	[DebuggerDisplay("{GetType().Name,nq} (Name = {Name})")]
	internal class MdsSchemaObject : IDBSchemaObject, INamedObject
	{
		/// <summary>
		/// This and the other name caches stay null until first read. Nothing in these classes
		/// resets them afterwards.
		/// </summary>
		private string displayName;

		private IVsDataMappedObject mdsObject;

		private string quotedShortName;

		private IMdsSchemaServer server;

		private string shortName;

		public string DisplayName
		{
			get
			{
				if (displayName == null)
				{
					displayName = Identifier.ToString(DataObjectIdentifierFormat.ForDisplay);
				}
				return displayName;
			}
		}

		public IVsDataObjectIdentifier Identifier => mdsObject.UnderlyingObject.Identifier;

		public IVsDataMappedObject MdsObject => mdsObject;

		public string Name
		{
			get
			{
				object name = mdsObject.Name;
				// If the mapped Name is null, the "Name" entry of the property bag is used
				// instead. A value that is not a string yields null.
				if (name == null)
				{
					((IDictionary<string, object>)mdsObject.Properties).TryGetValue("Name", out name);
				}
				return name as string;
			}
			set
			{
				throw new InvalidOperationException("Metadata object names are read-only");
			}
		}

		public virtual string QuotedShortName
		{
			get
			{
				if (quotedShortName == null)
				{
					// Keeps only the last two identifier parts. For example, {db, dbo, Orders}
					// becomes {dbo, Orders}; a single part is kept as it is, and an empty
					// identifier throws.
					object[] parts = Identifier.ToArray();
					int count = parts.Length;
					object[] shortParts;
					if (count >= 2)
					{
						shortParts = new object[2]
						{
							parts[count - 2],
							parts[count - 1]
						};
					}
					else
					{
						if (count != 1)
						{
							throw new InternalException("Identifier must have at least one part");
						}
						shortParts = new object[1]
						{
							parts[0]
						};
					}
					// The converter comes from the server's connection acting as a service
					// provider, and it applies that provider's own quoting rules.
					IVsDataObjectIdentifierConverter vsDataObjectIdentifierConverter = ((IServiceProvider)server.Connection).GetService(typeof(IVsDataObjectIdentifierConverter)) as IVsDataObjectIdentifierConverter;
					if (vsDataObjectIdentifierConverter == null)
					{
						throw new InternalException("Cannot get identifier converter");
					}
					quotedShortName = vsDataObjectIdentifierConverter.ConvertToString(mdsObject.UnderlyingObject.Type.Name, shortParts, DataObjectIdentifierFormat.WithQuotes);
					quotedShortName = SQLOLEDB_Fixup(server.ConfigurationContext.InitialConnectionString, quotedShortName);
				}
				return quotedShortName;
			}
		}

		public IMdsSchemaServer Server
		{
			[DebuggerStepThrough]
			get
			{
				return server;
			}
		}

		public virtual string ShortName
		{
			get
			{
				if (shortName == null)
				{
					object[] parts = Identifier.ToArray();
					int count = parts.Length;
					if (count >= 2)
					{
						// This is the unquoted form, so {db, dbo, Orders} gives "dbo.Orders".
						shortName = parts[count - 2].ToString() + "." + parts[count - 1].ToString();
					}
					else
					{
						if (count != 1)
						{
							throw new InternalException("Identifier must have at least one part");
						}
						shortName = parts[0].ToString();
					}
					shortName = SQLOLEDB_Fixup(server.ConfigurationContext.InitialConnectionString, shortName);
				}
				return shortName;
			}
		}

		public MdsSchemaObject(IMdsSchemaServer server, IVsDataMappedObject mdsObject)
		{
			if (server == null)
			{
				throw new ArgumentNullException("MdsSchemaServer is null");
			}
			if (mdsObject == null)
			{
				throw new ArgumentNullException("MetaDataMappedObject is null");
			}
			this.server = server;
			this.mdsObject = mdsObject;
		}

		public string IdentifierToString(IdentifierFormat format)
		{
			return IdentifierToString(server.ConfigurationContext.InitialConnectionString, Identifier, format);
		}

		public static string IdentifierToString(ConnectionString connectionString, IVsDataObjectIdentifier identifier, IdentifierFormat format)
		{
			if (connectionString == null)
			{
				throw new ArgumentNullException("connectionString");
			}
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}
			string name = ((format != IdentifierFormat.FullyQualified) ? identifier.ToString() : identifier.ToString());
			// The resulting name still goes through the OLE DB fix-up, so the format follows the
			// connection's provider.
			return SQLOLEDB_Fixup(connectionString, name);
		}

		public static string SQLOLEDB_Fixup(ConnectionString connectionString, string originalName)
		{
			string name = originalName;
			// The fix-up applies only to the managed OLE DB provider whose "provider" keyword,
			// converted to upper case, starts with the known SQL OLE DB provider name. Any other
			// connection gets the name back unchanged.
			if (StringUtil.EqualValue(connectionString.ProviderName, ManagedProviderNames.OleDb))
			{
				string provider = connectionString["provider"] as string;
				if (StringUtil.Empty(provider) || !provider.ToUpper(CultureInfo.InvariantCulture).StartsWith(KnownOleDbProviderNames.SQL_OLEDB))
				{
					return name;
				}
				if (StringUtil.NotEmpty(name) && name.EndsWith(";0]"))
				{
					// This removes the two characters before the closing bracket, so
					// "[dbo].[proc;0]" becomes "[dbo].[proc]".
					return name.Remove(name.Length - 3, 2);
				}
				if (StringUtil.NotEmpty(name) && name.EndsWith(";0"))
				{
					// An unquoted trailing ";0" is cut off, so "dbo.proc;0" becomes "dbo.proc".
					name = name.Substring(0, name.Length - 2);
				}
			}
			return name;
		}
	}
	internal class MdsSchemaTable<C> : MdsSchemaObject, IDBSchemaTable, IDBSchemaObject, INamedObject where C : IDBSchemaColumn
	{
		private IDBSchemaColumns columns;

		private MdsSchemaConstraints constraints;

		private readonly IVsDataTabularObject tabObject;

		public IDBSchemaColumns Columns
		{
			get
			{
				if (columns == null)
				{
					// Tables expose table columns, while other tabular objects use the general
					// column list. The cast selects which enumerable is passed to
					// MdsSchemaColumns.
					IVsDataTable table = tabObject as IVsDataTable;
					if (table != null)
					{
						columns = new MdsSchemaColumns<C>((IDBSchemaServer)base.Server, (IEnumerable<IVsDataTableColumn>)table.Columns);
					}
					else
					{
						columns = new MdsSchemaColumns<C>((IDBSchemaServer)base.Server, (IEnumerable<IVsDataColumn>)tabObject.Columns);
					}
				}
				return columns;
			}
		}

		public IDBSchemaConstraints Constraints
		{
			get
			{
				// A view throws before anything is cached, so every call on a view throws.
				if (tabObject is IVsDataView)
				{
					throw new InvalidOperationException("Views do not have constraints");
				}
				IVsDataTable table = tabObject as IVsDataTable;
				if (constraints == null)
				{
					bool uniqueKeysSupported = true;
					bool foreignKeysSupported = true;
					IList<IVsDataTableUniqueKey> uniqueKeys = null;
					// A key kind that the selector does not support is passed as null rather than
					// being queried.
					if (((IVsDataMappedObject)table).Selector.SupportsType<IVsDataTableUniqueKey>())
					{
						uniqueKeys = table.UniqueKeys;
					}
					else
					{
						uniqueKeysSupported = false;
					}
					IList<IVsDataTableForeignKey> foreignKeys = null;
					if (((IVsDataMappedObject)table).Selector.SupportsType<IVsDataTableForeignKey>())
					{
						foreignKeys = table.ForeignKeys;
					}
					else
					{
						foreignKeysSupported = false;
					}
					constraints = new MdsSchemaConstraints(this, uniqueKeys, foreignKeys);
					// Supported is turned off only when both key kinds are unsupported; if just
					// one is missing, the object keeps its default.
					if (!uniqueKeysSupported && !foreignKeysSupported)
					{
						constraints.Supported = false;
					}
				}
				return constraints;
			}
		}

		public bool IsView => tabObject is IVsDataView;

		public string Schema => tabObject.Schema;

		public MdsSchemaTable(IMdsSchemaServer server, IVsDataTabularObject tabObject)
			: base(server, tabObject)
		{
			// A typed reference is kept, because the base class stores the object only as an
			// IVsDataMappedObject.
			this.tabObject = tabObject;
		}
	}
	internal class MdsSchemaTable : MdsSchemaTable<MdsSchemaColumn>
	{
		public MdsSchemaTable(IMdsSchemaServer server, IVsDataTabularObject tabObject)
			: base(server, tabObject)
		{
		}
	}
}
