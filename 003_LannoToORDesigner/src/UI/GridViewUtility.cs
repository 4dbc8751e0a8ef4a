/*
 * Extension methods that reach into a WinForms PropertyGrid through reflection: they read its
 * non-public gridView control and that control's allGridEntries collection, and call the grid
 * view's GetRectangle method. On top of this they find the grid item labelled "Constructor", hide
 * the grid's first child control, and show or hide a small error-icon label next to a given grid
 * item. The error label is created once per grid item, tagged with that item, and found again
 * through the tag on later calls.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Label = System.Windows.Forms.Label;
using System.IO;

namespace LannoTo.ORDesigner.UI
{
    internal static class GridViewUtility
    {
        /// <summary>
        /// 获取一个propertyGrid中所有的GridItem对象
        /// </summary>
        /// <param name="propertyGird"></param>
        /// <returns></returns>
        public static GridItemCollection GetAllGirdItems(this PropertyGrid propertyGird)
        {
            // gridView is a non-public field, so it is read through InvokeMember with GetField. If
            // the field is missing, reflection throws MissingFieldException.
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField;
            Control gridView = typeof(PropertyGrid).InvokeMember(
                "gridView",
                flags,
                null,
                propertyGird,
                null) as Control;
            flags = BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance;
            // allGridEntries is read from the grid view's runtime type, because it is not a member
            // of PropertyGrid itself.
            GridItemCollection results = (gridView.GetType()).InvokeMember(
                "allGridEntries",
                flags,
                null,
                gridView,
                null) as GridItemCollection;
            return results;
        }

        /// <summary>
        /// 获取grid的某一行的Rectangle
        /// </summary>
        /// <param name="propertyGird"></param>
        /// <param name="row"></param>
        /// <param name="flRow"></param>
        /// <returns></returns>
        public static Rectangle GetRectangle(this PropertyGrid propertyGird, int row, int flRow)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField;
            Control gridView = typeof(PropertyGrid).InvokeMember(
                "gridView",
                flags,
                null,
                propertyGird,
                null) as Control;
            // The grid view's GetRectangle method is called with the row index and flRow. The
            // boxed result is unboxed to a Rectangle.
            flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod;
            object rect = gridView.GetType().InvokeMember(
                "GetRectangle",
                flags,
                null,
                gridView,
                new object[] { row, flRow });

            return (Rectangle)rect;
        }

        public static Control GetGridView(this PropertyGrid propertyGird)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField;
            Control gridView = typeof(PropertyGrid).InvokeMember(
                "gridView",
                flags,
                null,
                propertyGird,
                null) as Control;

            return gridView;
        }

        /// <summary>
        /// 获取构建函数的GridItem
        /// </summary>
        /// <param name="propertyGrid"></param>
        /// <returns></returns>
        public static GridItem GetConstructorGridItem(this PropertyGrid propertyGrid)
        {
            GridItemCollection c = GetAllGirdItems(propertyGrid);
            if (c == null)
                return null;

            // SingleOrDefault gives null when no item has the label "Constructor", and it throws
            // InvalidOperationException when more than one item has it.
            return (from o in c.Cast<GridItem>()
                    where o.Label == "Constructor"
                    select o).SingleOrDefault();
        }

        /// <summary>
        /// 隐藏描述列
        /// </summary>
        /// <param name="propertyGrid"></param>
        public static void HideDescriptionPanel(this PropertyGrid propertyGrid)
        {
            // Only the first child control of the PropertyGrid is hidden, whatever that control
            // is.
            propertyGrid.Controls[0].Visible = false;
        }

        /// <summary>
        /// 显示一个GridItem的错误信息（修改后一般先调用GridItem.PropertyDescriptor.Converter.IsValid()方法进行验证）
        /// </summary>
        /// <param name="propertyGrid"></param>
        /// <param name="gridItem"></param>
        public static void ShowErrorMessage(this PropertyGrid propertyGrid, GridItem gridItem)
        {
            propertyGrid.GetErrorControl(gridItem).Show();
        }

        /// <summary>
        /// 隐藏一个GridItem的错误信息
        /// </summary>
        /// <param name="propertyGrid"></param>
        /// <param name="gridItem"></param>
        public static void HideErrorMessage(this PropertyGrid propertyGrid, GridItem gridItem)
        {
            propertyGrid.GetErrorControl(gridItem).Hide();
        }

        /// <summary>
        /// Returns the error label for a grid item, creating it on first use. Later calls for the
        /// same item find the same label through its Tag, so Show and Hide act on one shared label.
        /// </summary>
        private static Label GetErrorControl(this PropertyGrid propertyGrid, GridItem gridItem)
        {
            //获取此项是否已创建了错误标志，如有则直接返回
            var v =   (from o in propertyGrid.GetGridView().Controls.Cast<Control>().Where(o => o is Label).Cast<Label>()
                                where o.Tag == gridItem 
                                select o).SingleOrDefault();
            if (v != null)
                return v;
            
            //创建一个新标志，显示在此项的最左边
            GridItemCollection c = GetAllGirdItems(propertyGrid);
            // The item's index among all grid entries is used as the row passed to GetRectangle,
            // and column 0 places the icon at the row's left edge.
            int i = c.Cast<GridItem>().ToList().IndexOf(gridItem);
            Rectangle rect = GetRectangle(propertyGrid, i, 0);

            Assembly a = typeof(Form).Assembly;
            Image img = null;
            // The error icon is loaded from the resources embedded in the WinForms assembly.
            using (Stream s = a.GetManifestResourceStream("System.Windows.Forms.DataGridRow.error.bmp"))
            using (Image tmp = Image.FromStream(s))
            {
                // The image is copied into a new Bitmap so it stays usable after the stream and
                // the temporary image are disposed.
                img = new Bitmap(tmp);
            }

            Label lbl = new Label();
            lbl.Location = new System.Drawing.Point(rect.Left, rect.Top);
            // The Tag links the label to its grid item, and the lookup at the top of this method
            // relies on it.
            lbl.Tag = gridItem;
            lbl.Height = 16;
            lbl.Width = 16;
            lbl.Image = img;
            // The label is added to the grid view rather than to the PropertyGrid, because the
            // lookup searches the grid view's child controls.
            propertyGrid.GetGridView().Controls.Add(lbl);

            v = lbl;

            return v;
        }
    }
}
