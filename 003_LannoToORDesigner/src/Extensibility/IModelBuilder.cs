/*
 * Contracts for building a model in code. The disposable builder adds items, associations,
 * inheritances and related methods, sets the connection, groups edits in transactions, and saves
 * or closes. IModelBuilderUI callbacks let a host answer the questions the builder raises, and
 * ItemType names the database object kinds an item can come from.
 */
using System;
using System.Collections.Generic;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface IModelBuilder : IDisposable
    {
        IDataContext ObjectModel
        {
            get;
        }

        IAssociation AddAssociation(IDataClass parent, IDataClass child);
        IInheritance AddInheritance(IDataClass parent, IDataClass child);
        void AddItem(ItemType type, string itemName, IList<string> columnNames);
        void AddRelatedMethod(string existingClassName, string itemName, IList<string> columnNames);
        ITransaction BeginTransaction(string transactionName);
        void Close();
        bool IsAcceptableProvider(string providerName);
        void Save();
        bool SetConnection(string providerName, string runtimeConnectionString, int version);

        IModelBuilderUI UI { get; set; }
    }

    public interface IModelBuilderUI
    {
        /// <summary>
        /// AcceptUnsupportedProvider
        /// </summary>
        /// <param name="providerName"></param>
        /// <returns>IsAccepteble</returns>
        bool AcceptUnsupportedProvider(string providerName);
        void DataMethodDoesNotMatchSchema();
        void NoSchemaInfo(string databaseObjectName);
        bool ShouldReplaceConnection(string oldConnection, string newConnection);
        /// <summary>
        /// The result is nullable, so a host can answer yes or no, or give no answer.
        /// </summary>
        Nullable<bool> ShouldStorePassword();

        void UnsupportedDatabaseObjectType();
    }

    public enum ItemType
    {
        Table = 0,
        View,
        StoredProcedure,
        Function,
    }
}
