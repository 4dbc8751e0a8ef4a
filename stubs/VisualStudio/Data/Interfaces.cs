// Stand-in for Visual Studio's data designer extensibility framework (DDEX):
// Microsoft.VisualStudio.Data, .Data.Core, .Data.Services, .Data.Services.SupportEntities.
// The interfaces the designer calls; DataConnection.cs and Schema.cs implement them over ADO.NET.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Data
{
    public static class DataProtection
    {
        public static string EncryptString(string value)
        {
            return Services.DataProtection.EncryptString(value);
        }

        public static string DecryptString(string value)
        {
            return Services.DataProtection.DecryptString(value);
        }
    }
}

namespace Microsoft.VisualStudio.Data.Core
{
    public interface IVsDataProvider
    {
        Guid Guid { get; }
        string Name { get; }
        object GetProperty(string name);
        T TryCreateObject<T>(Guid source);
    }

    [System.Runtime.InteropServices.Guid("6b6c3f0e-3c1a-4c39-9d4f-2f0f6a8e1a01")]
    public interface IVsDataProviderManager
    {
        IDictionary<Guid, IVsDataProvider> Providers { get; }
    }
}

namespace Microsoft.VisualStudio.Data.Services
{
    public enum DataConnectionState
    {
        Closed = 0,
        Open = 1,
        Broken = 2
    }

    [Flags]
    public enum DataObjectIdentifierFormat
    {
        None = 0,
        WithQuotes = 1,
        ForDisplay = 2
    }

    /// <summary>Connection strings in their protected form, as data connections hand them out.</summary>
    public static class DataProtection
    {
        public static string EncryptString(string value)
        {
            // EncryptString in this stub only Base64-encodes the UTF-8 bytes, so the result
            // decodes back with no key and no user scope. The Visual Studio DataProtection class
            // encrypts the string instead.
            return value == null ? null : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
        }

        public static string DecryptString(string value)
        {
            // DecryptString in this stub only reverses the Base64 encoding of EncryptString above.
            // Text that is not Base64 throws FormatException from Convert.FromBase64String. The
            // Visual Studio class decrypts the string instead.
            return value == null ? null : System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }

    public interface IVsDataConnection : IServiceProvider, IDisposable
    {
        Guid Provider { get; }
        DataConnectionState State { get; }
        string EncryptedConnectionString { get; }
        bool IsLocked { get; }
        void Open();
        void Close();
        bool EnsureConnected();
        object GetLockedProviderObject(int timeout);
        void UnlockProviderObject();
    }

    [System.Runtime.InteropServices.Guid("6b6c3f0e-3c1a-4c39-9d4f-2f0f6a8e1a02")]
    public interface IVsDataConnectionManager
    {
        IVsDataConnection GetConnection(Guid provider, string connectionString, bool encrypted);
    }

    public interface IVsDataObjectIdentifier
    {
        int Count { get; }
        object this[int index] { get; }
        object[] ToArray();
        string ToString(DataObjectIdentifierFormat format);
    }

    public interface IVsDataObjectType
    {
        string Name { get; }
    }

    public interface IVsDataMappedObjectType
    {
        string Name { get; }
        IList<IVsDataObjectType> UnderlyingTypes { get; }
    }

    public interface IVsDataObject
    {
        IVsDataObjectIdentifier Identifier { get; }
        IVsDataObjectType Type { get; }
        IDictionary<string, object> Properties { get; }
    }

    public interface IVsDataMappedObject
    {
        string Name { get; }
        IDictionary<string, object> Properties { get; }
        IVsDataObject UnderlyingObject { get; }
        IVsDataMappedObjectSelector Selector { get; }
    }

    public interface IVsDataMappedObjectSelector
    {
        IList<T> SelectMappedObjects<T>(object[] restrictions, bool requery) where T : IVsDataMappedObject;
        bool SupportsType<T>() where T : IVsDataMappedObject;
        bool SupportsType<T>(string typeName) where T : IVsDataMappedObject;
    }

    public interface IVsDataObjectSupportModel
    {
        IDictionary<string, IVsDataMappedObjectType> MappedTypes { get; }
    }

    public interface IVsDataObjectStore
    {
        void InvalidateObjects(string typeName);
    }

    /// <summary>Names the mapped object type(s) a mapped interface stands for.</summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class DataMappedObjectTypeAttribute : Attribute
    {
        public DataMappedObjectTypeAttribute(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; private set; }
    }

    public class DataObjectEventArgs : EventArgs
    {
        public DataObjectEventArgs(string typeName, object[] identifier)
        {
            TypeName = typeName;
            Identifier = identifier;
        }

        public string TypeName { get; private set; }
        public object[] Identifier { get; private set; }
    }

    public class DataObjectAddedEventArgs : DataObjectEventArgs
    {
        public DataObjectAddedEventArgs(string typeName, object[] identifier) : base(typeName, identifier) { }
    }

    public class DataObjectChangedEventArgs : DataObjectEventArgs
    {
        public DataObjectChangedEventArgs(string typeName, object[] identifier) : base(typeName, identifier) { }
    }

    public class DataObjectDeletedEventArgs : DataObjectEventArgs
    {
        public DataObjectDeletedEventArgs(string typeName, object[] identifier) : base(typeName, identifier) { }
    }

    public interface IVsDataObjectChangeEvents
    {
        event EventHandler<DataObjectAddedEventArgs> ObjectAdded;
        event EventHandler<DataObjectChangedEventArgs> ObjectChanged;
        event EventHandler<DataObjectDeletedEventArgs> ObjectDeleted;
    }

    public delegate bool DataConnectionDialogFilterCallback(Guid source, Guid provider);

    public interface IVsDataConnectionDialog : IDisposable
    {
        string Title { get; set; }
        ICollection<Guid> AvailableSources { get; }
        Guid UnspecifiedSource { get; }
        bool CreateNewConnection { get; set; }
        bool SaveSelection { get; }
        Guid SelectedProvider { get; }
        string EncryptedConnectionString { get; }
        void AddSources(DataConnectionDialogFilterCallback filter);
        void LoadSourceSelection();
        void LoadProviderSelections();
        void LoadExistingConfiguration(Guid provider, string connectionString, bool encrypted);
        IVsDataConnection ShowDialog(bool connect);
        void SaveProviderSelections();
        void SaveSourceSelection();
    }

    [System.Runtime.InteropServices.Guid("6b6c3f0e-3c1a-4c39-9d4f-2f0f6a8e1a04")]
    public interface IVsDataConnectionDialogFactory
    {
        IVsDataConnectionDialog CreateConnectionDialog();
    }

    public interface IVsDataExplorerNode
    {
        void Refresh();
    }

    public interface IVsDataExplorerConnection
    {
        IVsDataConnection Connection { get; }
        IVsDataExplorerNode ConnectionNode { get; }
    }

    [System.Runtime.InteropServices.Guid("6b6c3f0e-3c1a-4c39-9d4f-2f0f6a8e1a03")]
    public interface IVsDataExplorerConnectionManager
    {
        IDictionary<string, IVsDataExplorerConnection> Connections { get; }
        IVsDataExplorerConnection AddConnection(string connectionName, Guid provider, string connectionString, bool encrypted);
        IVsDataExplorerConnection FindConnection(Guid provider, string connectionString, bool encrypted);
    }

    public interface IVsDataExplorerNodeSelection { }

    public interface IVsDataViewInfo { }

    public interface IVsDataViewIconInfo { }

    public interface IVsDataViewSelectionInfo { }

    public interface IVsDataMappedObjectSelection { }
}

namespace Microsoft.VisualStudio.Data.Services.SupportEntities
{
    public interface IVsDataConnectionProperties
    {
        object this[string key] { get; set; }
        bool ContainsKey(string key);
        void Parse(string connectionString);
        string ToSafeString();
    }

    public interface IVsDataConnectionEquivalencyComparer
    {
        bool AreEquivalent(string connectionString1, string connectionString2);
    }

    public interface IVsDataSourceInformation
    {
        object this[string propertyName] { get; }
        bool Contains(string propertyName);
    }

    public interface IVsDataObjectIdentifierConverter
    {
        string ConvertToString(string typeName, object[] identifier, DataObjectIdentifierFormat format);
        object[] ConvertToArray(string typeName, string identifier);
    }

    public interface IVsDataObjectMemberComparer
    {
        int Compare(string typeName, object[] identifier, int identifierPart, object value);
    }
}
