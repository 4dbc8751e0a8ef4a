/*
 * Builds an image list from one bitmap strip on first access and hands the same list back on every
 * later call; the four constants are plain index values kept beside it.
 */
namespace LannoTo.ORDesigner.UI {
    using System.Drawing;
    using System.Windows.Forms;
    using LannoTo.ORDesigner.Properties;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    
    internal static class BranchGlyphs {

        public const short CloseParameterIndex = 2;
        
        public const short OpenCloseParameterIndex = 0;
        
        public const short OpenParameterIndex = 1;

        public const short ParameterSeparatorIndex = 3;
        
        private static ImageList imageList;

        /// <summary>
        /// to get the image list for the pattern
        /// </summary>
        public static ImageList ImageList {
            get {
                if ((imageList == null)) {
                    Bitmap bitmap = LannoTo.ORDesigner.Properties.BranchGlyphs.BranchImage;
                    // Pixels of exactly this color become transparent, both in the bitmap and
                    // through the list's TransparentColor.
                    Color transparency = Color.FromArgb(255, 0, 255);
                    bitmap.MakeTransparent(transparency);
                    imageList = new ImageList();
                    imageList.TransparentColor = transparency;
                    // Each image is square with the bitmap's height as its side, so AddStrip cuts
                    // the strip by width; a 64x16 bitmap yields four 16x16 images.
                    imageList.ImageSize = new Size(bitmap.Height, bitmap.Height);
                    imageList.ColorDepth = ColorDepth.Depth24Bit;
                    imageList.Images.AddStrip(bitmap);
                }
                return imageList;
            }
        }
    }
}
