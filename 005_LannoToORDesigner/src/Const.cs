namespace LannoTo.ORDesigner
{
    /// <summary>
    /// 定义常量类
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// 公司名称
        /// </summary>
        public const string Company = "LannoTo Team";

        /// <summary>
        /// 产品版权
        /// </summary>
        public const string Copyright = @"Copyright @ LannoTo Team";

        /// <summary>
        /// 产品名称
        /// </summary>
        public const string ProductName = "Visual Entity";

        /// <summary>
        /// LannoTo designer文件后缀
        /// </summary>
        public const string LannoToDesignerFileExtension = "deco";

        /// <summary>
        /// Linq2SQL designer 文件后缀
        /// </summary>
        public const string L2SDesignerFileExtension = "l2s";

        /// <summary>
        /// NHibernate 文件后缀
        /// </summary>
        public const string NHDesignerFileExtension = "nhib";

        /// <summary>
        /// 产品扩展名
        /// </summary>
        public const string DesignerFileExtension = LannoToDesignerFileExtension;

        /// <summary>
        /// 产品全名
        /// </summary>
        public const string ProductFullName = ProductName + " for VS 2010";

        /// <summary>
        /// 产品版本
        /// </summary>
        public const string ProductVersion = "1.4.2.10";

        /// <summary>
        /// 产品主页
        /// </summary>
        public static string OfficalWebSite = @"http://www.vendor-site.example";

        /// <summary>
        /// 检查更新URL
        /// </summary>
        public static string ProductCheckUpdateUrl = @"http://www.vendor-site.example/user/lastestversion.ashx";

        /// <summary>
        /// 用户跟踪URL
        /// </summary>
        public static string VisitorsUrl = @"http://www.vendor-site.example/user/Visitors.ashx";
    }
}
