namespace LannoTo.ORDesigner.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the glyph strip of the attribute editor's tree.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class BranchGlyphs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal BranchGlyphs() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LannoTo.ORDesigner.Properties.BranchGlyphs", typeof(BranchGlyphs).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap BranchImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("BranchImage")));
            }
        }
    }
}
