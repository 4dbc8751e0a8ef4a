using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.RelationalObjectModel;

namespace LannoTo.VSDesigner.Data.VS
{
    /// <summary>
    /// The Server Explorer drag payload of a data object (its "CF_DSREF" entry).
    /// </summary>
    internal class DSRef : LannoTo.VSDesigner.Data.DSRef
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.VS.DSRef";

        public DSRef(IDataObject dataObject)
            : base(CreateSource(Assemblies.VSDesigner, TypeName, new object[] { dataObject }))
        {
        }
    }

    /// <summary>
    /// A node of the payload: the root, a database (its name is the connection string), an item or a field.
    /// </summary>
    internal class DSRefNode : ReflectObject
    {
        private const string TypeName = "Microsoft.VSDesigner.Data.VS.DSRefNode";

        public DSRefNode(object source)
            : base(source)
        {
        }

        public bool IsNil
        {
            get { return (bool)GetPublicProperty("IsNil"); }
        }

        public int Type
        {
            get { return (int)GetPublicProperty("Type"); }
        }

        public string Name
        {
            get { return (string)GetPublicProperty("Name"); }
        }

        public string Owner
        {
            get { return (string)GetPublicProperty("Owner"); }
        }

        public string AdoNetProviderName
        {
            get { return (string)GetPublicProperty("AdoNetProviderName"); }
        }

        public DSRefNode FirstChild
        {
            get { return new DSRefNode(GetPublicProperty("FirstChild")); }
        }

        public DSRefNode NextSibling
        {
            get { return new DSRefNode(GetPublicProperty("NextSibling")); }
        }

        public object GetProperty(ref Guid guid)
        {
            return InvokePublicMethod("GetProperty", new object[] { guid });
        }

        /// <summary>
        /// The node's name qualified with its owner, as the provider writes an identifier of this kind of object.
        /// </summary>
        internal string GetNameWithOwner(IManagedProviderInfo provider, DbObjectType dbObjectType)
        {
            if (string.IsNullOrEmpty(Owner))
                return Name;
            Type mappedType = dbObjectType == DbObjectType.View ? typeof(IVsDataView)
                : dbObjectType == DbObjectType.StoredProcedure ? typeof(IVsDataStoredProcedure)
                : dbObjectType == DbObjectType.Function ? typeof(IVsDataScalarFunction)
                : typeof(IVsDataTable);
            return provider.IdConvertToString(mappedType, null, new object[] { null, Owner, Name });
        }
    }
}
