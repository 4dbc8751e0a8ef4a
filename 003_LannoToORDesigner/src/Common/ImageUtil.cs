/*
 * Builds 16-pixel-high icon strips by drawing glyphs side by side into a new bitmap. The static
 * constructor loads the shared member image list and makes magenta pixels transparent in the key
 * and query glyphs. The access-glyph methods pick entries from that list, and MergeGlyphs joins
 * each one after a key or blank slot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.CodeDom;
using System.Collections.Generic;
using LannoTo.ORDesigner.VSDesignerWrap;
using System.CodeDom.Compiler;
using LannoTo.ORDesigner.Resources;


namespace LannoTo.ORDesigner.Common
{
	class ImageUtil
	{
		enum QueryTypeImage
		{
			Unset,
			Insert,
			Update,
			Delete,
			Select,
		}

		const int EmptyGlyphWidth = 11;
		const int GlyphHeight = 16;
		
		/// <summary>
		/// Static initializers run in textual order, so this is set before QueryTypeImages copies
		/// it and slot 0 of that array is not null.
		/// </summary>
		public static Bitmap EmptyGlyph = new Bitmap(EmptyGlyphWidth, GlyphHeight);
		static readonly ImageList memberImages;
		public static Bitmap PrimaryKeyGlyph = ResourceGraphics.PrimaryKey;
		
		static readonly Image[] QueryTypeImages = new Image[] {
			//Empty image, unset.
			EmptyGlyph,
			//Insert Query Type image
			ResourceGraphics.InsertQuery,
			//Update Query Type image
			ResourceGraphics.UpdateQuery,
			//Delete Query Type image
			ResourceGraphics.DeleteQuery,
			//Select Query Type image
			ResourceGraphics.SelectQuery	
		};

		static readonly Color TransparentColor = Color.Magenta;


		static ImageUtil()
		{

			try
			{
				// On failure memberImages stays null, so later indexing throws, and
				// GetPropertyImage returns null in that case.
				memberImages = ClassViewImages.GetImageList();
			}
			catch (Exception e)
			{
				DiagramUtils.LogError(e);
			}

			PrimaryKeyGlyph.MakeTransparent(TransparentColor);

			foreach (Image image in QueryTypeImages)
			{
				Bitmap bitmap = (Bitmap)image;
				if (bitmap != null)
					bitmap.MakeTransparent(TransparentColor);
			}
		}

		static int FromMemberArributes(MemberAttributes Access)
		{
			// Only the access bits are compared; any access value not listed maps to 0, the same
			// as Public.
			switch (Access & MemberAttributes.AccessMask)
			{
				case MemberAttributes.Assembly: return 1;
				case MemberAttributes.Family: return 3;
				case MemberAttributes.FamilyOrAssembly: return 2;
				case MemberAttributes.Private: return 4;
				case MemberAttributes.Public: return 0;
			}
			return 0;
		}

		public static Image GetMethodAccessGlyph(MemberAttributes Access)
		{
			// Example: Private gives 18 * 4 + 4 = 76.
			int glyphOffset = 18 * 4 + FromMemberArributes(Access);
			return memberImages.Images[glyphOffset];
		}

		public static Image GetPropertyAccessGlyph(MemberAttributes Access)
		{
			// Example: Family gives 18 * 5 + 12 + 3 = 105.
			int glyphOffset = 18 * 5 + 12 + FromMemberArributes(Access);
			return memberImages.Images[glyphOffset];
		}
		public static Image GetPropertyImage()
		{
			return GetPropertyImage(false, MemberAttributes.Public);
		}
		public static Image GetNavigationPropertyImage()
		{
			
			Image[] images = new Image[] { EmptyGlyph, ResourceGraphics.NavigationProperty };

			return ImageUtil.MergeGlyphs(images, 0, 0, 0);
		}

		public static Image GetPropertyImage(bool IsPrimaryKey, MemberAttributes Access)
		{
			try
			{
				Image[] images = new Image[]
				{
					IsPrimaryKey ? PrimaryKeyGlyph : EmptyGlyph,
					GetPropertyAccessGlyph(Access)
				};
				return ImageUtil.MergeGlyphs(images, 0, 0, 0);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static Image MergeGlyphs(IEnumerable<Image> Glyphs, int PadLeft, int PadRight, int PadBetween)
		{
			// Width is both pads plus each non-null glyph's width and one gap, minus the gap after
			// the last; an 11- and a 16-pixel glyph with no padding give 27.
			int width = PadLeft + PadRight;
			foreach (Image glyph in Glyphs)
				if (glyph != null)
					width += glyph.Width + PadBetween;
			width -= PadBetween;
			Bitmap outputImage = new Bitmap(width, GlyphHeight);
			Graphics gOutput = Graphics.FromImage(outputImage);
			int x = PadLeft;
			foreach (Image glyph in Glyphs)
			{
				if (glyph != null)
				{
					gOutput.DrawImage(glyph, new Point(x, 0));
					x += glyph.Width + PadBetween;
				}
			}
			gOutput.Dispose();

			return outputImage;
		}
	}
}
