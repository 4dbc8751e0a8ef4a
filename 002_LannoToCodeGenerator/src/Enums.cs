namespace LannoTo.CodeGenerator
{
    /// <summary>
    /// Access level of a generated class or member; None and NotSpecified both mean unset.
    /// </summary>
    public enum AccessModifier
    {
        Public,
        Internal,
        Private,
        Protected,
        ProtectedInternal,
        None,
        NotSpecified = None
    }

    public enum ClassModifier
    {
        None,
        MustInherit,
        NotInheritable
    }

    /// <summary>
    /// Inheritance modifier of a generated member; None and NotSpecified both mean unset.
    /// </summary>
    public enum MemberModifier
    {
        None,
        NotSpecified = None,
        New,
        NewVirtual,
        Override,
        Virtual
    }

    /// <summary>
    /// When a column's value is read back after a write (the LINQ to SQL values first);
    /// OnInsertAndUpdate is Always and OnSelect is Default.
    /// </summary>
    public enum AutoSync
    {
        Default,
        Always,
        Never,
        OnInsert,
        OnUpdate,
        OnInsertAndUpdate = Always,
        OnSelect = Default
    }

    public enum UpdateCheck
    {
        Always,
        Never,
        WhenChanged
    }

    /// <summary>
    /// Direction of a function parameter; InOut holds the bit of Out, Return and ReturnValue
    /// are the same value.
    /// </summary>
    public enum ParameterDirection
    {
        In = 0,
        Out = 1,
        InOut = 3,
        Return = 4,
        ReturnValue = Return
    }

    public enum Cardinality
    {
        Many,
        One
    }

    /// <summary>
    /// Where the generated context takes its connection string from: the string itself, the
    /// Web.config connection strings, or a settings file property.
    /// </summary>
    public enum ConnectionMode
    {
        NoSettings,
        ConnectionString = NoSettings,
        Explicit = NoSettings,
        AppSettings,
        ApplicationSettingsConfig = AppSettings,
        AppSettings_WebConfig = AppSettings,
        ApplicationSettings,
        AppSettings_Designer = ApplicationSettings
    }

    public enum SerializationMode
    {
        None,
        Unidirectional
    }

    /// <summary>
    /// Target framework of a model. Names of several versions are kept as aliases:
    /// the .deco group (LannoTo), the .l2s group (Linq2Sql) and the .nhib group (NHibernate).
    /// </summary>
    public enum Framework
    {
        LannoTo = 0,
        Deco = LannoTo,
        Ddex = LannoTo,
        Default40 = LannoTo,
        LannoToCS4 = LannoTo,
        Linq2 = LannoTo,
        LINQ = LannoTo,
        None = LannoTo,
        Linq2Sql = 1,
        LinqToSql = Linq2Sql,
        Dlinq = Linq2Sql,
        Linq = Linq2Sql,
        LINQ2SQL = Linq2Sql,
        Default = Linq2Sql,
        DotNet35 = Linq2Sql,
        LannoToLinqToSql = Linq2Sql,
        NHibernate = 2,
        NHibernate3 = NHibernate,
        NH = NHibernate,
        Hibernate = NHibernate,
        NHiberate = NHibernate,
        Nhibernate = NHibernate,
        LannoToNHibernate = NHibernate,
        Gateway = 3,
        EntityFramework = 4,
        Entity5 = 5,
        CVDynamics20 = 6
    }

    /// <summary>
    /// How the mapping is expressed: attributes in code, or an external mapping file.
    /// </summary>
    public enum MappingType
    {
        Attribute,
        Xml,
        Fluent,
        SQL,
        Hbm2NetMultilple
    }
}
