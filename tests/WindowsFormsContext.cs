using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    // Tests open the designer's windows on xunit's threads, which run no message loop: Windows Forms must not
    // install its synchronization context there, or xunit's continuations are posted to a queue nobody reads.
    internal static class WindowsFormsContext
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void NoAutoInstall()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }
    }
}
