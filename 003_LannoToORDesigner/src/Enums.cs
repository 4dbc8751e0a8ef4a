/*
 * Public enumerations for model settings: auto-sync timing, association cardinality, database
 * kinds, diagram style, designer version, related-method kinds, serialization mode and
 * update-check policy.
 */
using System;

namespace LannoTo.ORDesigner
{
    public enum AutoSyncEnum
    {
        Never = 0,
        OnInsert = 1,
        OnUpdate = 2,
        Always = 3,
    }

    public enum CardinalityEnum
    {
        OneToMany = 0,
        OneToOne = 1,
        ManyToMany = 2,
        OneToZeroOrOne = 3,
        Unknown = 4,
    }

    /// <summary>
    /// Each DatabaseType member is its own power-of-two bit, so values combine; for example,
    /// SQL2005 | MySQL is 2 + 16 = 18.
    /// </summary>
    [Flags]
    public enum DatabaseType
    {
        SQL2000 = 1,
        SQL2005 = 2,
        Access = 4,
        SQLite = 8,
        MySQL = 16,
        Oracle = 32,
        PostgreSQL = 64,
        DB2 = 128,
        Firebird = 256,
    }

    public enum DiagramStyle
    {
        LinqToSQL = 0,
        EntityFramwork = 1,
    }

    public enum ORDesignerVersion
    {
        Normal = 0,
        Professional = 1,
        Enterprise = 2,
        Trival = 3,
        Free = 4,
    }

    [CLSCompliant(true)]
    public enum RelatedMethodType
    {
        None = 0,
        InsertMethod = 1,
        UpdateMethod = 2,
        DeleteMethod = 3,
        SelectMethod = 4,
        Any = 5,
        Query = 6,
        Command = 7,
    }

    public enum SerializationMode
    {
        None = 0,
        Unidirectional = 1,
    }

    public enum UpdateCheckEnum
    {
        Always = 0,
        WhenChanged = 1,
        Never = 2,
    }
}
