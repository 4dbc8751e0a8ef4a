/*
 * Implements IModelBuilderUI with modal message boxes built from resource strings, each passing a
 * help keyword for the dialog. The user's button choice is mapped to the boolean or nullable
 * result the interface expects, and the purely informational prompts return nothing. Errors use
 * the error icon, while the two questions use the question and warning icons.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using LannoTo.ORDesigner.Resources;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.Extensibility;
using System.Globalization;
using LannoTo.SqlClient;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// 提供在需要和用户交互时对用户的提示信息。
    /// </summary>
    internal sealed class ModelBuilderUI : IModelBuilderUI
    {
        /// <summary>
        /// Always reports the provider as rejected after showing the error box, so no unknown
        /// provider is accepted through this path.
        /// </summary>
        public bool AcceptUnsupportedProvider(string providerName)
        {
            DesignUtils.ShowMessageBox(
                ResourceStrings.UnknownProviderMessage,
                ResourceStrings.UnknownProviderTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                "Microsoft.VisualStudio.LinqSQLDesigner.CustomDatabaseProviderDialog");
            return false;
        }

        public void DataMethodDoesNotMatchSchema()
        {
            DesignUtils.ShowMessageBox(
                ResourceStrings.DataMethodSchemaMessage,
                ResourceStrings.DataMethodSchemaTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                "Microsoft.VisualStudio.LinqSQLDesigner.DataMethodDoesNotMatchSchemaDialog");
        }

        public void NoSchemaInfo(string databaseObjectName)
        {
            // The object name fills the placeholder in the message, formatted with the current UI
            // culture.
            DesignUtils.ShowMessageBox(
                string.Format(CultureInfo.CurrentUICulture, ResourceStrings.NoSchemaInfoMessage, databaseObjectName),
                ResourceStrings.NoSchemaInfoTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                "Microsoft.VisualStudio.LinqSQLDesigner.NoSchemaInfoDialog");

        }

        /// <summary>
        /// Only Yes returns true; No or closing the box returns false.
        /// </summary>
        public bool ShouldReplaceConnection(string oldConnection, string newConnection)
        {
            DialogResult result = DesignUtils.ShowMessageBox(
                ResourceStrings.ReplaceConnectionMessage,
                ResourceStrings.ReplaceConnectionTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                "Microsoft.VisualStudio.LinqSQLDesigner.ReplaceExistingConnectionDialog");
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Three-way answer: Yes stores the password and No does not. Cancel, any other result or
        /// an exception while showing the box gives null.
        /// </summary>
        public bool? ShouldStorePassword()
        {
            try
            {
                // The second button, No, is the default, and the uppercased framework label is
                // formatted into the warning text.
                switch (DesignUtils.ShowMessageBox(
                    string.Format(ResourceStrings.SaveSensitiveConnectionInfoMessage, "deco".ToUpper()),
                    ResourceStrings.SaveSensitiveConnectionInfoTitle,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2,
                    "Microsoft.VisualStudio.LinqSQLDesigner.SaveSensitiveConnectionInfo"))
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        return true;
                    case System.Windows.Forms.DialogResult.No:
                        return false;
                    default:
                        return null;
                }
            }
            catch (System.Exception)
            {
            }
            return null;
        }

        public void UnsupportedDatabaseObjectType()
        {
            DesignUtils.ShowMessageBox(
                ResourceStrings.UnsupportedDatabaseObjectTypeMessage,
                ResourceStrings.UnsupportedDatabaseObjectTypeTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                "Microsoft.VisualStudio.LinqSQLDesigner.UnsupportedDatabaseObjectTypeDialog");
        }
    }
}
