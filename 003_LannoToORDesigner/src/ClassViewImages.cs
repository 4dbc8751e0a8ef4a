using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.VirtualTreeGrid;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The class view glyphs: groups of 18 per kind of member (methods from 72, properties from 102), each
    /// with its access variants. The glyphs are blank placeholders.
    /// </summary>
    internal static class ClassViewImages
    {
        private const int GlyphCount = 18 * 6;
        private static ImageList imageList;

        public static ImageList GetImageList()
        {
            if (imageList == null)
            {
                imageList = new ImageList { ImageSize = new Size(16, 16) };
                for (int i = 0; i < GlyphCount; i++)
                {
                    imageList.Images.Add(new Bitmap(16, 16));
                }
            }
            return imageList;
        }

        public static ImageList GetImageList(IBranch branch)
        {
            return GetImageList();
        }
    }
}
