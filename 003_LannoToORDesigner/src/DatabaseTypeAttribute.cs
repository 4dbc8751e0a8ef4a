using System;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Marks a licensed type with the database it targets, which GetLicense checks against the
    /// registered database flags.
    /// </summary>
    class DatabaseTypeAttribute : Attribute
    {
        public DatabaseTypeAttribute(DatabaseType dbType)
        {
            this.DbType = dbType;
        }

        internal DatabaseType DbType
        {
            get;
            set;
        }
    }
}
