/*
 * Gives the translator typed access to model element values that are stored under Guid property
 * ids. Every getter calls Get<T>, which casts what GetProperty returns. Every setter calls Set<T>,
 * which hands the value to SetProperty under the same id. A getter and its setter share a name and
 * differ only in the extra value parameter, so obj.Name() reads and obj.Name("x") writes. The
 * receiver interface decides which domain class's id is used. A few helpers also search
 * associations and create or recognise stored procedures.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Data;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.CodeGenerator;

namespace LannoTo.ORDesigner.Translator
{
  internal static class OMExtensionMethods
  {
    /// <summary>
    /// The cast unboxes or converts the stored object. A stored value of another type throws
    /// InvalidCastException. A null stored value throws NullReferenceException when T is a value
    /// type such as bool, and is returned as null when T is string.
    /// </summary>
    public static T Get<T>( this IObject ithis, Guid g )
    {
      return (T) ithis.GetProperty(g);
    }

    /// <summary>
    /// T is inferred from the argument, so the setters below need no explicit type argument; no
    /// conversion or check happens before SetProperty.
    /// </summary>
    public static void Set<T>( this IObject ithis, Guid g, T value )
    {
      ithis.SetProperty(g, value);
    }

    /// <summary>
    /// These settings, connection and provider helpers take any IObject but use DesignConnection's
    /// property ids; nothing at compile time ties the receiver to a DesignConnection.
    /// </summary>
    public static string SettingsObjectName(this IObject ithis)
    {
      return ithis.Get<string>(DesignConnection.SettingsObjectNameDomainPropertyId);
    }
    public static void SettingsObjectName(this IObject ithis, string value)
    {
      ithis.Set(DesignConnection.SettingsObjectNameDomainPropertyId, value);
    }

    public static string SettingsPropertyName(this IObject ithis)
    {
      return ithis.Get<string>(DesignConnection.SettingsPropertyNameDomainPropertyId);
    }
    public static void SettingsPropertyName(this IObject ithis, string value)
    {
      ithis.Set(DesignConnection.SettingsPropertyNameDomainPropertyId, value);
    }

    /// <summary>
    /// The getter reads a bool, so an unset (null) stored value makes it throw rather than return
    /// false.
    /// </summary>
    public static bool ApplicationSettings(this IObject ithis)
    {
      return ithis.Get<bool>(DesignConnection.ApplicationSettingsDomainPropertyId);
    }
    public static void ApplicationSettings(this IObject ithis, bool value)
    {
      ithis.Set(DesignConnection.ApplicationSettingsDomainPropertyId, value);
    }

    /// <summary>
    /// ConnectionString and Provider return the stored strings exactly as held, with no trimming
    /// and no substitution for null.
    /// </summary>
    public static string ConnectionString(this IObject ithis)
    {
      return ithis.Get<string>(DesignConnection.ConnectionStringDomainPropertyId);
    }
    public static void ConnectionString(this IObject ithis, string value)
    {
      ithis.Set(DesignConnection.ConnectionStringDomainPropertyId, value);
    }

    public static string Provider(this IObject ithis)
    {
      return ithis.Get<string>(DesignConnection.ProviderDomainPropertyId);
    }
    public static void Provider(this IObject ithis, string value)
    {
      ithis.Set(DesignConnection.ProviderDomainPropertyId, value);
    }

    /// <summary>
    /// On IObject, AccessModifier and InheritanceModifier use Member's ids. The IDataContext and
    /// IDataClass overloads further down use DataContext's and DataClassBase's ids for values with
    /// the same names.
    /// </summary>
    public static MemberAttributes AccessModifier(this IObject ithis)
    {
      return ithis.Get<MemberAttributes>(Member.AccessModifierDomainPropertyId);
    }
    public static void AccessModifier(this IObject ithis, MemberAttributes value)
    {
      ithis.Set(Member.AccessModifierDomainPropertyId, value);
    }

    public static InheritanceModifier InheritanceModifier(this IObject ithis)
    {
      return ithis.Get<InheritanceModifier>(Member.InheritanceModifierDomainPropertyId);
    }
    public static void InheritanceModifier(this IObject ithis, InheritanceModifier value)
    {
      ithis.Set(Member.InheritanceModifierDomainPropertyId, value);
    }

    /// <summary>
    /// The compiler picks the overload whose receiver type matches best. An object typed as
    /// IAssociation therefore gets Association's Name, while the same object typed as IObject uses
    /// NamedElement's id.
    /// </summary>
    public static string Name(this IObject ithis)
    {
      return ithis.Get<string>(NamedElement.NameDomainPropertyId);
    }
    public static void Name(this IObject ithis, string value)
    {
      ithis.Set(NamedElement.NameDomainPropertyId, value);
    }


    /// <summary>
    /// The CodeDom MemberAttributes value is stored and returned unchanged, without masking to the
    /// access bits.
    /// </summary>
    public static MemberAttributes AccessModifier(this IDataContext ithis)
    {
      return ithis.Get<MemberAttributes>(DataContext.AccessModifierDomainPropertyId);
    }
    public static void AccessModifier(this IDataContext ithis, MemberAttributes value)
    {
      ithis.Set(DataContext.AccessModifierDomainPropertyId, value);
    }

    public static InheritanceModifier InheritanceModifier(this IDataContext ithis)
    {
      return ithis.Get<InheritanceModifier>(DataContext.InheritanceModifierDomainPropertyId);
    }
    public static void InheritanceModifier(this IDataContext ithis, InheritanceModifier value)
    {
      ithis.Set(DataContext.InheritanceModifierDomainPropertyId, value);
    }

    public static SerializationMode SerializationMode(this IDataContext ithis)
    {
      return ithis.Get<SerializationMode>(DataContext.SerializationDomainPropertyId);
    }
    public static void SerializationMode(this IDataContext ithis, SerializationMode value)
    {
      ithis.Set(DataContext.SerializationDomainPropertyId, value);
    }

    /// <summary>
    /// DatabaseName, EntityNamespace and ContextNamespace are plain strings on the data context,
    /// read and written without validation.
    /// </summary>
    public static string DatabaseName(this IDataContext ithis)
    {
      return ithis.Get<string>(DataContext.DatabaseNameDomainPropertyId);
    }
    public static void DatabaseName(this IDataContext ithis, string value)
    {
      ithis.Set(DataContext.DatabaseNameDomainPropertyId, value);
    }

    public static string EntityNamespace(this IDataContext ithis)
    {
      return ithis.Get<string>(DataContext.EntityNamespaceDomainPropertyId);
    }
    public static void EntityNamespace(this IDataContext ithis, string value)
    {
      ithis.Set(DataContext.EntityNamespaceDomainPropertyId, value);
    }

    public static string ContextNamespace(this IDataContext ithis)
    {
      return ithis.Get<string>(DataContext.ContextNamespaceDomainPropertyId);
    }
    public static void ContextNamespace(this IDataContext ithis, string value)
    {
      ithis.Set(DataContext.ContextNamespaceDomainPropertyId, value);
    }

    /// <summary>
    /// All IDataClass helpers use DataClassBase's ids, so they serve any data class object exposed
    /// through IDataClass.
    /// </summary>
    public static string MemberName(this IDataClass ithis)
    {
      return ithis.Get<string>(DataClassBase.MemberNameDomainPropertyId);
    }
    public static void MemberName(this IDataClass ithis, string value)
    {
      ithis.Set(DataClassBase.MemberNameDomainPropertyId, value);
    }

    public static MemberAttributes AccessModifier(this IDataClass ithis)
    {
      return ithis.Get<MemberAttributes>(DataClassBase.AccessModifierDomainPropertyId);
    }
    public static void AccessModifier(this IDataClass ithis, MemberAttributes value)
    {
      ithis.Set(DataClassBase.AccessModifierDomainPropertyId, value);
    }

    public static InheritanceModifier InheritanceModifier(this IDataClass ithis)
    {
      return ithis.Get<InheritanceModifier>(DataClassBase.InheritanceModifierDomainPropertyId);
    }
    public static void InheritanceModifier(this IDataClass ithis, InheritanceModifier value)
    {
      ithis.Set(DataClassBase.InheritanceModifierDomainPropertyId, value);
    }

    /// <summary>
    /// Uses the Inheritance class's own name id rather than NamedElement's.
    /// </summary>
    public static string Name( this IInheritance ithis)
    {
      return ithis.Get<string>(Inheritance.NameDomainPropertyId);
    }

    public static void Name(this IInheritance ithis, string value)
    {
      ithis.Set(Inheritance.NameDomainPropertyId, value);
    }


    /// <summary>
    /// DiscriminatorColumn and DiscriminatorValue are kept as strings exactly as given; nothing
    /// here checks that the column exists or that values are unique.
    /// </summary>
    public static string DiscriminatorColumn(this IDataClass ithis)
    {
      return ithis.Get<string>(DataClassBase.DiscriminatorColumnDomainPropertyId);
    }
    public static void DiscriminatorColumn(this IDataClass ithis, string value)
    {
      ithis.Set(DataClassBase.DiscriminatorColumnDomainPropertyId, value);
    }

    public static string DiscriminatorValue(this IDataClass ithis)
    {
      return ithis.Get<string>(DataClassBase.DiscriminatorValueDomainPropertyId);
    }
    public static void DiscriminatorValue(this IDataClass ithis, string value)
    {
      ithis.Set(DataClassBase.DiscriminatorValueDomainPropertyId, value);
    }

    public static bool IsEntityClass(this IDataClass ithis)
    {
      return ithis.Get<bool>(DataClassBase.IsEntityClassDomainPropertyId);
    }
    public static void IsEntityClass(this IDataClass ithis, bool value)
    {
      ithis.Set(DataClassBase.IsEntityClassDomainPropertyId, value);
    }

    /// <summary>
    /// Setting IsInheritanceDefault on one class does not clear it on any other class.
    /// </summary>
    public static bool IsInheritanceDefault(this IDataClass ithis)
    {
      return ithis.Get<bool>(DataClassBase.IsInheritanceDefaultDomainPropertyId);
    }
    public static void IsInheritanceDefault(this IDataClass ithis, bool value)
    {
      ithis.Set(DataClassBase.IsInheritanceDefaultDomainPropertyId, value);
    }

    /// <summary>
    /// The class-level Source uses DataClassBase's id; IMemberProperty has its own Source helper
    /// with MemberProperty's id.
    /// </summary>
    public static string Source(this IDataClass ithis)
    {
      return ithis.Get<string>(DataClassBase.SourceDomainPropertyId);
    }
    public static void Source(this IDataClass ithis, string value)
    {
      ithis.Set(DataClassBase.SourceDomainPropertyId, value);
    }


    /// <summary>
    /// Lazily yields items from ChildClasses whose Child reference equals toMe; the object casts
    /// force reference comparison and skip any == operator. Nothing runs until the result is enumerated.
    /// </summary>
    public static IEnumerable<IAssociation> AssociationsToChild( this IDataClass ithis, IDataClass toMe)
    {
        // ChildClasses.Items is read when enumeration starts, so each new enumeration of the
        // result sees the collection as it is at that time; a class with no matching child yields
        // an empty sequence.
        foreach (IAssociation v in ithis.ChildClasses.Items)
        {
            // Example: with associations A1 and A2 where only A1's Child is toMe, the result is
            // just A1. A null toMe matches associations whose Child is null.
            if ((object)v.Child == (object)toMe )
                yield return v;
        }
    }

    public static bool Autogenerated(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.AutogeneratedDomainPropertyId);
    }
    public static void Autogenerated(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.AutogeneratedDomainPropertyId, value);
    }

    public static AutoSyncEnum Autosync(this IMemberProperty ithis)
    {
      return ithis.Get<AutoSyncEnum>(MemberProperty.AutoSyncDomainPropertyId);
    }
    public static void Autosync(this IMemberProperty ithis, AutoSyncEnum value)
    {
      ithis.Set(MemberProperty.AutoSyncDomainPropertyId, value);
    }


    public static bool DelayLoaded(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.DelayLoadedDomainPropertyId);
    }
    public static void DelayLoaded(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.DelayLoadedDomainPropertyId, value);
    }

    /// <summary>
    /// Each property flag is a bool under its own MemberProperty id; setting PrimaryKey, for
    /// example, leaves Nullable and ReadOnly as they were.
    /// </summary>
    public static bool PrimaryKey(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.PrimaryKeyDomainPropertyId);
    }
    public static void PrimaryKey(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.PrimaryKeyDomainPropertyId, value);
    }

    public static bool ReadOnly(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.ReadOnlyDomainPropertyId);
    }
    public static void ReadOnly(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.ReadOnlyDomainPropertyId, value);
    }

    public static bool Nullable(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.NullableDomainPropertyId);
    }
    public static void Nullable(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.NullableDomainPropertyId, value);
    }

    public static bool TimeStamp(this IMemberProperty ithis)
    {
      return ithis.Get<bool>(MemberProperty.TimeStampDomainPropertyId);
    }
    public static void TimeStamp(this IMemberProperty ithis, bool value)
    {
      ithis.Set(MemberProperty.TimeStampDomainPropertyId, value);
    }

    public static UpdateCheckEnum UpdateCheck(this IMemberProperty ithis)
    {
      return ithis.Get<UpdateCheckEnum>(MemberProperty.UpdateCheckDomainPropertyId);
    }
    public static void UpdateCheck(this IMemberProperty ithis, UpdateCheckEnum value)
    {
      ithis.Set(MemberProperty.UpdateCheckDomainPropertyId, value);
    }

    public static string Source(this IMemberProperty ithis)
    {
      return ithis.Get<string>(MemberProperty.SourceDomainPropertyId);
    }
    public static void Source(this IMemberProperty ithis, string value)
    {
      ithis.Set(MemberProperty.SourceDomainPropertyId, value);
    }

    /// <summary>
    /// ServerType and Type are separate strings; changing one does not update the other.
    /// </summary>
    public static string ServerType(this IMemberProperty ithis)
    {
      return ithis.Get<string>(MemberProperty.ServerTypeDomainPropertyId);
    }
    public static void ServerType(this IMemberProperty ithis, string value)
    {
      ithis.Set(MemberProperty.ServerTypeDomainPropertyId, value);
    }

    public static string Type(this IMemberProperty ithis)
    {
      return ithis.Get<string>(MemberProperty.TypeDomainPropertyId);
    }
    public static void Type(this IMemberProperty ithis, string value)
    {
      ithis.Set(MemberProperty.TypeDomainPropertyId, value);
    }


    /// <summary>
    /// MethodType, IsDefault and IsScalar use RelatedMethod's ids, while DBSProcName and IsFunction
    /// below use StoredProcedure's ids on the same IMethod receiver.
    /// </summary>
    public static RelatedMethodType MethodType(this IMethod ithis)
    {
      return ithis.Get<RelatedMethodType>(RelatedMethod.MethodTypeDomainPropertyId);
    }
    public static void MethodType(this IMethod ithis, RelatedMethodType value)
    {
      ithis.Set(RelatedMethod.MethodTypeDomainPropertyId, value);
    }

    public static bool IsDefault(this IMethod ithis)
    {
      return ithis.Get<bool>(RelatedMethod.IsDefaultDomainPropertyId);
    }
    public static void IsDefault(this IMethod ithis, bool value)
    {
      ithis.Set(RelatedMethod.IsDefaultDomainPropertyId, value);
    }

    public static bool IsScalar(this IMethod ithis)
    {
      return ithis.Get<bool>(RelatedMethod.IsScalarDomainPropertyId);
    }
    public static void IsScalar(this IMethod ithis, bool value)
    {
      ithis.Set(RelatedMethod.IsScalarDomainPropertyId, value);
    }

    public static string DBSProcName(this IMethod ithis)
    {
      return ithis.Get<string>(StoredProcedure.DBSProcNameDomainPropertyId);
    }
    public static void DBSProcName(this IMethod ithis, string value)
    {
      ithis.Set(StoredProcedure.DBSProcNameDomainPropertyId, value);
    }

    public static bool IsFunction(this IMethod ithis)
    {
      return ithis.Get<bool>(StoredProcedure.IsFunctionDomainPropertyId);
    }
    public static void IsFunction(this IMethod ithis, bool value)
    {
      ithis.Set(StoredProcedure.IsFunctionDomainPropertyId, value);
    }

    /// <summary>
    /// Parameter values use MethodParameter's ids; the CLR type, database name and database type
    /// are held as three separate strings.
    /// </summary>
    public static string CLRType(this IParameter ithis)
    {
      return ithis.Get<string>(MethodParameter.CLRTypeDomainPropertyId);
    }
    public static void CLRType(this IParameter ithis, string value)
    {
      ithis.Set(MethodParameter.CLRTypeDomainPropertyId, value);
    }

    public static string DBName(this IParameter ithis)
    {
      return ithis.Get<string>(MethodParameter.DBNameDomainPropertyId);
    }
    public static void DBName(this IParameter ithis, string value)
    {
      ithis.Set(MethodParameter.DBNameDomainPropertyId, value);
    }

    public static string DBType(this IParameter ithis)
    {
      return ithis.Get<string>(MethodParameter.DBTypeDomainPropertyId);
    }
    public static void DBType(this IParameter ithis, string value)
    {
      ithis.Set(MethodParameter.DBTypeDomainPropertyId, value);
    }

    /// <summary>
    /// Fully qualified because System.Data, imported above, also defines ParameterDirection, so the
    /// short name would be ambiguous.
    /// </summary>
    public static LannoTo.CodeGenerator.ParameterDirection Direction(this IParameter ithis)
    {
      return ithis.Get<LannoTo.CodeGenerator.ParameterDirection>(MethodParameter.DirectionDomainPropertyId);
    }
    public static void Direction(this IParameter ithis, LannoTo.CodeGenerator.ParameterDirection value)
    {
      ithis.Set(MethodParameter.DirectionDomainPropertyId, value);
    }

    public static PropertyVersion Version(this IParameter ithis)
    {
      return ithis.Get<PropertyVersion>(MethodParameter.VersionDomainPropertyId);
    }
    public static void Version(this IParameter ithis, PropertyVersion value)
    {
      ithis.Set(MethodParameter.VersionDomainPropertyId, value);
    }




    /// <summary>
    /// Association flags use Association's ids; DeleteRule stores a System.Data.Rule value.
    /// </summary>
    public static bool BiDirectional(this IAssociation ithis)
    {
      return ithis.Get<bool>(Association.BiDirectionalDomainPropertyId);
    }
    public static void BiDirectional(this IAssociation ithis, bool value)
    {
      ithis.Set(Association.BiDirectionalDomainPropertyId, value);
    }

    public static bool DeleteOnNull(this IAssociation ithis)
    {
      return ithis.Get<bool>(Association.DeleteOnNullDomainPropertyId);
    }
    public static void DeleteOnNull(this IAssociation ithis, bool value)
    {
      ithis.Set(Association.DeleteOnNullDomainPropertyId, value);
    }

    public static System.Data.Rule DeleteRule(this IAssociation ithis)
    {
      return ithis.Get<System.Data.Rule>(Association.DeleteRuleDomainPropertyId);
    }
    public static void DeleteRule(this IAssociation ithis, System.Data.Rule value)
    {
      ithis.Set(Association.DeleteRuleDomainPropertyId, value);
    }

    public static string Name(this IAssociation ithis)
    {
      return ithis.Get<string>(Association.NameDomainPropertyId);
    }
    public static void Name(this IAssociation ithis, string value)
    {
      ithis.Set(Association.NameDomainPropertyId, value);
    }

    /// <summary>
    /// CustomAttributesTypeConverter.ToDescriptiveString splits FKSource and FKTarget on commas and
    /// pairs entries by position; here each is stored as one string.
    /// </summary>
    public static string FKSource(this IAssociation ithis)
    {
      return ithis.Get<string>(Association.FKSourceDomainPropertyId);
    }
    public static void FKSource(this IAssociation ithis, string value)
    {
      ithis.Set(Association.FKSourceDomainPropertyId, value);
    }

    public static string FKTarget(this IAssociation ithis)
    {
      return ithis.Get<string>(Association.FKTargetDomainPropertyId);
    }
    public static void FKTarget(this IAssociation ithis, string value)
    {
      ithis.Set(Association.FKTargetDomainPropertyId, value);
    }

    /// <summary>
    /// Cardinality is only written here, under Association's cardinality id.
    /// </summary>
    public static void Cardinality(this IAssociation ithis, CardinalityEnum value)
    {
      ithis.Set(Association.CardinalityDomainPropertyId, value);
    }

    /// <summary>
    /// Creates the new method through CreateSubclass with StoredProcedure's class id; the as cast
    /// yields null rather than throwing if the result is not an IMethod.
    /// </summary>
    public static IMethod CreateStoredProcedure(this IObjectCollection<IMethod> ithis)
    {
        return ithis.CreateSubclass(StoredProcedure.DomainClassId) as IMethod;
    }

    /// <summary>
    /// Exact Guid equality through CompareTo; this tests the class id itself, not inheritance.
    /// </summary>
    public static bool IsStoredProcedure( this IMethod ithis )
    {
        return ithis.ClassId.CompareTo( StoredProcedure.DomainClassId ) == 0;
    }
  }
}
