
namespace LannoTo.ORDesigner
{
    public class MyConst
    {
        public const string Company = "LannoTo Team";
        public const string Copyright = "Copyright @ LannoTo Team";
        public const string ProductName = "Visual Entity";
        public const string LannoToDesignerFileExtension = "deco";
        public const string L2SDesignerFileExtension = "l2s";
        public const string NHDesignerFileExtension = "nhib";

        /// <summary>
        /// This has the same value as LannoToDesignerFileExtension but is a separate constant, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string DesignerFileExtension = "deco";

        public const string ProductFullName = "Visual Entity for VS 2010";

        /// <summary>
        /// These are static fields, not constants, so callers read the current value at run time.
        /// </summary>
        public static string OfficalWebSite = "http://www.vendor.example";
        public static string ProductCheckUpdateUrl = "http://www.vendor.example/user/lastestversion.ashx";
        public static string VisitorsUrl = "http://www.vendor.example/user/Visitors.ashx";

        public const string ProductVersion = "1.4.2.10";
    }
}
