using System.ComponentModel;
using LannoTo.VSDesigner.Data.Schema;

namespace LannoTo.ORDesigner.UI.Explorer
{
    /// <summary>
    /// A database table as the property grid shows it when its explorer node is selected.
    /// </summary>
    [TypeDescriptionProvider(typeof(TableModelElementTypeDescriptionProvider))]
    class TableModelElement
    {
        internal TableModelElement(IDBSchemaTable table)
        {
            Name = table.Name;
            Schema = table.Schema;
            IsView = table.IsView;
        }

        public string Name { get; private set; }
        public string Schema { get; private set; }
        public bool IsView { get; private set; }
    }

    /// <summary>
    /// A database column as the property grid shows it when its explorer node is selected.
    /// </summary>
    class ColumnModelElement
    {
        internal ColumnModelElement(IDBSchemaColumn column, bool isKey)
        {
            Name = column.Name;
            NativeType = column.NativeType;
            IsNullable = column.IsNullable;
            IsPrimaryKey = isKey;
            Size = column.Size;
        }

        public string Name { get; private set; }
        public string NativeType { get; private set; }
        public bool IsNullable { get; private set; }
        public bool IsPrimaryKey { get; private set; }
        public int Size { get; private set; }
    }
}
