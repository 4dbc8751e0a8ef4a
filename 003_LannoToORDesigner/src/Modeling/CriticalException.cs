namespace LannoTo.ORDesigner.Modeling
{
    using System;
    using System.Threading;

    /// <summary>
    /// Tells the exceptions a window must not swallow: the process cannot go on after them.
    /// </summary>
    internal static class CriticalException
    {
        public static bool IsCriticalException(Exception ex)
        {
            return ex is OutOfMemoryException || ex is StackOverflowException || ex is ThreadAbortException
                || ex is AccessViolationException || ex is System.Runtime.InteropServices.SEHException;
        }

        /// <summary>
        /// True for a critical exception, which the caller rethrows; any other is shown to the
        /// user and false returned.
        /// </summary>
        public static bool ThrowOrShow(IServiceProvider serviceProvider, Exception ex)
        {
            if (IsCriticalException(ex))
            {
                return true;
            }
            System.Windows.Forms.Design.IUIService uiService = serviceProvider == null ? null : serviceProvider.GetService(typeof(System.Windows.Forms.Design.IUIService)) as System.Windows.Forms.Design.IUIService;
            if (uiService != null)
            {
                uiService.ShowError(ex);
            }
            else
            {
                Common.DesignUtils.ShowMessageBox(ex.Message, null, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
