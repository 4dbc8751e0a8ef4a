/*
 * Holds a data context's database connection as a model element and supplies the property-grid
 * editors that change it. The element keeps a provider name and a connection string, and derives a
 * design-time form of that string. It can also point at an application setting through a CodeDom
 * property reference, and the setting's object and property names are computed from that
 * reference. Both editors apply a chosen connection through
 * DesignConnectionEditor.SelectConnection, which writes provider, string and setting inside a
 * connection transaction and a store transaction on the owning DataContext. Property changes pass
 * through the nested value handlers, and the change handler refreshes the design-time string when
 * Provider or ConnectionString change.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.CodeDom;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Configuration;
    using System.Reflection;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Validation;

    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Resources;
    using LannoTo.ORDesigner.Extensibility;
    using LannoTo.CodeGenerator.Linq;

    using Microsoft.VSDesigner.VSDesignerPackage;
    using System.Data.Common;
    using System.ComponentModel.Design.Serialization;
    using LannoTo.ORDesigner.VSDesignerWrap;
    using EnvDTE;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Data.Services;
    using LannoTo.CodeGenerator;

    /// <summary>
    /// The DomainObjectId here equals DomainClassId further down. The resource attributes read the
    /// display name and description from the domain model resources. Validation is enabled, so the
    /// ValidationMethod on this class takes part in validation runs.
    /// </summary>
    [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("c47a6fc0-0384-494c-89fb-db144cd5ca26")]
    [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    [global::Microsoft.VisualStudio.Modeling.Validation.ValidationStateAttribute(global::Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
    [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
    internal class DesignConnection : NamedElement, LannoTo.ORDesigner.Common.IValidate, IObject, LannoTo.CodeGenerator.Linq.IConnection, LannoTo.CodeGenerator.Linq.INode
    {
        /// <summary>
        /// Drop-down editor for a DataContext's connection property. It lists known connections
        /// plus New and None entries, and applies the picked one to the model itself instead of
        /// returning a new property value.
        /// </summary>
        internal class DesignConnectionEditor : System.ComponentModel.Design.ObjectSelectorEditor
        {
            // Internal enumeration describing possible shortcoded operations to perform on the connection.
            enum ConnectionDropDownOptions
            {
                /// <summary>
                /// These enum members are placed in the selector as node values beside
                /// DataConnection objects, so EditValue can tell the shortcut entries apart from
                /// real connections by their type.
                /// </summary>
                NewConnection = 0,
                NoConnection = 1
            }

            /// <summary>
            /// Passing false to the base constructor sets up a plain selector rather than a
            /// sub-object selector.
            /// </summary>
            public DesignConnectionEditor()
                : base(false)
            {

            }

            /// <summary>
            /// Shows the drop-down through the base editor and acts on the pick. Every path returns
            /// the incoming value unchanged. The connection itself is changed on the model, through
            /// SelectConnection or DesignConnection.Clear.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Without a grid context and instance there is no DataContext to edit, so the
                // value is handed back untouched.
                if ((context != null) && (context.Instance != null))
                {

                    // The node value returned here is checked by type below. A null result leaves
                    // the property as it was.
                    object theValue = base.EditValue(context, provider, value);

                    // check for shortcut operations
                    DataConnection newConnection = theValue as DataConnection;
                    if (theValue == null)
                    {
                        return value;
                    }
                    if (context.Instance == null)
                    {
                        return value;
                    }
                    // The grid instance is expected to be a presentation element. Its model
                    // element must be a DataContext for any change to be made.
                    DataContext dc = ((PresentationElement)context.Instance).ModelElement as DataContext;
                    if (dc == null)
                    {
                        return value;
                    }

                    // Shortcut entries are handled here. A DataConnection pick skips this block
                    // and goes straight to SelectConnection below.
                    if (theValue is ConnectionDropDownOptions)
                    {
                        switch ((ConnectionDropDownOptions)theValue)
                        {
                            // Create a new connection
                            case ConnectionDropDownOptions.NewConnection:
                                // Opens the add-connection wizard with a title taken from the
                                // designer resources. A cancelled wizard yields null, and then
                                // nothing is selected.
                                newConnection = ConnectionStringEditor.GetDataConnectionWithWizard(DesignUtils.GetVSDesignerResource("SE_DataConnectionsDialog_AddConnection"));
                                break;

                            // NOTE that these do not fall through, so the NoConnection will not call SelectConnection.
                            case ConnectionDropDownOptions.NoConnection:
                                // Choosing None empties provider, connection string and setting
                                // through DesignConnection.Clear, in one undoable transaction, and
                                // returns at once.
                                dc.DesignConnection.Clear();
                                return value;
                        }
                    }

                    // Select the new DesignConnection
                    if (newConnection != null)
                    {
                        // keepExistingSettingName is false here, so a connection that is not from
                        // a settings file drops any setting the DataContext used before. The data
                        // source is then told to refresh from the new connection.
                        SelectConnection(dc, newConnection, false);
                        dc.MyDataSource.UpdateConnection();
                    }
                }
                return value;
            }


            /// <summary>
            /// Rebuilds the drop-down list each time it is filled. The selector is cleared and then
            /// filled with the project's connections whose provider passes
            /// ConnectionStringUtil.IsWantedProvider. The New and None entries follow and always
            /// come last.
            /// </summary>
            protected override void FillTreeWithData(ObjectSelectorEditor.Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
            {
                if (selector != null && context != null && provider != null)
                {
                    // The global connection service supplies the list here. The wizard path uses
                    // the same service to add a new connection.
                    IGlobalConnectionService gcs = LannoTo.ORDesigner.Services.IGlobalConnectionService;

                    selector.AccessibleRole = AccessibleRole.Window;
                    selector.AccessibleName = "ORDesigner_DesignConnectionEditorDropdown";

                    // Clearing first means the list holds only the entries added by this call.
                    selector.Clear();

                    // Connections come from the global connection service for the current project.
                    // Each node stores the DataConnection itself, so EditValue receives the object
                    // and not its label.
                    DataConnection[] dataConnections = gcs.GetConnections(Services.ServiceProvider, VSProjectUtil.CurrentProject);
                    foreach (DataConnection dar in dataConnections)
                    {
                        if (ConnectionStringUtil.IsWantedProvider(dar.ProviderName))
                        {
                            string connName = dar.Name;
                            // anything but ServerExplorer gets name appended    for DesignTimeOnly we do that
                            if ((dar.Location & (ConnectionLocation.DesignTime)) != 0)
                            {
                                // Example: a connection with the DesignTime flag, named MainDb
                                // with ObjectName X, is listed as "MainDb (X)". Connections
                                // without that flag show their bare name.
                                connName += " (" + dar.ObjectName + ")";
                            }
                            selector.AddNode(connName, dar, null);
                        }
                    }

                    // Add the NEW item
                    selector.AddNode(ResourceStrings.ConEd_New, ConnectionDropDownOptions.NewConnection, null);

                    // Add the (delete) item
                    selector.AddNode(ResourceStrings.ConEd_None, ConnectionDropDownOptions.NoConnection, null);
                }
            }

            /// <summary>
            /// Convenience overload that passes null, which leaves the sensitive-information
            /// decision to the model builder prompt inside the full overload.
            /// </summary>
            internal static void SelectConnection(DataContext dc, DataConnection newConnection, bool keepExistingSettingName)
            {
                SelectConnection(dc, newConnection, keepExistingSettingName, null);
            }

            /// <summary>
            /// Applies newConnection to the DataContext's DesignConnection. It returns early
            /// without change in four cases: the connection already matches; only the string
            /// matches and the setting is to be kept; the provider is not wanted; or no
            /// sensitive-information answer is obtained. Otherwise provider, string and setting are
            /// written in one named store transaction, so they are undone together.
            /// </summary>
            internal static void SelectConnection(DataContext dc, DataConnection newConnection, bool keepExistingSettingName, bool? checkForSensitiveInfo)
            {
                // Same provider, same runtime string and the same setting (or no setting, for a
                // connection not from a settings file) means there is nothing to do.
                if (dc.DesignConnection.IsSameConnection(newConnection))
                {
                    return;
                }
                // When the setting name is to be kept, a matching provider and string are enough,
                // because the setting would not change anyway.
                if (keepExistingSettingName && dc.DesignConnection.IsSameConnectionCS(newConnection))
                {
                    return;
                }

                // Bail out if connection is for unknown provider
                LannoTo.ORDesigner.Extensibility.IModelBuilderUI mui = new ModelBuilderUI();
                // ModelBuilder decides, using the UI object, whether this provider is supported.
                // For an unsupported provider the current connection is left as it is.
                if (!ModelBuilder.IsWantedProvider(mui, newConnection.ProviderName))
                {
                    return;
                }

                if (!checkForSensitiveInfo.HasValue)
                {
                    // A null argument means the caller has not decided. The model builder is asked
                    // whether to keep sensitive parts, based on the provider and the runtime
                    // string.
                    checkForSensitiveInfo = ModelBuilder.CheckForSensitiveInfo(mui, newConnection.ProviderName, newConnection.RunTimeConnectionString);
                }

                if (!checkForSensitiveInfo.HasValue)
                {
                    // Still null after asking means no answer was given, so the connection is not
                    // changed.
                    return;
                }
                // True when the SettingsFile flag is set in Location, whatever other flags are
                // also set.
                bool fromAppConfig = ((newConnection.Location & ConnectionLocation.SettingsFile) == ConnectionLocation.SettingsFile); 
                // The DataContext's connection transaction wraps the store transaction, so it is
                // opened before it and disposed after it.
                using (dc.StartConnectionTransaction)
                {
                    // The transaction name is the localized ConEd_SetConnectionTo text formatted
                    // with the new connection's Name.
                    string transactionName = string.Format(CultureInfo.CurrentUICulture, ResourceStrings.ConEd_SetConnectionTo, newConnection.Name);
                    using (Transaction t = dc.Store.TransactionManager.BeginTransaction(transactionName))
                    {
                        // The expression is true only when the answer is true. True keeps the full
                        // runtime string in ConnectionString. False stores a reduced form there
                        // and puts the design-time form in DesigntimeCSSensitive.
                        dc.DesignConnection.SetConnectionString(checkForSensitiveInfo.GetValueOrDefault() && checkForSensitiveInfo.HasValue,
                            newConnection.ProviderName, newConnection.RunTimeConnectionString);

                        // If new connection is from a settings file, use it.
                        if (fromAppConfig)
                        {
                            // A settings-file connection brings its own property reference, and
                            // SettingsObjectName and SettingsPropertyName are derived from it.
                            dc.DesignConnection.PropertyReference = newConnection.PropertyReference;
                        }
                        else
                        {
                            if (!keepExistingSettingName)
                            {
                                // Outside a settings file the old setting no longer describes the
                                // connection, so it is removed unless the caller asked to keep the
                                // name.
                                dc.DesignConnection.ClearSettingsPropertyNameNoTrans();
                            }
                        }
                        // Without Commit, disposing the transaction rolls back every write above.
                        t.Commit();
                    }
                }
            }


        }
        /// <summary>
        /// Modal editor for the ConnectionString property. It opens the data connection dialog
        /// pre-filled with the current connection and turns the accepted dialog result into a
        /// DataConnection. It then applies that connection through
        /// DesignConnectionEditor.SelectConnection. Its static wizard helpers also serve the
        /// drop-down's New entry.
        /// </summary>
        internal class ConnectionStringEditor : ObjectSelectorEditor
        {
            /// <summary>
            /// Invariant provider names that the dialog filter accepts. GetDataConnectionWithWizard
            /// fills it before registering the filter, and DataConnectionDialogFilter reads it.
            /// </summary>
            private static string[] allowedSources;

            // Neither ModelBuilder nor other code in this class gets the Interop.DataSource.Provider code.
            // This static callback filters which providers are supported.
            //
            // The ModelBuilder uses its own interop to get the provider (as a DDEx Guid) to pass into
            // this formatter.  The connectionString pass is all-meaningless to this filter.
            internal static bool DataConnectionDialogFilter(Guid source, Guid provider)
            {
                // The source Guid is ignored. The provider Guid is mapped to its invariant name
                // and compared with each allowed name; the first match returns true, and false is
                // returned when none match.
                foreach (string str in allowedSources)
                {
                    if (StringUtil.EqualValue(str, GetInvariantNameForProviderGuid(provider), true))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Edits the connection string of the DesignConnection shown in the grid. As in the
            /// drop-down editor, the incoming value is returned on every path, and the change
            /// reaches the model through SelectConnection.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {

                if (context != null)
                {
                    // Only a DesignConnection instance can be edited. Any other instance returns
                    // the value untouched.
                    DesignConnection dc = context.Instance as DesignConnection;
                    if (dc == null)
                    {
                        return value;
                    }
                    string runTimeConnectionString = dc.ConnectionString;
                    if (!string.IsNullOrEmpty(dc.Provider))
                    {
                        // The dialog is pre-filled with the design-time form of the stored string.
                        // Without a provider there is no conversion, and the stored string is used
                        // as it is.
                        runTimeConnectionString = ConnectionStringUtil.ToDesigntime(dc.Provider, runTimeConnectionString);
                    }
                    DataConnection newConnection = GetDataConnectionWithWizard(dc.Provider, runTimeConnectionString);
                    // Null means the dialog was cancelled or produced no connection, so nothing is
                    // changed.
                    if (newConnection == null)
                    {
                        return value;
                    }

                    bool keepExistingSettingName = false;

                    // keep existing setting name for click-once apps when a new design time only connection is selected
                    if (!dc.IsClearSettingsPropertyName() &&
                        // for webjects, we turn off app setting storage
                        !MyProjectUtil.IsAnyWebProject() && (newConnection.Location & ConnectionLocation.SettingsFile) != ConnectionLocation.SettingsFile)
                    {
                        // The existing setting name is kept only when three things hold: a setting
                        // is already set, the project is not a web project, and the new connection
                        // does not come from a settings file. Otherwise SelectConnection replaces
                        // or clears the setting.
                        keepExistingSettingName = true;
                    }

                    // The target is the DataContext linked to this DesignConnection, not the grid
                    // instance.
                    DesignConnectionEditor.SelectConnection(dc.DataContext, newConnection, keepExistingSettingName);
                }
                return value;

            }

            /// <summary>
            /// Launch the Data Connection Add New Connection wizard.
            /// </summary>
            /// <param name="dialogTitle"></param>
            /// <returns></returns>
            internal static DataConnection GetDataConnectionWithWizard(string dialogTitle)
            {
                // Opens the wizard empty, with only a title.
                return GetDataConnectionWithWizard(null, null, dialogTitle);
            }

            /// <summary>
            /// Launch the Data Connection Add New Connection wizard, but use the previous connection string to pre-populate the dialog.
            /// </summary>
            /// <param name="providerName"></param>
            /// <param name="originalConnectionString"></param>
            /// <returns></returns>
            internal static DataConnection GetDataConnectionWithWizard(string providerName, string originalConnectionString)
            {
                // Opens the wizard pre-filled with a provider and a string, and keeps the dialog's
                // default title.
                return GetDataConnectionWithWizard(providerName, originalConnectionString, null);
            }

            /// <summary>
            /// Runs the connection dialog and returns a DataConnection for the accepted connection,
            /// or null when the dialog is cancelled. The dialog is set up in a fixed order:
            /// filtered sources, new-connection mode, loaded selections, then an optional
            /// pre-filled configuration and title. The returned connection's Location is DesignTime
            /// when it was also added to Server Explorer, and Unknown when an equivalent one
            /// already existed.
            /// </summary>
            internal static DataConnection GetDataConnectionWithWizard(string providerName, string originalConnectionString, string dialogTitle)
            {
                using (IVsDataConnectionDialog dialog = Services.DataConnectionDialogFactory.CreateConnectionDialog())
                {
                    // Assigned on every call, before AddSources below lets the dialog invoke
                    // DataConnectionDialogFilter.
                    allowedSources = new string[]{
						"System.Data.SqlClient",
						"System.Data.OleDb",
                        "System.Data.SQLite",
                        "MySql.Data.MySqlClient",
                        "System.Data.OracleClient"};

                    // Filter providers so we only allow providers/sources we support
                    // The callback uses the provider Guid to filter out unwanted providers
                    // The ADO.NET Data provider is used as the source to match existing code
                    DataConnectionDialogFilterCallback dataConnectionDialogFilter = new DataConnectionDialogFilterCallback(DataConnectionDialogFilter);
                    // Registers the filter callback. From here on the dialog may call
                    // DataConnectionDialogFilter, which depends on allowedSources already being
                    // filled.
                    dialog.AddSources(dataConnectionDialogFilter);
                    // The unspecified source is removed from the list, so only the filtered
                    // sources remain.
                    dialog.AvailableSources.Remove(dialog.UnspecifiedSource);

                    dialog.CreateNewConnection = true;
                    dialog.LoadSourceSelection();
                    // Previously saved source and provider choices are loaded before any existing
                    // configuration is applied on top of them.
                    dialog.LoadProviderSelections();

                    // Pre-filling needs both a provider and a string. If either is blank, the
                    // dialog starts from the loaded selections.
                    if (StringUtil.NotEmptyAfterTrim(providerName) && StringUtil.NotEmptyAfterTrim(originalConnectionString))
                    {
                        // Convert provider into something we know how to use.
                        Guid suggestedProvider = GetGuidForProviderString(providerName, originalConnectionString, false);
                        // The invariant name has been mapped to the provider Guid the dialog
                        // expects. The string passed is plain, hence false for encrypted.
                        dialog.LoadExistingConfiguration(suggestedProvider, originalConnectionString, false);
                    }

                    if (StringUtil.NotEmptyAfterTrim(dialogTitle))
                    {
                        // A blank or whitespace-only title keeps the dialog's own title.
                        dialog.Title = dialogTitle;
                    }

                    // Save off the information about the new connection.
                    Microsoft.VisualStudio.Data.Services.IVsDataConnection ignoredConnection = dialog.ShowDialog(true);
                    // A non-null result means the user accepted. The returned connection object is
                    // disposed at once, and the connection details are read from the dialog
                    // instead.
                    if (ignoredConnection != null)
                    {
                        ((IDisposable)ignoredConnection).Dispose();

                        // Provider choices are saved on every accepted dialog. The source choice
                        // is saved only when the dialog's SaveSelection flag is set.
                        dialog.SaveProviderSelections();
                        if (dialog.SaveSelection)
                        {
                            dialog.SaveSourceSelection();
                        }
                        // Transfer the selection and passwords.

                        // Get back the provider after Chooser
                        string suggestedProviderName = GetInvariantNameForProviderGuid(dialog.SelectedProvider);

                        // GetEncryptedString should give us Designtime CS, but it gives us the system one (combined with data protection utility?), so we have to do the conversion manually
                        // Solution is to call GetRuntimeConnectionStringFromEncryptedString, then convert the system CS using ConnectionStringUtil.ToDesigntime
                        string decryptedConnectionString = Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(dialog.EncryptedConnectionString);
                        // Both forms go into the new DataConnection: the decrypted string as its
                        // design-time string and this converted one as its runtime string. A
                        // settings name derived from the provider and the string becomes its name.
                        string runTimeConnectionString = ConnectionStringUtil.ToRuntime(suggestedProviderName, decryptedConnectionString);

                        // Create OUR connection class w/ the appropriate information
                        DataConnection returnValue = new DataConnection(
                            ConnectionStringUtil.ToSettingsName(suggestedProviderName, decryptedConnectionString).ToString(),
                            suggestedProviderName,
                            decryptedConnectionString,
                            runTimeConnectionString);

                        IGlobalConnectionService gcs = Services.IGlobalConnectionService;

                        // Looks for an equivalent design-time connection among the service's
                        // connections. A match means no new connection is added.
                        DataConnection connectionFound = DatabaseSource.FindEquivalantConnection(returnValue, gcs, ConnectionLocation.DesignTime);

                        if (connectionFound == null)
                        {
                            // With no equivalent, the connection is marked DesignTime and added to
                            // Server Explorer through the global service before being returned.
                            returnValue.Location = ConnectionLocation.DesignTime;
                            gcs.AddConnectionToServerExplorer(Services.ServiceProvider, returnValue);
                            return returnValue;
                        }

                        // With an equivalent already present, nothing is added, and the new object
                        // is returned with Location Unknown rather than the found connection.
                        returnValue.Location = ConnectionLocation.Unknown;
                        return returnValue;
                    }
                }
                // Reached only when the dialog returns no connection.
                return null;
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Modal style makes the grid show an ellipsis button that opens EditValue.
                return UITypeEditorEditStyle.Modal;
            }

            internal static Guid GetGuidForProviderString(string providerName, string connectionString, bool encryptedString)
            {
                // Both mappings go through the ADO.NET provider mapper service. encryptedString
                // tells it whether connectionString is encrypted.
                return Services.AdoDotNetProviderMapper.MapInvariantNameToGuid(providerName, connectionString, encryptedString);
            }

            internal static string GetInvariantNameForProviderGuid(Guid provider)
            {
                // Reverse of the mapping above. It turns the dialog's provider Guid into the
                // invariant name stored in Provider.
                return Services.AdoDotNetProviderMapper.MapGuidToInvariantName(provider);
            }
        }

        /// <summary>
        /// True when any of provider, design-time string or runtime string is null or empty. A
        /// connection blanked by Clear is therefore empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Provider) ||
                    string.IsNullOrEmpty(DesigntimeConnectionString) ||
                    string.IsNullOrEmpty(ConnectionString);

            }
        }
        /// <summary>
        /// DesigntimeCSSensitive holds text when SetConnectionString ran without saving sensitive
        /// information. In that case the design-time string lives in that property, not in the
        /// private field.
        /// </summary>
        private bool DesigntimeCSIsSensitive
        {
            get
            {
                return !string.IsNullOrEmpty(DesigntimeCSSensitive);
            }
        }

        /// <summary>
        /// Returns DesigntimeCSSensitive when it is set and the privately derived string otherwise,
        /// so callers get the design-time form in either storage mode.
        /// </summary>
        public string DesigntimeConnectionString
        {
            get
            {
                if (DesigntimeCSIsSensitive)
                {
                    return DesigntimeCSSensitive;
                }
                else
                {
                    return _DesigntimeConnectionString;
                }
            }
        }

        /// <summary>
        /// Design-time string derived from Provider and ConnectionString by
        /// UpdateDesigntimeFromRuntime and SetConnectionString. It is a plain field, not a domain
        /// property.
        /// </summary>
        private string _DesigntimeConnectionString;
        /// <summary>
        /// Raw object and property names last set through the calculated settings properties.
        /// UpdateConnectionPropertyReference turns them into PropertyReference once both are
        /// non-blank.
        /// </summary>
        private string _settingsObjectNameValue;
        private string _settingsPropertyNameValue;
        /// <summary>
        /// Backing value of the calculated ApplicationSettings domain property.
        /// </summary>
        private bool _applicationSettingsValue;

        /// <summary>
        /// When set, the settings-name getters read PropertyReference as a Web.config
        /// connection-strings indexer, and they report "Web.config" as the object name.
        /// </summary>
        internal bool isWebConnection;

        /// <summary>
        /// Holds the last value computed by the Mode getter, which works it out again from
        /// ApplicationSettings and SettingsObjectName on each read.
        /// </summary>
        private ConnectionMode mode;

        /// <summary>
        /// Attribute set for showing the connection as a DataContext property: a converter, this
        /// drop-down editor, and resource-based name, category and description.
        /// </summary>
        static internal System.Attribute[] PropertyAttributes =
		{
            new TypeConverterAttribute(typeof(LannoTo.ORDesigner.UI.DesignConnectionConverter)),
            new EditorAttribute(typeof(DesignConnectionEditor), typeof(UITypeEditor)),
            new DisplayNameResourceAttribute("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
			new CategoryResourceAttribute("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.Category", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
			new DescriptionResourceAttribute("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")
		};

        /// <summary>
        /// Same set as PropertyAttributes except the category, which comes from the Hibernate
        /// configuration category resource.
        /// </summary>
        static internal System.Attribute[] NHPropertyAttributes =
		{
            new TypeConverterAttribute(typeof(LannoTo.ORDesigner.UI.DesignConnectionConverter)),
            new EditorAttribute(typeof(DesignConnectionEditor), typeof(UITypeEditor)),
            new DisplayNameResourceAttribute("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.DisplayName", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx"),
			new CategoryResourceAttribute(LannoTo.ORDesigner.Properties.DslResources.PropertyCategory_HibernateConfig, typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.Properties.DslResources"),
			new DescriptionResourceAttribute("LannoTo.ORDesigner.DataContextHasDesignConnection/DesignConnection.Description", typeof(LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")
		};

        /// <summary>
        /// Raised by OnPropertyChanged before the DataContext is told and before this element's own
        /// handler runs.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs> PropertyChanged;
        /// <summary>
        /// Passes a property change on in a fixed order: first subscribers of PropertyChanged, then
        /// the owning DataContext when one is linked, then PropertyChangedHandler.
        /// </summary>
        private void OnPropertyChanged(object sender, ValueChangedEventArgs arg)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, arg);
            }
            if (DataContext != null)
            {
                DataContext.OnPropertyChanged(sender, arg);
            }
            PropertyChangedHandler(sender, arg);
        }
        /// <summary>
        /// Reacts only to changes of this element's own properties. A Provider or ConnectionString
        /// change rebuilds the design-time string, and a SettingsPropertyName change runs
        /// consistency validation again. Any other property is ignored.
        /// </summary>
        private void PropertyChangedHandler(object sender, ValueChangedEventArgs arg)
        {
            if (sender != this)
                return;

            switch (arg.PropertyName)
            {
                case "Provider":
                case "ConnectionString":
                    // Skipped inside a serializing transaction. LoadConnectionFromSettings
                    // rebuilds the design-time string explicitly.
                    if (!DesignUtils.IsSerializingTransaction(this))
                    {
                        UpdateDesigntimeFromRuntime();
                    }
                    return;
                case "SettingsPropertyName":
                    // Break leads to the validation call below; every other case returns before
                    // it.
                    break;
                default:
                    return;
            }

            ((LannoTo.ORDesigner.Common.IValidate)this).Validate(LannoTo.ORDesigner.Common.ValidationMode.ValidateConsistency);
        }

        internal override string defaultName
        {
            get { return "DesignConnection"; }
        }

        public override ModelElementType ElementType
        {
            get { return ModelElementType.DesignConnection; }
        }

        #region {Operations}

        /// <summary>
        /// Set all properties to appropriate empty, clearing all previous settings.
        /// Uses a transaction to allow undo.
        /// </summary>
        public void Clear()
        {
            // The connection transaction without notify is opened outside the store transaction.
            // The store transaction makes the clear undoable as one step.
            using (DataContext.StartConnectionTransactionWithoutNotify)
            {
                using (Transaction t = base.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_ClearConnection))
                {
                    try
                    {
                        // The setting is removed first, so the emptied connection is not left tied
                        // to an old setting name.
                        ClearSettingsPropertyNameNoTrans();
                        SetConnectionString(true, "", "");
                        // SetConnectionString with true and empty strings blanks Provider,
                        // ConnectionString and DesigntimeCSSensitive, but leaves the private
                        // design-time field alone for empty input. This call empties that field.
                        UpdateDesigntimeFromRuntime();
                        t.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and rethrown. The uncommitted transaction is rolled
                        // back when it is disposed.
                        DiagramUtils.LogError(ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reset the SettingsPropertyName (and settings).   Leave Provider and ConnectionString properties intact.
        /// </summary>
        public void ClearSettingsPropertyName()
        {
            // New settings will not be undone automatically.
            if (!Store.InUndoRedoOrRollback)
            {
                // When names and reference are already empty there is nothing to clear, so no
                // transaction is opened.
                if (IsClearSettingsPropertyName())
                {
                    return;
                }

                // Unlike Clear, this opens StartConnectionTransaction rather than its
                // WithoutNotify variant.
                using (DataContext.StartConnectionTransaction)
                {
                    using (Transaction t = base.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_ClearSettingsProperty))
                    {
                        try
                        {
                            // If this throws, the catch below leaves the transaction uncommitted,
                            // so disposing it rolls the clear back, and the method still returns
                            // normally.
                            ClearSettingsPropertyNameNoTrans();
                            t.Commit();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        #endregion {Operations}

        #region Internal Operations

        /// <summary>
        /// Getter behind the calculated ApplicationSettings property.
        /// </summary>
        internal bool GetApplicationSettingsValue()
        {
            return _applicationSettingsValue;
        }

        /// <summary>
        /// Setter behind the calculated ApplicationSettings property; repeating the current value
        /// does nothing. Switching on asks a DatabaseSource for this DataContext to update the
        /// connection to a setting. Switching off only changes the flag.
        /// </summary>
        internal void SetApplicationSettingsValue(bool newValue)
        {
            if (newValue != _applicationSettingsValue)
            {
                _applicationSettingsValue = newValue;

                if (_applicationSettingsValue == true)
                {
                    // Should detect a change in provider or connection string changes and create new settings.
                    DatabaseSource dbs = new DatabaseSource(DataContext);
                    dbs.UpdateConnectionToSetting(true);
                }
            }
        }

        /// <summary>
        /// Removes the setting without opening a transaction of its own, so callers such as
        /// SelectConnection, Clear and ClearSettingsPropertyName provide one. PropertyReference is
        /// set to null, so the derived SettingsObjectName and SettingsPropertyName then read as
        /// empty.
        /// </summary>
        internal void ClearSettingsPropertyNameNoTrans()
        {
            _settingsObjectNameValue = "";
            _settingsPropertyNameValue = "";
            PropertyReference = null;
            this.SettingsObjectName = string.Empty;
        }

        /// <summary>
        /// Derives the settings object name from PropertyReference; with no reference the result is
        /// empty. Example: for global::App.Properties.Settings.Default.MainDb, the outer reference
        /// targets Default, whose target is the type App.Properties.Settings, and that type name is
        /// returned. A web connection reports "Web.config" without inspecting the expression, and a
        /// reference of any other shape yields empty.
        /// </summary>
        internal string GetSettingsObjectNameValue()
        {
            if (PropertyReference != null)
            {
                if (isWebConnection)
                {
                    return "Web.config";
                }
                else
                {
                    // Client app PropperyRefence looks like "Settings.Default.ConnectionStringPropertyValue"
                    // Setting Name is the whole TargetObject
                    //    Settings.Default.ConnectionStringPropertyValue
                    CodePropertyReferenceExpression targetObject = PropertyReference.TargetObject as CodePropertyReferenceExpression;
                    if (targetObject != null)
                    {
                        CodeTypeReferenceExpression innerTargetObject = targetObject.TargetObject as CodeTypeReferenceExpression;
                        if (innerTargetObject != null)
                        {
                            return innerTargetObject.Type.BaseType;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Derives the settings property name from PropertyReference. For a web connection it
        /// expects an indexer and returns the first index when that is a literal, so
        /// ConnectionStrings["MainDb"].ConnectionString gives MainDb; a non-string literal gives
        /// null. For other connections it returns the outer property name, MainDb for
        /// Settings.Default.MainDb. No reference, or any other shape, yields empty.
        /// </summary>
        internal string GetSettingsPropertyNameValue()
        {
            if (PropertyReference != null)
            {
                if (isWebConnection)
                {
                    // Web app PropertyReference looks like "System.Configuration.ConfigurationManager.ConnectionStrings["StringA"].ConnectionString"
                    // where ConnectionStrings is a Code...    we parse to get out the string name for PropertyReference Name.
                    CodeIndexerExpression innerTargetObject = PropertyReference.TargetObject as CodeIndexerExpression;
                    if (innerTargetObject != null)
                    {
                        if (innerTargetObject.Indices.Count > 0)
                        {
                            CodePrimitiveExpression primitiveExpression = innerTargetObject.Indices[0] as CodePrimitiveExpression;
                            if (primitiveExpression != null)
                            {
                                return primitiveExpression.Value as string;
                            }
                        }
                    }
                }
                else
                {
                    // Client app PropperyRefence looks like "Settings.Default.ConnectionStringPropertyValue"
                    // We return the entire name as the Setting Name
                    return PropertyReference.PropertyName;
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Because both names are derived from PropertyReference and read as empty without it, this
        /// is true exactly when PropertyReference is null.
        /// </summary>
        internal bool IsClearSettingsPropertyName()
        {
            return
               string.IsNullOrEmpty(SettingsObjectName) && string.IsNullOrEmpty(SettingsPropertyName) && PropertyReference == null;
        }

        /// <summary>
        /// Asks ConnectionStringUtil whether the design-time string for this provider lacks a
        /// password.
        /// </summary>
        internal bool IsPasswordRemoved()
        {
            return ConnectionStringUtil.IsMissingPassword(Provider, DesigntimeConnectionString);
        }


        /// <summary>
        /// Test to see if the actual connection string and the certain settings exactly match.
        /// </summary>
        /// <param name="dataConnection">DataConnection containing settings and a connection string</param>
        /// <returns>True if both the connection string and the settings match</returns>
        internal bool IsSameConnection(DataConnection dataConnection)
        {
            if (!IsSameConnectionCS(dataConnection))
            {
                return false;
            }
            // A settings-file connection must also name the same settings object (its ObjectName)
            // and property (its Name). Any other connection matches only when this element has no
            // setting at all.
            if ((dataConnection.Location & ConnectionLocation.SettingsFile) == ConnectionLocation.SettingsFile)
            {
                return IsSameConnectionSetting2(dataConnection.ObjectName, dataConnection.Name);
            }
            else
            {
                return IsClearSettingsPropertyName();
            }
        }

        /// <summary>
        /// Compares against the connection's runtime string, which is the form ConnectionString
        /// holds when sensitive information is saved.
        /// </summary>
        internal bool IsSameConnectionCS(DataConnection dataConnection)
        {
            return IsSameConnectionCS(dataConnection.ProviderName, dataConnection.RunTimeConnectionString);
        }

        /// <summary>
        /// Provider and runtime string are compared with DatabaseSource's own equality rules, not
        /// with plain string equality.
        /// </summary>
        internal bool IsSameConnectionCS(string provider, string connectionString)
        {
            return DatabaseSource.SameProviders(Provider, provider) && DatabaseSource.SameConnectionStrings(ConnectionString, connectionString);
        }

        internal bool IsSameConnectionSetting(string settingsObjectName, string settingsPropertyName, CodePropertyReferenceExpression propertyReference)
        {
            // Also requires the very same PropertyReference object. == on CodeDom expressions
            // compares references, so an equal-looking but separate expression does not match.
            return IsSameConnectionSetting2(settingsObjectName, settingsPropertyName) && PropertyReference == propertyReference;
        }
        internal bool IsSameConnectionSetting2(string settingsObjectName, string settingsPropertyName)
        {
            // Compares names only and ignores the reference object.
            return StringUtil.EqualValue(SettingsObjectName, settingsObjectName) && StringUtil.EqualValue(SettingsPropertyName, settingsPropertyName);
        }
        /// <summary>
        /// Compares at the design-time level through DatabaseSource.EquivalentConnections. When the
        /// design-time string is held in DesigntimeCSSensitive, the incoming string is first
        /// converted to design-time form, so both sides are compared in the same form.
        /// </summary>
        internal bool IsSimilarConnectionCS(string provider, string connectionString)
        {
            if (DesigntimeCSIsSensitive)
            {
                connectionString = ConnectionStringUtil.ToDesigntime(provider, connectionString);
            }
            return DatabaseSource.EquivalentConnections(Provider, DesigntimeConnectionString, provider, connectionString);
        }

        /// <summary>
        /// Update the DesigntimeConnectionString based on the Provider and ConnectionString (Runtime)
        /// </summary>
        public void LoadConnectionFromSettings()
        {
            // The design-time string is rebuilt first. Then the setting, when one is used, is
            // loaded through the data source.
            UpdateDesigntimeFromRuntime();
            LoadFromAppSettings();
        }

        /// <summary>
        /// Update the DesignConnection settings and connection properties using the current
        /// SettingsObject and SettingsPropertyName.
        /// </summary>
        /// <returns>True if the connection information was found, false if the connection
        /// could not be loaded.</returns>
        public bool LoadFromAppSettings()
        {
            // Without a DataContext or its data source nothing can be loaded, so the result is
            // false.
            if (DataContext == null || DataContext.MyDataSource == null)
            {
                return false;
            }
            // When no application setting is used there is nothing to load, and the result is
            // true. Otherwise the data source loads by SettingsPropertyName, and its result is
            // returned.
            return (!ApplicationSettings || DataContext.MyDataSource.LoadConnectionFromAppSettings(SettingsPropertyName));
        }
        #endregion {Internal Operations}

        void Common.IValidate.Validate(Common.ValidationMode validationMode)
        {
            // The validation mode is not used; every call runs the design-connection validators.
            ElementValidators.ValidateDesignConnection(this);
        }

        void IObject.Delete()
        {
        }

        /// <summary>
        /// Runs on open, on menu validation and on save. A DesignConnection not linked to a
        /// DataContext is reported as error DSL0001 with the MinimumMultiplicityMissingLink
        /// message.
        /// </summary>
        [ValidationMethod(ValidationCategories.Open | ValidationCategories.Menu | ValidationCategories.Save)]
        private void ValidateDesignConnectionMultiplicity(ValidationContext context)
        {
            if (DataContext == null)
            {
                context.LogViolation(ViolationType.Error, String.Format(System.Globalization.CultureInfo.CurrentCulture, ORDesignerDomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "DesignConnection", Name, "DataContext"), "DSL0001", this);
            }
        }

        /// <summary>
        /// Mode follows ApplicationSettings. Off gives Explicit. On gives AppSettings_WebConfig for
        /// a Web.config object name and AppSettings_Designer otherwise.
        /// </summary>
        public ConnectionMode Mode
        {
            get
            {
                if (this.ApplicationSettings)
                {
                    if (StringUtil.EqualValue(SettingsObjectName, "Web.config"))
                    {
                        mode = ConnectionMode.AppSettings_WebConfig;
                        // In the Web.config case, reading Mode also writes SettingsObjectName
                        // through its property handler, so this getter changes model state.
                        SettingsObjectName = "System.Configuration.ConfigurationManager.ConnectionStrings";
                    }
                    else
                    {
                        mode = ConnectionMode.AppSettings_Designer;
                    }
                }
                else
                {
                    mode = ConnectionMode.Explicit;
                }
                return mode;
            }
            set
            {
                mode = value;
            }
        }
        /// <summary>
        /// Explicit implementation used through IConnection. In every mode it returns the stored
        /// ConnectionString.
        /// </summary>
        string IConnection.ConnectionString
        {
            get
            {
                if (Mode == ConnectionMode.Explicit)
                {
                    string cnstr = ConnectionStringUtil.ToSafeName(Provider, ConnectionString);
                }
                return ConnectionString;
            }
        }

        /// <summary>
        /// Display text for the connection. Without an application setting it is
        /// ConnectionStringUtil's safe form of the string. With one, it is the property name
        /// followed by the last dotted part of the object name: MainDb with App.Properties.Settings
        /// gives "MainDb (Settings)", and MainDb with Web.config gives "MainDb (Web.config)". An
        /// empty property name gives an empty string.
        /// </summary>
        public override string ToString()
        {
            if (!ApplicationSettings)
            {
                return ConnectionStringUtil.ToSafeName(Provider, ConnectionString);
            }
            else
            {
                if (string.IsNullOrEmpty(SettingsPropertyName))
                {
                    return "";
                }

                string bn = SettingsObjectName;
                if (!LannoTo.ORDesigner.Common.StringUtil.EqualValue(bn, "Web.config"))
                {
                    int i = bn.LastIndexOf('.');
                    // i > 0 keeps the whole name when there is no dot or when the only dot is the
                    // first character.
                    if (i > 0)
                    {
                        bn = bn.Substring(i + 1);
                    }
                }
                return SettingsPropertyName + " (" + bn + ")";
            }
        }

        /// <summary>
        /// Rebuilds the private design-time string from Provider and ConnectionString, or empties
        /// it when either is blank, and then lets the linked data source refresh its connection.
        /// DesigntimeCSSensitive is not touched, and it still takes precedence when set.
        /// </summary>
        public void UpdateDesigntimeFromRuntime()
        {

            string newCS;
            if (string.IsNullOrEmpty(Provider) || string.IsNullOrEmpty(ConnectionString))
            {
                newCS = "";
            }
            else
            {
                newCS = ConnectionStringUtil.ToDesigntime(Provider, ConnectionString);
            }
            _DesigntimeConnectionString = newCS;

            if (DataContext != null && DataContext.MyDataSource != null)
            {
                DataContext.MyDataSource.UpdateConnection();
            }
        }

        /// <summary>
        /// Set provider and connection string properties.
        /// Caller must be in an active transaction
        /// </summary>
        /// <param name="saveSensitiveInfo">True if we should save the full connection string</param>
        /// <param name="runtimeConnectionString">Connection string to parse into parts.</param>
        public void SetConnectionString(bool saveSensitiveInfo, string providerName, string runtimeConnectionString)
        {
            // Writes go through the property handlers, so an open transaction is required. Change
            // notifications are raised for Provider, ConnectionString and DesigntimeCSSensitive
            // whenever their values differ.
            Provider = providerName;
            if (saveSensitiveInfo)
            {
                ConnectionString = runtimeConnectionString;
                DesigntimeCSSensitive = "";
            }
            else
            {
                // When sensitive information is not saved, ConnectionString receives the reduced
                // form from ToSafeName. The design-time form goes to DesigntimeCSSensitive, which
                // DesigntimeConnectionString then prefers.
                ConnectionString = ConnectionStringUtil.ToSafeName(providerName, runtimeConnectionString);
                DesigntimeCSSensitive = ConnectionStringUtil.ToDesigntime(providerName, runtimeConnectionString);

            }
            // The private design-time field is refreshed only for non-empty input. Empty input
            // leaves it as it was, which is why Clear calls UpdateDesigntimeFromRuntime
            // afterwards.
            if (!string.IsNullOrEmpty(providerName) && !string.IsNullOrEmpty(runtimeConnectionString))
            {
                string t = ConnectionStringUtil.ToDesigntime(providerName, runtimeConnectionString);
                _DesigntimeConnectionString = t;

            }
        }


        #region Settings properties
        /// <summary>
        /// Setters behind the calculated settings properties. Each stores its raw name and then
        /// tries to rebuild PropertyReference, which works only once both names are non-blank.
        /// </summary>
        internal void SetSettingsObjectNameValue(string value)
        {
            _settingsObjectNameValue = value;
            UpdateConnectionPropertyReference();
        }

        internal void SetSettingsPropertyNameValue(string value)
        {
            _settingsPropertyNameValue = value;
            UpdateConnectionPropertyReference();
        }

        /// <summary>
        /// Builds PropertyReference from the two raw names. Object name Web.config gives a
        /// ConfigurationManager connection-strings reference, and any other name gives a
        /// Settings.Default-style reference. If either name is blank, PropertyReference keeps its
        /// previous value.
        /// </summary>
        internal void UpdateConnectionPropertyReference()
        {
            if (StringUtil.EmptyOrSpace(_settingsObjectNameValue) == false && StringUtil.EmptyOrSpace(_settingsPropertyNameValue) == false)
            {
                if (StringUtil.EqualValue(_settingsObjectNameValue, "Web.config"))
                {
                    PropertyReference = WebConfigPropertyReferenceExpression(_settingsPropertyNameValue);
                }
                else
                {
                    PropertyReference = AppSettingsPropertyReferenceExpression(_settingsPropertyNameValue, _settingsObjectNameValue);
                }
            }
        }

        /// <summary>
        /// Build a reference like "global::SettingsObject.Default.PropertyName".
        /// </summary>
        internal static CodePropertyReferenceExpression AppSettingsPropertyReferenceExpression(string settingsPropertyName, string settingsObjectName)
        {
            // GlobalReference makes code generators emit the settings type with a global:: prefix.
            CodeTypeReferenceExpression settingsType = new CodeTypeReferenceExpression(new CodeTypeReference(settingsObjectName, CodeTypeReferenceOptions.GlobalReference));
            CodePropertyReferenceExpression defaultInstance = new CodePropertyReferenceExpression(settingsType, "Default");
            return new CodePropertyReferenceExpression(defaultInstance, settingsPropertyName);
        }

        /// <summary>
        /// Build a reference like "global::System.Configuration.ConfigurationManager.ConnectionStrings["PropertyName"].ConnectionString".
        /// </summary>
        internal static CodePropertyReferenceExpression WebConfigPropertyReferenceExpression(string settingsPropertyName)
        {
            // GetSettingsPropertyNameValue reads the indexer's literal argument back for web
            // connections.
            CodeTypeReferenceExpression connectionStrings = new CodeTypeReferenceExpression(new CodeTypeReference("System.Configuration.ConfigurationManager.ConnectionStrings", CodeTypeReferenceOptions.GlobalReference));
            CodeIndexerExpression namedConnection = new CodeIndexerExpression(connectionStrings, new CodePrimitiveExpression(settingsPropertyName));
            return new CodePropertyReferenceExpression(namedConnection, "ConnectionString");
        }
        #endregion

        /// <summary>
        /// The class id equals the DomainObjectId on the class. Each property id equals the
        /// attribute on its property and is returned by that property handler's DomainPropertyId.
        /// </summary>
        public static readonly System.Guid DomainClassId = new System.Guid(0xc47a6fc0, 0x384, 0x494c, 0x89, 0xfb, 0xdb, 0x14, 0x4c, 0xd5, 0xca, 0x26);

        public static readonly System.Guid ConnectionStringDomainPropertyId = new System.Guid(0x7ec15066, 0x1b42, 0x4370, 0xb4, 0xb4, 0x11, 0x91, 0x7b, 0x40, 0xbe, 0x9d);

        public static readonly System.Guid DesigntimeCSSensitiveDomainPropertyId = new System.Guid(0xd7a7e25f, 0xca71, 0x42c0, 0x81, 0x41, 0xc9, 0x6c, 0xbc, 0x7e, 0xaa, 0x7);

        public static readonly System.Guid ProviderDomainPropertyId = new System.Guid(0x4bc07482, 0xe153, 0x4635, 0x9c, 0xa3, 0xce, 0x9c, 0x88, 0x14, 0x70, 0xcb);

        public static readonly System.Guid SettingsObjectNameDomainPropertyId = new System.Guid(0xdec8c66c, 0x7984, 0x4ca3, 0xac, 0xb0, 0x9c, 0x14, 0xc2, 0x26, 0xf0, 0x88);

        public static readonly System.Guid SettingsPropertyNameDomainPropertyId = new System.Guid(0x18dc3291, 0x84cf, 0x4d4d, 0xbc, 0xfc, 0x97, 0xfe, 0x60, 0x4a, 0x3f, 0x82);

        public static readonly System.Guid ApplicationSettingsDomainPropertyId = new System.Guid(0x1388a5d0, 0x5598, 0x44b2, 0xa9, 0xa, 0xc8, 0xb1, 0x58, 0xde, 0x6b, 0x30);

        public static readonly System.Guid PropertyReferenceDomainPropertyId = new System.Guid(0x2d5463dc, 0x466c, 0x4b6a, 0x81, 0xf4, 0xe, 0xa, 0x3f, 0x6f, 0x5e, 0xec);

        public static readonly System.Guid DriverClassDomainPropertyId = new System.Guid(0x69c5c4e0, 0xc767, 0x45c9, 0xab, 0x1, 0xe1, 0x99, 0x87, 0xd6, 0xb0, 0xe6);

        /// <summary>
        /// Initializes a new instance of DesignConnection.
        /// </summary>
        /// <param name="store">Store where the element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element has been created.</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Activator.CreateInstance(System.Type,System.Object[])", Justification = "Generated code.")]
        public DesignConnection(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : this((store != null ? store.DefaultPartition : null), propertyAssignments)
        {
        }

        /// <summary>
        /// Initializes a new instance of DesignConnection.
        /// </summary>
        /// <param name="partition">Partition where the element is to be created.</param>
        /// <param name="propertyAssignments">List of domain property id/value pairs to set once the element has been created.</param>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated code.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Activator.CreateInstance(System.Type,System.Object[])", Justification = "Generated code.")]
        public DesignConnection(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
        /// <summary>
        /// The grid shows this value with DesignConnectionStringTypeConverter and edits it with
        /// ConnectionStringEditor. Its default is the empty string.
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("7ec15066-1b42-4370-b4b4-11917b40be9d")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/ConnectionString.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/ConnectionString.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.DefaultValueAttribute("")]
        [global::System.ComponentModel.TypeConverterAttribute(typeof(global::LannoTo.ORDesigner.DesignConnectionStringTypeConverter))]
        [global::System.ComponentModel.EditorAttribute(typeof(global::LannoTo.ORDesigner.DesignConnection.ConnectionStringEditor), typeof(global::System.Drawing.Design.UITypeEditor))]
        public string ConnectionString
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.connectionStringPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Setting goes through the handler, which skips equal values. Otherwise it raises
                // ValueChanging, stores the value, then raises ValueChanged.
                DesignConnection.ConnectionStringPropertyHandler.Instance.SetValue(this, value);
            }
        }
        private string connectionStringPropertyStorage = string.Empty;

        /// <summary>
        /// The DP that backs the Designtime CS...property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/DesigntimeCSSensitive.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("d7a7e25f-ca71-42c0-8141-c96cbc7eaa07")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/DesigntimeCSSensitive.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/DesigntimeCSSensitive.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string DesigntimeCSSensitive
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.designtimeCSSensitivePropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Holds the design-time string when sensitive information was not saved, and is
                // set to empty when it was.
                DesignConnection.DesigntimeCSSensitivePropertyHandler.Instance.SetValue(this, value);
            }
        }
        private string designtimeCSSensitivePropertyStorage = string.Empty;

        /// <summary>
        /// The DP that backs the Provider property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/Provider.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("4bc07482-e153-4635-9ca3-ce9c881470cb")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/Provider.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/Provider.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string Provider
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.providerPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                DesignConnection.ProviderPropertyHandler.Instance.SetValue(this, value);
            }
        }
        private string providerPropertyStorage = string.Empty;

        /// <summary>
        /// The DP that backs the SettingsObjectName property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/SettingsObjectName.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("dec8c66c-7984-4ca3-acb0-9c14c226f088")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/SettingsObjectName.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/SettingsObjectName.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string SettingsObjectName
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Calculated: read from PropertyReference through GetSettingsObjectNameValue, not
                // from a field.
                return DesignConnection.SettingsObjectNamePropertyHandler.Instance.GetValue(this);
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // The handler stores the raw name through SetSettingsObjectNameValue, which may
                // rebuild PropertyReference.
                DesignConnection.SettingsObjectNamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// The DP that backs the SettingsPropertyName property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/SettingsPropertyName.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("18dc3291-84cf-4d4d-bcfc-97fe604a3f82")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/SettingsPropertyName.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/SettingsPropertyName.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::System.ComponentModel.ReadOnlyAttribute(true)]
        public string SettingsPropertyName
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Calculated from PropertyReference. It is marked read-only for the grid, but code
                // can still set it through the handler.
                return DesignConnection.SettingsPropertyNamePropertyHandler.Instance.GetValue(this);
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                DesignConnection.SettingsPropertyNamePropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// The DP that backs the ApplicationSettings property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/ApplicationSettings.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainPropertyAttribute(Kind=global::Microsoft.VisualStudio.Modeling.DomainPropertyKind.Calculated)]
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1388a5d0-5598-44b2-a90a-c8b158de6b30")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/ApplicationSettings.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/ApplicationSettings.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public bool ApplicationSettings
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // Calculated from the private _applicationSettingsValue flag.
                return DesignConnection.ApplicationSettingsPropertyHandler.Instance.GetValue(this);
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                DesignConnection.ApplicationSettingsPropertyHandler.Instance.SetValue(this, value);
            }
        }

        /// <summary>
        /// The DP that backs the PropertyReference property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/PropertyReference.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("2d5463dc-466c-4b6a-81f4-0e0a3f6f5eec")]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/PropertyReference.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/PropertyReference.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public global::System.CodeDom.CodePropertyReferenceExpression PropertyReference
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.propertyReferencePropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Replacing the reference changes both derived settings names at once.
                DesignConnection.PropertyReferencePropertyHandler.Instance.SetValue(this, value);
            }
        }
        private global::System.CodeDom.CodePropertyReferenceExpression propertyReferencePropertyStorage;

        /// <summary>
        /// The DP that backs the DriverClass property of the DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/DriverClass.Description
        /// </summary>
        [global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("69c5c4e0-c767-45c9-ab01-e19987d6b0e6")]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("LannoTo.ORDesigner.DesignConnection/DriverClass.DisplayName", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        [global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("LannoTo.ORDesigner.DesignConnection/DriverClass.Description", typeof(global::LannoTo.ORDesigner.ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
        public string DriverClass
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.driverClassPropertyStorage;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Hidden from the grid by Browsable(false), but stored and changed like the other
                // string properties.
                DesignConnection.DriverClassPropertyHandler.Instance.SetValue(this, value);
            }
        }
        private string driverClassPropertyStorage = string.Empty;

        /// <summary>
        /// DomainRole 'DataContextHasDesignConnection' which is the reverse role of 'DesignConnection'
        /// </summary>
        internal virtual global::LannoTo.ORDesigner.DataContext DataContext
        {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get
            {
                // The owning DataContext, found through the DataContextHasDesignConnection link.
                // It is null while no link exists, which several methods check.
                return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::LannoTo.ORDesigner.DataContextHasDesignConnection.DataContextDomainRoleId) as global::LannoTo.ORDesigner.DataContext;
            }
            [global::System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Setting it relinks this element through the same relationship role.
                global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::LannoTo.ORDesigner.DataContextHasDesignConnection.DataContextDomainRoleId, value);
            }
        }

		/// <summary>
		/// A handler class for the DP that backs the ConnectionString property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/ConnectionString.Description
		/// </summary>
		internal sealed class ConnectionStringPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of ConnectionStringPropertyHandler
			/// </summary>
			private ConnectionStringPropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly ConnectionStringPropertyHandler Instance = new ConnectionStringPropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.ConnectionStringDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return ((global::LannoTo.ORDesigner.DesignConnection)element).connectionStringPropertyStorage;
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				// string != compares contents, so assigning an equal string raises no
				// notifications.
				if (newValue != oldValue)
				{
					// ValueChanging runs before the value is stored and ValueChanged after it,
					// both with the old and new values.
					ValueChanging(element, oldValue, newValue);
					((global::LannoTo.ORDesigner.DesignConnection)element).connectionStringPropertyStorage = (global::System.String)(newValue);
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the DesigntimeCSSensitive property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/DesigntimeCSSensitive.Description
		/// </summary>
		internal sealed class DesigntimeCSSensitivePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of DesigntimeCSSensitivePropertyHandler
			/// </summary>
			private DesigntimeCSSensitivePropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly DesigntimeCSSensitivePropertyHandler Instance = new DesigntimeCSSensitivePropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.DesigntimeCSSensitiveDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return ((global::LannoTo.ORDesigner.DesignConnection)element).designtimeCSSensitivePropertyStorage;
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				// Same equal-value guard as the other string handlers, so an unchanged design-time
				// string raises nothing.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					((global::LannoTo.ORDesigner.DesignConnection)element).designtimeCSSensitivePropertyStorage = (global::System.String)(newValue);
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the Provider property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/Provider.Description
		/// </summary>
		internal sealed class ProviderPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of ProviderPropertyHandler
			/// </summary>
			private ProviderPropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly ProviderPropertyHandler Instance = new ProviderPropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.ProviderDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return ((global::LannoTo.ORDesigner.DesignConnection)element).providerPropertyStorage;
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				// An equal provider name raises nothing and leaves the stored value as it is.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					((global::LannoTo.ORDesigner.DesignConnection)element).providerPropertyStorage = (global::System.String)(newValue);
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the SettingsObjectName property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/SettingsObjectName.Description
		/// </summary>
		internal sealed class SettingsObjectNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of SettingsObjectNamePropertyHandler
			/// </summary>
			private SettingsObjectNamePropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly SettingsObjectNamePropertyHandler Instance = new SettingsObjectNamePropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.SettingsObjectNameDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				// Reads the derived name, so oldValue in SetValue reflects PropertyReference, not
				// the last raw name that was set.
				return element.GetSettingsObjectNameValue();
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetSettingsObjectNameValue((global::System.String)(newValue));
					// ValueChanged reports the value derived after the set, which can differ from
					// newValue. Example: with no property name yet and no reference, setting
					// "App.Settings" does not rebuild PropertyReference, so the reported new value
					// is still empty.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the SettingsPropertyName property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/SettingsPropertyName.Description
		/// </summary>
		internal sealed class SettingsPropertyNamePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of SettingsPropertyNamePropertyHandler
			/// </summary>
			private SettingsPropertyNamePropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly SettingsPropertyNamePropertyHandler Instance = new SettingsPropertyNamePropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.SettingsPropertyNameDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return element.GetSettingsPropertyNameValue();
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					element.SetSettingsPropertyNameValue((global::System.String)(newValue));
					// The reported value is derived again. For a web connection whose object name
					// is already Web.config, setting MainDb builds the indexer reference, and
					// MainDb is read back from it.
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the ApplicationSettings property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/ApplicationSettings.Description
		/// </summary>
		internal sealed class ApplicationSettingsPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.Boolean>
		{
			/// <summary>
			/// Construct a new instance of ApplicationSettingsPropertyHandler
			/// </summary>
			private ApplicationSettingsPropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly ApplicationSettingsPropertyHandler Instance = new ApplicationSettingsPropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.ApplicationSettingsDomainPropertyId;
			   }
			}

			public sealed override global::System.Boolean GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return element.GetApplicationSettingsValue();
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.Boolean newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.Boolean oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					// Turning the flag on may update the connection to a setting inside this call,
					// before ValueChanged is raised.
					element.SetApplicationSettingsValue((global::System.Boolean)(newValue));
					ValueChanged(element, oldValue, GetValue(element));
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the PropertyReference property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/PropertyReference.Description
		/// </summary>
		internal sealed class PropertyReferencePropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.CodeDom.CodePropertyReferenceExpression>
		{
			/// <summary>
			/// Construct a new instance of PropertyReferencePropertyHandler
			/// </summary>
			private PropertyReferencePropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly PropertyReferencePropertyHandler Instance = new PropertyReferencePropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.PropertyReferenceDomainPropertyId;
			   }
			}

			public sealed override global::System.CodeDom.CodePropertyReferenceExpression GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return ((global::LannoTo.ORDesigner.DesignConnection)element).propertyReferencePropertyStorage;
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.CodeDom.CodePropertyReferenceExpression newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.CodeDom.CodePropertyReferenceExpression oldValue = GetValue(element);
				// Reference comparison: assigning a new but identical expression object still
				// counts as a change.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					((global::LannoTo.ORDesigner.DesignConnection)element).propertyReferencePropertyStorage = (global::System.CodeDom.CodePropertyReferenceExpression)(newValue);
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		/// <summary>
		/// A handler class for the DP that backs the DriverClass property of DesignConnection
        /// Description for LannoTo.ORDesigner.DesignConnection/DriverClass.Description
		/// </summary>
		internal sealed class DriverClassPropertyHandler : global::Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::LannoTo.ORDesigner.DesignConnection, global::System.String>
		{
			/// <summary>
			/// Construct a new instance of DriverClassPropertyHandler
			/// </summary>
			private DriverClassPropertyHandler()
				: base() {}

			/// <summary>
			/// Instance of handler class for use by callers
			/// </summary>
			public static readonly DriverClassPropertyHandler Instance = new DriverClassPropertyHandler();

			/// <summary>
			/// Identifier of DP that this class provides the value handling for
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
			   [global::System.Diagnostics.DebuggerStepThrough()]
			   get
			   {
				   return DesignConnection.DriverClassDomainPropertyId;
			   }
			}

			public sealed override global::System.String GetValue(global::LannoTo.ORDesigner.DesignConnection element)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				return ((global::LannoTo.ORDesigner.DesignConnection)element).driverClassPropertyStorage;
			}
			public sealed override void SetValue(global::LannoTo.ORDesigner.DesignConnection element, global::System.String newValue)
			{
				if (element == null)
				{
					 throw new global::System.ArgumentNullException("element");
				}
				global::System.String oldValue = GetValue(element);
				// Equal strings skip notifications, as in the other string handlers.
				if (newValue != oldValue)
				{
					ValueChanging(element, oldValue, newValue);
					((global::LannoTo.ORDesigner.DesignConnection)element).driverClassPropertyStorage = (global::System.String)(newValue);
					ValueChanged(element, oldValue, newValue);
				}
			}
		}
	}
}
