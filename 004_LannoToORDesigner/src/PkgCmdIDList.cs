/*
 * Integer constants holding the package's command identifiers, usable wherever a compile-time
 * constant is required.
 */
namespace LannoTo.ORDesigner
{
    using System.Runtime.CompilerServices;

    internal class PkgCmdIDList
    {
        public const int cmdidAbout = 0x2020;
        public const int cmdidLicense = 0x2030;
        public const int cmdidTest = 0x1110;
        public const int cmdidTopLevel = 0x1000;
    }
}
