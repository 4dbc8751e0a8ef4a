/*
 * Declares a hook that data sources implement to finish initializing once loading has completed.
 */
using LannoTo.VSDesigner.Data;
using Microsoft.VisualStudio.Data.Services;
using LannoTo.VSDesigner.Data.Schema;
using LannoTo.VSDesigner.Data.Local;
namespace LannoTo.VSDesigner.DataSource
{
    internal interface IDataSourceInitAfterLoading
    {
        void InitializeAfterLoading();
    }
}
