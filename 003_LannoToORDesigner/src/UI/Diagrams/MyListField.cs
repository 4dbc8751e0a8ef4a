/*
 * Implements a diagram list field that works out its own bounds, paints its items and maps mouse
 * points to items. Bounds come from GetHorizontals and GetVerticals, which resolve the field's
 * anchors or springs against the parent shape, sibling shapes or other shape fields. Unless both
 * top and bottom are anchored, GetBounds sets the height from the item count. In a snaked
 * (multi-column) list, DoPaint stores the item width and the visible row and column counts on the
 * container's SnakingInfo. DoHitTest reads those values back, so hit testing on a snaked list
 * depends on a paint having run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams.GraphObject;
using System.Reflection;

namespace LannoTo.ORDesigner.UI.Diagrams
{
    class MyListField : ListField
    {
        /// <summary>
        /// Single-bit masks tested against AnchoringBehavior.InvisibleCollapseFlags cast to int.
        /// The horizontal checks try left, then right, then middle, so when several bits are set
        /// the first match wins.
        /// </summary>
        private const int CollapseToLeftFlag = 1;
        private const int CollapseToRightFlag = 2;
        private const int CollapseToTopFlag = 4;
        private const int CollapseToBottomFlag = 8;
        private const int CollapseHorizontalToMiddleFlag = 16;
        private const int CollapseVerticalToMiddleFlag = 32;

        /// <summary>
        /// Stays null when the one-argument constructor is used, so IsWatermarkNeeded returns false
        /// and an empty list draws only its background.
        /// </summary>
        private string watermarkText = null;
        /// <summary>
        /// In a snaked list, replaces the text of the last visible slot when more items remain.
        /// CalculateMaximumItemWidth also uses its measured width as the minimum text width of
        /// every item, so a column can always hold it.
        /// </summary>
        private string moreText = null;
        /// <summary>
        /// Gives only the field name to the base; moreText is set locally to "..." and
        /// watermarkText stays null.
        /// </summary>
        public MyListField(string fieldName) : base( fieldName)
        {
            moreText=(string)"...";
        }
        /// <summary>
        /// Passes the texts to the base and keeps private copies, because DoPaint and
        /// CalculateMaximumItemWidth read these fields rather than base members.
        /// </summary>
        public MyListField(string fieldName, bool snakedList, string moreText, string watermarkText)
            : base(fieldName, snakedList, moreText, watermarkText)
        {
            this.watermarkText = watermarkText;
            this.moreText = moreText;
        }

        /// <summary>
        /// Builds the rectangle from the resolved edges: horizontals.X/Y are left/right and
        /// verticals.X/Y are top/bottom. For example, horizontals (10, 110) and verticals (20, 60)
        /// give X 10, Y 20, width 100, height 40.
        /// </summary>
        public override Microsoft.VisualStudio.Modeling.Diagrams.RectangleD GetBounds(ShapeElement parentShape)
        {
            PointD horizontals = GetHorizontals(parentShape);
            PointD verticals = GetVerticals(parentShape);
            RectangleD result = new RectangleD(
                horizontals.X,
                verticals.X,
                horizontals.Y - horizontals.X,
                verticals.Y - verticals.X);

            // Unless both the top and bottom are anchored, the height follows the content: an item
            // height of 16 with 3 items gives 48, raised to the minimum height if that is larger.
            // With zero items the height is the minimum height.
            if (!AnchoringBehavior.HasTopAnchor || !AnchoringBehavior.HasBottomAnchor)
            {
                result.Height = GetItemHeight(parentShape) * GetItemCount(parentShape);
                result.Height = Math.Max(result.Height, GetMinimumSize(parentShape).Height);
            }
            return result;
        }
        /// <summary>
        /// Converts a point inside the field into a row and column and records the hit on
        /// diagramHitTestInfo. Points outside GetBounds leave the hit info untouched.
        /// </summary>
        public override void DoHitTest(PointD point, ShapeElement parentShape, DiagramHitTestInfo diagramHitTestInfo)
        {
            RectangleD bounds = GetBounds(parentShape);
            if (bounds.Contains(point))
            {

                // Non-snaked default: one column that holds every item, with the full field width
                // as the column width.
                int count = GetItemCount(parentShape);
                int iVisibleRows = count;
                int iVisibleColumns = 1;
                float maxItemWidth = (float)bounds.Width;
                if (SnakedList)

                {
                    // For snaked lists, uses the column width and visible grid stored on
                    // SnakingInfo by the last DoPaint, so rows and columns match what was drawn.
                    IListFieldContainer listFieldContainer = parentShape as IListFieldContainer;
                    maxItemWidth = listFieldContainer.SnakingInfo.MaxItemWidth;
                    iVisibleRows = listFieldContainer.SnakingInfo.VisibleRows;
                    iVisibleColumns = listFieldContainer.SnakingInfo.VisibleColumns;
                }

                // Get the item that is being hit
                ListItemSubField listItemSubField = null;

                double itemHeight = GetItemHeight(parentShape);
                // An empty list or a zero item height produces no item sub-field; this also avoids
                // dividing by a zero height.
                if (count > 0 && itemHeight > 0)
                {
                    // Rows and columns are counted from the field's top-left corner. Example:
                    // bounds.Y 100, item height 16 and point.Y 140 give row 2. An X offset of 130
                    // with a column width of 60 gives column 2. With 5 visible rows the item index
                    // is 2 + 2*5 = 12, matching DoPaint's column-major order.
                    int iRow = (int)Math.Floor((point.Y - bounds.Y) / itemHeight);
                    int iColumn = (int)Math.Floor((point.X - bounds.X) / maxItemWidth);
                    int iLast = count - 1;
                    int i = iRow + (iColumn * iVisibleRows);
                    // Points below or beyond the last item keep listItemSubField null, so the hit
                    // lands on the field with no item.
                    if (i <= iLast)
                    {
                        // In a snaked list, the last visible slot shows moreText when items remain
                        // past it, so a click there selects no item. The final item itself is
                        // still selectable.
                        if ((SnakedList == false) || (i != (iVisibleRows * iVisibleColumns) - 1) || (i == iLast))
                        {

                            // The row is capped at the last index, and the column and visible row
                            // count are passed along so the sub-field can identify the item in the
                            // grid.
                            listItemSubField = new MyListItemSubField(Math.Min(iRow, iLast), iColumn, iVisibleRows);

                        }
                    }
                }

                // Set for every point inside the bounds, with a null sub-field when no item was
                // hit.
                diagramHitTestInfo.HitDiagramItem = new DiagramItem(parentShape, this, listItemSubField);
            }
        }
        /// <summary>
        /// Paints the background, then either the watermark or each item: selection fill, focus
        /// rectangle, image and text, in that order.
        /// </summary>
        public override void DoPaint(DiagramPaintEventArgs e, Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement parentShape)
        {
            IListFieldContainer listFieldContainer = parentShape as IListFieldContainer;
            // When the parent is not an IListFieldContainer, nothing is painted.
            if (listFieldContainer != null)
            {
                int itemCount = listFieldContainer.GetItemCount(this);
                // Whether the view control has focus decides between the active and inactive
                // selection brushes, and whether a focus rectangle is drawn.
                bool controlFocused = (e.View != null ? ((Control)e.View).Focused : false);

                // fullBounds uses this class's GetBounds, where height may follow the item count,
                // and it positions the items. textBounds comes from the base layout and only sets
                // how many snaked rows and columns fit.
                RectangleF fullBounds = RectangleD.ToRectangleF(GetBounds(parentShape));
                RectangleF textBounds = RectangleD.ToRectangleF(base.GetBounds(parentShape));
                float itemHeight = (float)GetItemHeight(parentShape);
                float textHeight = (float)GetItemTextHeight(parentShape);

                SizeF imageSize = SizeF.Empty;
                RectangleF itemBounds = new RectangleF();
                RectangleF imageBounds = new RectangleF();
                RectangleF imageSizeBounds = new RectangleF();
                RectangleF textBoundsInternal = new RectangleF();

                int visibleRows = itemCount;
                int visibleColumns = 1;
                float maxItemWidth = fullBounds.Width;

                StyleSet styleSet = parentShape.StyleSet;
                // Both fonts are disposed when painting ends. The brushes and pens are taken from
                // the style set and are not disposed here.
                using (Font normalFont = styleSet.GetFont(NormalFontId))
                {
                    using (Font alternateFont = styleSet.GetFont(AlternateFontId))
                    {
                        Brush normalTextBrush = styleSet.GetBrush(NormalTextBrushId);
                        Brush normalBackgroundBrush = styleSet.GetBrush(NormalBackgroundBrushId);
                        Brush disabledTextBrush = styleSet.GetBrush(DisabledTextBrushId);
                        Brush selectedTextBrush = styleSet.GetBrush(controlFocused ? SelectedTextBrushId : InactiveSelectedTextBrushId);
                        Brush selectedBackgroundBrush = styleSet.GetBrush(controlFocused ? SelectedBackgroundBrushId : InactiveSelectedBackgroundBrushId);
                        Brush selectedDisabledTextBrush = styleSet.GetBrush(controlFocused ? SelectedDisabledTextBrushId : InactiveSelectedDisabledTextBrushId);
                        Pen penFocus = styleSet.GetPen(FocusPenId);
                        Pen penFocusBkg = styleSet.GetPen(FocusBackgroundPenId);


                        // The background is filled before the empty check, so an empty list still
                        // clears its area.
                        e.Graphics.FillRectangle(normalBackgroundBrush, fullBounds);

                        // An empty list draws the watermark in gray inside textBounds when one is
                        // set, and stops there.
                        if (itemCount == 0)
                        {
                            if (IsWatermarkNeeded(parentShape))
                            {
                                Brush watermarkBrush = SystemBrushes.FromSystemColor(SystemColors.GrayText);
                                DiagramRenderTextHelper.Render(e, watermarkText, normalFont, watermarkBrush, textBounds, WatermarkFormat);
                            }
                            return;
                        }
                        // One draw-info object is reused for every item and cleared at the start
                        // of each iteration.
                        ItemDrawInfo drawInfo = new ItemDrawInfo();

                        if (SnakedList)
                        {
                            // Example: textBounds height 100 with item height 16 gives floor(6.25)
                            // = 6 rows. Width 200 with a column width of 70 gives 2 columns, so 12
                            // slots. Math.Max keeps at least one row and one column when the space
                            // is smaller than one item.
                            maxItemWidth = this.CalculateMaximumItemWidth(parentShape, e.Graphics);
                            visibleRows = (int)Math.Max(1, Math.Floor(textBounds.Height / itemHeight)); /* visibleRows as many items as can fit in the available height */
                            visibleColumns = (int)Math.Max(1, Math.Floor(textBounds.Width / maxItemWidth)); /* visibleColumns as many columns that can fit in the available width */
                            // Stored on the container so DoHitTest can rebuild the same grid.
                            listFieldContainer.SnakingInfo.MaxItemWidth = maxItemWidth;
                            listFieldContainer.SnakingInfo.VisibleColumns = visibleColumns;
                            listFieldContainer.SnakingInfo.VisibleRows = visibleRows;
                        }

                        // A single DiagramItem is reused for the selection and focus checks. Its
                        // sub-field's Row and Column are overwritten for each item before those
                        // checks.
                        DiagramItem parentItem = new DiagramItem(parentShape, this, new ListItemSubField(0));

                        DiagramItem focusedItem = (e.View != null) ? e.View.Selection.FocusedItem : null;
                        // While an edit is pending, the selection fill and the focus rectangle are
                        // both skipped.
                        bool hasPendingEdit = (e.View != null) && e.View.Selection.HasPendingEdit(e.View);

                        for (int i = 0; i < itemCount; i++)
                        {
                            // Ends painting once every visible slot of the snaked grid is filled;
                            // later items are not drawn.
                            if (SnakedList && (i >= (visibleRows * visibleColumns))) /* Have filled the columns so stop */
                            {
                                return;
                            }
                            drawInfo.Clear();
                            drawInfo.StringFormat = DefaultStringFormat;
                            drawInfo.Indent = DefaultItemIndent;
                            // The container fills in the item's text, image, font choice, disabled
                            // state and margins. The indent it supplies is then replaced by the
                            // Indent property.
                            listFieldContainer.GetItemDrawInfo(this, i, drawInfo);
                            drawInfo.Indent = this.Indent;
                            {
                                string strText = drawInfo.Text;
                                Image imageValue = drawInfo.Image;

                                Font currentFont = drawInfo.AlternateFont ? alternateFont : normalFont;

                                // Example: 12 slots and 20 items show moreText, with no image, in
                                // slot 11. With exactly 12 items, slot 11 is the last item and is
                                // drawn normally.
                                if (SnakedList && i == (visibleRows * visibleColumns - 1) && (i != itemCount - 1))
                                {
                                    strText = this.moreText;
                                    imageValue = null;
                                }
                                // The image size is taken from the first item that has an image
                                // and is reused for all later items.
                                if (imageSize == SizeF.Empty && imageValue != null)
                                {
                                    imageSize = ImageHelper.GetImageSize(imageValue);
                                }

                                // Column-major layout: with 6 visible rows, item 7 sits at row 1,
                                // column 1. In a non-snaked list visibleRows equals itemCount, so
                                // item i is at row i, column 0.
                                int iRow = i % visibleRows;
                                int iColumn = i / visibleRows;

                                itemBounds.X = fullBounds.X + (iColumn * maxItemWidth);
                                itemBounds.Y = fullBounds.Y + (iRow * itemHeight);
                                // Width is clipped at the field's right edge and never goes below
                                // zero, so a partly visible last column is narrowed.
                                itemBounds.Width = Math.Max(0, Math.Min(maxItemWidth, (fullBounds.Right - itemBounds.X)));
                                itemBounds.Height = itemHeight;

                                imageBounds.X = itemBounds.X + (float)drawInfo.Indent;
                                imageBounds.Y = itemBounds.Y;
                                imageBounds.Height = itemBounds.Height;
                                // The image slot is scaled to the item height. A 16x16 image with
                                // item height 20 gives a scale of 1.25 and a slot 20 wide. With no
                                // image yet the size is zero, so the slot width is 0.
                                float scale = (imageSize.Height == 0.0) ? 1 : (imageBounds.Height / imageSize.Height);
                                imageBounds.Width = imageSize.Width * scale;

                                // The image is centered in its slot at no more than its native
                                // size. A 16x16 image in a 20x20 slot is offset by 2 on each axis
                                // and is not stretched.
                                imageSizeBounds.X = imageBounds.X + Math.Max(0, (imageBounds.Width - imageSize.Width) / 2);
                                imageSizeBounds.Y = imageBounds.Y + Math.Max(0, (imageBounds.Height - imageSize.Height) / 2);
                                imageSizeBounds.Width = Math.Min(imageBounds.Width, imageSize.Width);
                                imageSizeBounds.Height = Math.Min(imageBounds.Height, imageSize.Height);

                                // Text starts after the image slot plus the item's image margin,
                                // is shifted down by the padding above the text, and is cut off at
                                // the item's bottom.
                                textBoundsInternal.X = imageBounds.Right + (float)drawInfo.ImageMargin;
                                textBoundsInternal.Y = itemBounds.Y + (float)this.GetPaddingAboveItemText(parentShape);
                                textBoundsInternal.Width = Math.Max(0, itemBounds.Right - textBoundsInternal.X);
                                textBoundsInternal.Height = Math.Min(itemBounds.Bottom, textBoundsInternal.Y + textHeight) - textBoundsInternal.Y;

                                //If a jagged selection rectangle is requested or this is a snaked list,
                                //fit the selection rectangle to the text width.
                                RectangleF selectionBounds;
                                // The selection width becomes indent + image slot + measured text
                                // width + FuzzDistance, capped by the space available. Empty text
                                // measures as zero.
                                if ((this.JaggedSelectionRectangle) || (this.SnakedList))
                                {
                                    float textWidth = 0;
                                    if (!(string.IsNullOrEmpty(strText)))
                                    {
                                        textWidth = DiagramRenderTextHelper.Measure(e.Graphics, strText, currentFont, textBoundsInternal.Location, drawInfo.StringFormat).Width;
                                    }

                                    textBoundsInternal.Width = Math.Min(textBoundsInternal.Width, textWidth);
                                    textBoundsInternal.Width += (float)VGConstants.FuzzDistance; //small distance away from border

                                    selectionBounds = new RectangleF();
                                    selectionBounds.X = itemBounds.X;
                                    selectionBounds.Y = itemBounds.Y;
                                    selectionBounds.Height = itemBounds.Height;

                                    selectionBounds.Width = (float)drawInfo.Indent + imageBounds.Width + textBoundsInternal.Width;
                                }
                                else
                                {
                                    //jagged selection rectangle off. 
                                    selectionBounds = itemBounds;
                                }


                                ((ListItemSubField)parentItem.SubField).Row = iRow;
                                ((ListItemSubField)parentItem.SubField).Column = iColumn;

                                // Without a view, nothing counts as selected or focused, so normal
                                // brushes are used.
                                bool selected = (e.View != null) ? e.View.Selection.Contains(parentItem) : false;
                                bool focused = (focusedItem != null) ? parentItem.Equals(focusedItem) : false;
                                if (selected && !hasPendingEdit)
                                {
                                    e.Graphics.FillRectangle(selectedBackgroundBrush, selectionBounds);
                                }

                                if (controlFocused)
                                {
                                    if (focused && !hasPendingEdit)
                                    {
                                        // draw focus around item rect
                                        DrawHelper.SafeDrawRectangle(e.Graphics, penFocusBkg, selectionBounds.X, selectionBounds.Y, selectionBounds.Width, selectionBounds.Height);
                                        DrawHelper.SafeDrawRectangle(e.Graphics, penFocus, selectionBounds.X, selectionBounds.Y, selectionBounds.Width, selectionBounds.Height);
                                    }
                                }

                                if (imageBounds.Width > 0 && imageValue != null)
                                {

                                    // For bitmaps, GDI+ MakeTransparent turns magenta pixels
                                    // transparent. It changes the bitmap object itself and runs on
                                    // every paint.
                                    Bitmap bmap = imageValue as Bitmap;
                                    if (bmap != null)
                                    {
                                        bmap.MakeTransparent(Color.Magenta);
                                    }
                                    // The snapped path draws at native size at a pixel-aligned
                                    // point. CanSnapToPixel returns false here, so unless a
                                    // subclass overrides it the image is drawn into
                                    // imageSizeBounds.
                                    if (e.Graphics.PageScale == 1.0 && this.CanSnapToPixel())
                                    {
                                        PointF oldLocation = imageSizeBounds.Location;
                                        PointF newLocation = SnapToPixel(e.Graphics, oldLocation);
                                        e.Graphics.DrawImage(imageValue, newLocation);
                                    }
                                    else
                                    {
                                        e.Graphics.DrawImage(imageValue, imageSizeBounds);
                                    }
                                }

                                if (!string.IsNullOrEmpty(strText))
                                {

                                    Brush textBrush;
                                    // The brush depends on both the disabled and selected states:
                                    // four combinations, with the selected ones following control
                                    // focus.
                                    if (drawInfo.Disabled)
                                    {
                                        textBrush = selected ? selectedDisabledTextBrush : disabledTextBrush;
                                    }
                                    else
                                    {
                                        textBrush = selected ? selectedTextBrush : normalTextBrush;
                                    }

                                    DiagramRenderTextHelper.Render(e, strText, currentFont, textBrush, textBoundsInternal, drawInfo.StringFormat);
                                }
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// The indent for every painted item comes from the designer's general settings page, not
        /// from the container's draw info.
        /// </summary>
        internal double Indent
        {
            get { return DesignerOptions.GeneralSettingsPage.ListItemIndent; }
        }
        /// <summary>
        /// True only when there are no items and a non-empty watermark text exists.
        /// </summary>
        private bool IsWatermarkNeeded(ShapeElement parentShape)
        {
            return ((GetItemCount(parentShape) == 0) && !string.IsNullOrEmpty(watermarkText));
        }
        /// <summary>
        /// Virtual switch for pixel snapping in DoPaint and SnapToPixel; false here.
        /// </summary>
        internal virtual bool CanSnapToPixel()
        {
            return false;
        }

        /// <summary>
        /// Snaps a location to device pixels.
        /// </summary>
        internal PointF SnapToPixel(Graphics g, PointF location)
        {
            // Adds the transform offset, multiplies by DPI, rounds, divides back and removes the
            // offset. Example: DpiX 96 and an offset X of 1.013 give 97.248, rounded to 97, then
            // 1.0104. When the page scale is not 1 or snapping is off, the location is returned
            // unchanged.
            PointF finalPoint = new PointF();
            if (g.PageScale == 1.0 && this.CanSnapToPixel())
            {
                location.X += g.Transform.OffsetX;
                location.Y += g.Transform.OffsetY;
                finalPoint.X = (float)((Math.Round(location.X * g.DpiX)) / g.DpiX) - g.Transform.OffsetX;
                finalPoint.Y = (float)((Math.Round(location.Y * g.DpiY)) / g.DpiY) - g.Transform.OffsetY;
                return finalPoint;
            }
            else
            {
                return location;
            }
        }
        /// <summary>
        /// Returns the widest item, where width = indent + image scaled to the item height + image
        /// margin + max(text width, moreText width). Only the normal font is used for measuring.
        /// </summary>
        private float CalculateMaximumItemWidth(ShapeElement parentShape, Graphics graphics)
        {
            IListFieldContainer listFieldContainer = parentShape as IListFieldContainer;
            if (listFieldContainer == null)
            {
                // When the parent is not a container the result is 0, and DoPaint's column count
                // then relies on Math.Max to stay at least 1.
                return 0;
            }

            ItemDrawInfo drawInfo = new ItemDrawInfo();
            int itemCount = listFieldContainer.GetItemCount(this);
            float itemHeight = (float)GetItemHeight(parentShape);
            SizeF imageSize = SizeF.Empty;
            float maximumItemWidth = 0;

            using (Font normalFont = parentShape.StyleSet.GetFont(NormalFontId))
            {
                // Measured once and used as the minimum text width, so empty and short items still
                // leave room for moreText.
                SizeF sizeMoreText = DiagramRenderTextHelper.Measure(graphics, moreText, normalFont);
                float moreTextWidth = sizeMoreText.Width;

                for (int i = 0; i < itemCount; i++)
                {
                    drawInfo.Clear();
                    drawInfo.StringFormat = DefaultStringFormat;
                    drawInfo.Indent = DefaultItemIndent;
                    listFieldContainer.GetItemDrawInfo(this, i, drawInfo);

                    // As in DoPaint, only the first item's image sets the size that is scaled for
                    // all items.
                    if (imageSize == SizeF.Empty && drawInfo.Image != null)
                    {
                        imageSize = ImageHelper.GetImageSize(drawInfo.Image);
                    }

                    float scale = (imageSize.Height == 0.0) ? 1 : (itemHeight / imageSize.Height);
                    float imageWidth = imageSize.Width * scale;

                    string strText = drawInfo.Text;
                    float textWidth = moreTextWidth;
                    if (!string.IsNullOrEmpty(strText))
                    {
                        PointF pt = new PointF(0, 0);

                        textWidth = Math.Max(DiagramRenderTextHelper.Measure(graphics, strText, normalFont, pt, drawInfo.StringFormat).Width, moreTextWidth);
                    }

                    // The indent here is the one left by GetItemDrawInfo, starting from
                    // DefaultItemIndent.
                    float itemWidth = (float)drawInfo.Indent + imageWidth + (float)drawInfo.ImageMargin + textWidth;

                    maximumItemWidth = Math.Max(maximumItemWidth, itemWidth);
                }
            }

            return maximumItemWidth;
        }

        /// <summary>
        /// Returns the left (X) and right (Y) edges in parent-relative units. With no anchors and
        /// no spring the result is 0 to the minimum width.
        /// </summary>
        internal PointD GetHorizontals(ShapeElement parentShape)
        {
            MyAnchorTarget anchor1, anchor2;
            double coordinate1 = 0.0;
            double size = this.GetMinimumSize(parentShape).Width;
            double coordinate2 = size;
            MyAnchoringBehavior behavior = new MyAnchoringBehavior(AnchoringBehavior);
            // Any horizontal spring replaces the left and right anchors completely.
            MySuspension hspring = (MySuspension)behavior.horizontalSprings;
            if (hspring == null)
            {
                anchor1 = behavior.leftAnchor;
                anchor2 = behavior.rightAnchor;

                // For the parent's left edge, the coordinate is percentage * parent width +
                // margin. Example: width 200, percentage 0.1 and margin 5 give 25. For the right
                // edge it is 200 - 20 + 5 = 185.
                if (anchor1 is MyAnchorTargetParentEdge)
                {
                    MyAnchorTargetParentEdge anchor = (MyAnchorTargetParentEdge)anchor1;
                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                        coordinate1 = anchor.Percentage * ((ShapeElement)parentShape).BoundingBox.Width + anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                        coordinate1 = ((ShapeElement)parentShape).BoundingBox.Width - anchor.Percentage * ((ShapeElement)parentShape).BoundingBox.Width + anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorLeftOrRightText);
                }
                else if (anchor1 is MyAnchorTargetShape)
                {
                    // Sibling-shape anchors measure from that shape's bounding box edges plus the
                    // percentage of its width.
                    MyAnchorTargetShape anchor = (MyAnchorTargetShape)anchor1;
                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                        coordinate1 = anchor.TargetShape.BoundingBox.Left + anchor.TargetShape.BoundingBox.Width * anchor.Percentage + anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                        coordinate1 = anchor.TargetShape.BoundingBox.Right - anchor.TargetShape.BoundingBox.Width * anchor.Percentage + anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorToRightOfLeftOfSiblingShape);
                }
                else if (anchor1 is MyAnchorTargetShapeField)
                {
                    MyAnchorTargetShapeField anchor = (MyAnchorTargetShapeField)anchor1;

                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                    {
                        // The other field's extent comes from its non-public GetHorizontals,
                        // called by reflection. p.X is its left and p.Y its right, so a percentage
                        // moves inward from the chosen edge.
                        PointD p = TargetShapeField_GetHorizontals(anchor.TargetShapeField, new object[] { parentShape });
                        coordinate1 = p.X + (p.Y - p.X) * anchor.Percentage + anchor.Margin;
                    }
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                    {
                        PointD p = TargetShapeField_GetHorizontals(anchor.TargetShapeField, new object[] { parentShape });
                        coordinate1 = p.Y - (p.Y - p.X) * anchor.Percentage + anchor.Margin;
                    }
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorToRightOfLeftOfSiblingShapeField);
                }

                // For the right anchor the margin is subtracted, pulling the edge inward. Example:
                // parent right edge, percentage 0 and margin 5 with width 200 give 195.
                if (anchor2 is MyAnchorTargetParentEdge)
                {
                    MyAnchorTargetParentEdge anchor = (MyAnchorTargetParentEdge)anchor2;
                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                        coordinate2 = anchor.Percentage * ((ShapeElement)parentShape).BoundingBox.Width - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                        coordinate2 = ((ShapeElement)parentShape).BoundingBox.Width - anchor.Percentage * ((ShapeElement)parentShape).BoundingBox.Width - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorLeftOrRightText);
                }
                else if (anchor2 is MyAnchorTargetShape)
                {
                    MyAnchorTargetShape anchor = (MyAnchorTargetShape)anchor2;
                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                        coordinate2 = anchor.TargetShape.BoundingBox.Left + anchor.TargetShape.BoundingBox.Width * anchor.Percentage - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                        coordinate2 = anchor.TargetShape.BoundingBox.Right - anchor.TargetShape.BoundingBox.Width * anchor.Percentage - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorToRightOfLeftOfSiblingShape);
                }
                else if (anchor2 is MyAnchorTargetShapeField)
                {
                    MyAnchorTargetShapeField anchor = (MyAnchorTargetShapeField)anchor2;
                    // Unlike the left anchor, the other field's extent is fetched before the side
                    // check, so an invalid side still runs the reflection call.
                    PointD p = TargetShapeField_GetHorizontals(anchor.TargetShapeField, new object[] { parentShape });

                    if (anchor.Side == AnchoringBehavior.Edge.Left)
                        coordinate2 = p.X + (p.Y - p.X) * anchor.Percentage - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Right)
                        coordinate2 = p.Y - (p.Y - p.X) * anchor.Percentage - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidRightAnchorToRightOfLeftOfSiblingShapeField);
                }

                // With one anchor, the field keeps its minimum width measured from that anchor.
                // Example: right edge 195 and size 40 give a left edge of 155.
                if (anchor1 == null && anchor2 != null)
                    coordinate1 = coordinate2 - size;
                if (anchor1 != null && anchor2 == null)
                    coordinate2 = coordinate1 + size;
            }
            else
            {
                // If there are any springs, there must be only one spring so both anchors
                // must have valid values.

                // First get individual target anchors coordinates
                anchor1 = hspring.Head;
                anchor2 = hspring.Foot;
                // A spring needs both a head and a foot target; a missing one throws.
                if (anchor1 == null || anchor2 == null)
                    throw new InvalidOperationException(DesignSurfaceStrings.SpringNeedsTwoAnchorTargetsText);

                // Spring example: p1 10, p2 110, percentage 0.5 and size 40 put the center at 60,
                // so the left edge is 40 and the right edge 80.
                double p1 = anchor1.GetCoordinate(parentShape);
                double p2 = anchor2.GetCoordinate(parentShape);

                // We just work out the position of the top anchor since since there's
                // only one spring all we need is the percentage along the spring. Also
                // since there is a spring we no the shape size must be equal to the
                // size of component. This allows up to calculate the bottom coordinate.
                coordinate1 = p1 + (p2 - p1) * hspring.Percentage - size / 2;
                coordinate2 = coordinate1 + size;
            }


            // An invisible field collapses to zero width at its left, its right or its midpoint,
            // checked in that order. With no collapse bit set it keeps its full extent.
            if (!this.GetVisible(parentShape))
            {
                if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseToLeftFlag) == CollapseToLeftFlag)
                {
                    coordinate2 = coordinate1;
                }
                else if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseToRightFlag) == CollapseToRightFlag)
                {
                    coordinate1 = coordinate2;
                }
                else if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseHorizontalToMiddleFlag) == CollapseHorizontalToMiddleFlag)
                {
                    coordinate1 = coordinate2 = (coordinate1 + coordinate2) / 2;
                }
            }

            return new PointD(coordinate1, coordinate2);
        }

        /// <summary>
        /// The vertical counterpart of GetHorizontals, returning top (X) and bottom (Y) with the
        /// same percentage, margin, single-anchor and spring rules, using heights instead of
        /// widths.
        /// </summary>
        private PointD GetVerticals(ShapeElement parentShape)
        {
            double coordinate1 = 0.0;
            double coordinate2 = 0.0;
            double size = this.GetMinimumSize(parentShape).Height;
            MyAnchoringBehavior behavior = new MyAnchoringBehavior(AnchoringBehavior);
            MySuspension vspring = behavior.verticalSprings;
            // These anchors are read before the spring check, and the spring branch overwrites
            // them with the spring's head and foot.
            MyAnchorTarget anchor1 = behavior.topAnchor;
            MyAnchorTarget anchor2 = behavior.bottomAnchor;
            // Get anchors First
            coordinate2 = size;

            if (vspring == null)
            {
                // Example: parent height 100, top edge, percentage 0 and margin 4 give a top of 4.
                // The bottom edge with percentage 0.5 gives 100 - 50 + 4 = 54.
                if (anchor1 is MyAnchorTargetParentEdge)
                {
                    MyAnchorTargetParentEdge anchor = (MyAnchorTargetParentEdge)anchor1;
                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate1 = anchor.Percentage * parentShape.BoundingBox.Height + anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate1 = parentShape.BoundingBox.Height - anchor.Percentage * parentShape.BoundingBox.Height + anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfParentShape);
                }
                else if (anchor1 is MyAnchorTargetShape)
                {
                    MyAnchorTargetShape anchor = (MyAnchorTargetShape)anchor1;
                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate1 = anchor.TargetShape.BoundingBox.Top + anchor.TargetShape.BoundingBox.Height * anchor.Percentage + anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate1 = anchor.TargetShape.BoundingBox.Bottom - anchor.TargetShape.BoundingBox.Height * anchor.Percentage + anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfSiblingShape);
                }
                else if (anchor1 is MyAnchorTargetShapeField)
                {
                    MyAnchorTargetShapeField anchor = (MyAnchorTargetShapeField)anchor1;
                    PointD p = this.TargetShapeField_GetVerticals(anchor.TargetShapeField, new object[] { parentShape });

                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate1 = p.X + (p.Y - p.X) * anchor.Percentage + anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate1 = p.Y - (p.Y - p.X) * anchor.Percentage + anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfSiblingShapeField);
                }

                // The bottom anchor subtracts its margin. Example: parent bottom edge, percentage
                // 0 and margin 4 with height 100 give 96.
                if (anchor2 is MyAnchorTargetParentEdge)
                {
                    MyAnchorTargetParentEdge anchor = (MyAnchorTargetParentEdge)anchor2;
                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate2 = anchor.Percentage * parentShape.BoundingBox.Height - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate2 = parentShape.BoundingBox.Height - anchor.Percentage * parentShape.BoundingBox.Height - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfParentShape);
                }
                else if (anchor2 is MyAnchorTargetShape)
                {
                    MyAnchorTargetShape anchor = (MyAnchorTargetShape)anchor2;
                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate2 = anchor.TargetShape.BoundingBox.Top + anchor.TargetShape.BoundingBox.Height * anchor.Percentage - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate2 = anchor.TargetShape.BoundingBox.Bottom - anchor.TargetShape.BoundingBox.Height * anchor.Percentage - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfSiblingShape);
                }
                else if (anchor2 is MyAnchorTargetShapeField)
                {
                    MyAnchorTargetShapeField anchor = (MyAnchorTargetShapeField)anchor2;
                    PointD p = this.TargetShapeField_GetVerticals(anchor.TargetShapeField, new object[] { parentShape });

                    if (anchor.Side == AnchoringBehavior.Edge.Top)
                        coordinate2 = p.X + (p.Y - p.X) * anchor.Percentage - anchor.Margin;
                    else if (anchor.Side == AnchoringBehavior.Edge.Bottom)
                        coordinate2 = p.Y - (p.Y - p.X) * anchor.Percentage - anchor.Margin;
                    else
                        throw new InvalidOperationException(DesignSurfaceStrings.InvalidBottomAnchorToBottomOfTopOfSiblingShapeField);
                }

                // With only one vertical anchor, the field keeps its minimum height from that
                // anchor. With neither, it spans 0 to the minimum height.
                if (anchor1 == null && anchor2 != null)
                {
                    coordinate1 = coordinate2 - size;
                }
                if (anchor1 != null && anchor2 == null)
                {
                    coordinate2 = coordinate1 + size;
                }
            }
            else
            {
                // If there are any springs, there must be only one spring so both anchors
                // must have valid values.

                // First get individual target anchors coordinates
                anchor1 = vspring.Head;
                anchor2 = vspring.Foot;
                if (anchor1 == null || anchor2 == null)
                    throw new InvalidOperationException(DesignSurfaceStrings.SpringNeedsTwoAnchorTargetsText);

                // Both spring ends resolve through the anchor targets; the field's top is centered
                // on the spring percentage minus half the minimum height.
                double p1 = anchor1.GetCoordinate(parentShape);
                double p2 = anchor2.GetCoordinate(parentShape);

                // We just work out the position of the top anchor since since there's
                // only one spring all we need is the percentage along the spring. Also
                // since there is a spring we no the shape size must be equal to the
                // size of component. This allows up to calculate the bottom coordinate.
                coordinate1 = p1 + (p2 - p1) * vspring.Percentage - size / 2;
                coordinate2 = coordinate1 + size;
            }

            // Top collapse wins over bottom, and bottom over middle; each reduces the height to
            // zero at that position.
            if (!this.GetVisible(parentShape))
            {
                if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseToTopFlag) == CollapseToTopFlag)
                {
                    coordinate2 = coordinate1;
                }
                else if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseToBottomFlag) == CollapseToBottomFlag)
                {
                    coordinate1 = coordinate2;
                }
                else if (((int)this.AnchoringBehavior.InvisibleCollapseFlags & CollapseVerticalToMiddleFlag) == CollapseVerticalToMiddleFlag)
                {
                    coordinate1 = coordinate2 = (coordinate1 + coordinate2) / 2;
                }
            }

            return new PointD(coordinate1, coordinate2);
        }

        /// <summary>
        /// Calls the target field's non-public instance GetVerticals through reflection, using the
        /// field's runtime type. The boxed result is unboxed as PointD, so a method with another
        /// return type fails the cast.
        /// </summary>
        private PointD TargetShapeField_GetVerticals(object field, object[] args)
        {
            return (PointD)field.GetType().InvokeMember("GetVerticals",
                System.Reflection.BindingFlags.InvokeMethod
                | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance,
                null,
                field,
                args);
        }

        /// <summary>
        /// Static twin of TargetShapeField_GetVerticals for the horizontal extent, used by
        /// GetHorizontals.
        /// </summary>
        private static PointD TargetShapeField_GetHorizontals(object field, object[] args)
        {
            return (PointD)field.GetType().InvokeMember("GetHorizontals",
                System.Reflection.BindingFlags.InvokeMethod
                | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance,
                null,
                field,
                args);
        }

        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        public override void OnMouseMove(DiagramMouseEventArgs e)
        {
            base.OnMouseMove(e);
        }
    }


}
