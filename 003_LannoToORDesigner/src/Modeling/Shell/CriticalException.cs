namespace LannoTo.ORDesigner.Modeling.Shell
{
    using System;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Decides what happens to an exception caught in a window's message handling.
    /// </summary>
    internal static class CriticalException
    {
        /// <summary>
        /// True for an exception the process cannot go on after, which the caller rethrows; any
        /// other is shown to the user and false returned.
        /// </summary>
        internal static bool ThrowOrShow(IServiceProvider serviceProvider, Exception exception)
        {
            if (LannoTo.ORDesigner.Modeling.CriticalException.IsCriticalException(exception))
            {
                return true;
            }
            IUIService uiService = serviceProvider == null ? null : serviceProvider.GetService(typeof(IUIService)) as IUIService;
            if (uiService != null)
            {
                uiService.ShowError(exception);
            }
            else
            {
                Common.DesignUtils.ShowMessageBox(exception.Message, null, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
