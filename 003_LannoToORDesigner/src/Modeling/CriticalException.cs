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
    }
}
