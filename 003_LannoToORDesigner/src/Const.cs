/*
 * Holds the package's fixed strings: resource base names, template and designer file extensions,
 * directive names, product display text and web endpoints.
 */
#region


#endregion

namespace LannoTo.ORDesigner
{
	public static class Const
	{
		#region UI resource

		public const string DslPackageUIResource = "LannoTo.ORDesigner.Properties.Resources";

		#endregion UI resource

		#region code generate

		public const string TemplateExtension = ".tt";
		public const string GenerateResource = "LannoTo.ORDesigner.GeneratedCode.DomainModelResx";

		#endregion

		#region designer file

		public const string ResourceString = "LannoTo.ORDesigner.Properties.DslResources";
        public const string DefaultDiagramExtension = ".diagram";
        public const string DefaultViewExtension = ".view";
        public const string DefaultMappingExtension = ".map";

        public const string DirectiveName = "VisualEntity";
        public const string DirectiveProcessorName = "VECodeGenerator";
        

		public const string Company = "LannoTo Team";
		public const string Copyright = "Copyright @ LannoTo Team";
		public const string ProductName = "Visual Entity";
        /// <summary>
        /// These extensions have no leading dot, unlike the ones above; DesignerFileExtension has
        /// the same value as LannoToDesignerFileExtension.
        /// </summary>
        public const string LannoToDesignerFileExtension = "deco";
        public const string L2SDesignerFileExtension = "l2s";
        public const string NHDesignerFileExtension = "nhib";
        public const string DesignerFileExtension = "deco";
		public const string ProductFullName = "Visual Entity for VS 2010";
        public const string ProductVersion = "1.4.2.10";

		#endregion designer file

        #region Internet resource

        /// <summary>
        /// These are mutable static fields rather than constants, so code can reassign them at run
        /// time, and every reader then sees the new value.
        /// </summary>
        public static string OfficalWebSite = "http://www.product.example";
        public static string ProductCheckUpdateUrl = "http://www.product.example/user/lastestversion.ashx";

        public static string VisitorsUrl = "http://www.product.example/user/Visitors.ashx"; 

        #endregion
	}
}
