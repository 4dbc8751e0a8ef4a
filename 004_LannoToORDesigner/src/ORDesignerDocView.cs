/*
 * Hosts a diagram designer that shows one main diagram plus any number of named sub-views, each a
 * separate diagram over the same root data context. After LoadView the displayed diagrams sit in a
 * linked list whose first node holds the main diagram, and `current` marks the one on screen.
 * CreateDiagramView adds zoom, thumbnail and view-picker controls to the diagram window and wires
 * the ViewOpened, ViewClosed and ViewChanged handlers that keep the combo box in step with that
 * list. OpenView builds a sub-view from its ViewDiagram record (shape names and positions),
 * ShowDiagram switches the displayed diagram, and SaveDiagrams writes shape positions back into
 * the records. CreateDiagramView must run before LoadView and the view-switching methods, because
 * they use the combo box it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Extensibility;
using LannoTo.ORDesigner.Properties;
using System.ComponentModel.Design;

namespace LannoTo.ORDesigner
{
    using System.Text.RegularExpressions;

    internal class ORDesignerDocView : ORDesignerDocViewBase
    {
        /// <summary>
        /// Static, so it is shared by every instance: OpenView calls are serialized across all open
        /// document views, not just this one.
        /// </summary>
        private static readonly object objectLock = new object();

        /// <summary>
        /// Chooses which context-menu variant is offered; the context-menu methods set it for one
        /// request and always put it back to Default afterwards.
        /// </summary>
        internal enum ContextMenuType
        {
            Default,
            SelectAll,
            MethodPaneBackground,
        }

        private const int WM_CLICK = 0x00f5;
        /// <summary>
        /// Pixels taken off the vertical scroll bar's height on each client-size change, equal to
        /// the summed heights of the three zoom buttons stacked above the thumbnail button.
        /// </summary>
        private int _scrollbarHeightAdjustment;
        /// <summary>
        /// Pixels taken off the horizontal scroll bar's width, equal to the width of the combo-box
        /// panel at the bottom edge.
        /// </summary>
        private int _scrollbarWidthAdjustment;

        private VScrollBar _vscroll;
        private HScrollBar _hscroll;

        private DesignerContainer designerContainer;
        internal ContextMenuType UseContextMenu = ContextMenuType.Default;
        /// <summary>
        /// Records whether the F1 keyword is registered, so it is added once and removed once
        /// rather than on every selection change.
        /// </summary>
        private bool relatedMethodHelpAttributeAdded;

        public ORDesignerDocView(ModelingDocData docData, IServiceProvider serviceProvider)
            : base(docData, serviceProvider)
        {
        }

        /// <summary>
        /// Navigation order of open diagrams: the first node is the main diagram and each later
        /// node is a sub-view, appended in the order it was opened.
        /// </summary>
        internal LinkedList<ORDesignerDiagram> views;
        private LinkedListNode<ORDesignerDiagram> current;
        private XDocument document;
        private ViewDiagrams viewDiagrams;

        /// <summary>
        /// Loaded lazily and cached: a missing views file yields a new document holding only an
        /// empty Views root, and nothing is saved back here.
        /// </summary>
        private XDocument Document
        {
            get
            {
                if (document == null)
                {
                    string viewsFilePath = ((ORDesignerDocData)base.DocData).ViewsFilePath;
                    if (!File.Exists(viewsFilePath))
                    {
                        document = new XDocument();
                        document.Add(new XElement("Views"));
                    }
                    else
                        document = XDocument.Load(viewsFilePath);
                }
                return document;
            }
        }

        /// <summary>
        /// Hides the base property with a typed one; assigning it changes which diagram the window
        /// displays.
        /// </summary>
        internal new ORDesignerDiagram Diagram
        {
            get { return (ORDesignerDiagram)base.Diagram; }
            set { base.Diagram = value; }
        }

        /// <summary>
        /// Built on first access from the designer options; when DisableStoreProcedure is set, the
        /// methods pane is hidden whatever MethodsPaneVisible says. Designer is null if the base
        /// window is not a VSDiagramView.
        /// </summary>
        internal DesignerContainer DesignerContainer
        {
            get
            {
                if (designerContainer == null)
                {
                    designerContainer = new DesignerContainer()
                                            {
                                                Designer = base.Window as VSDiagramView,
                                                DocView = this,
                                                MethodsPaneWidth = DesignerOptions.MethodsPaneWidth,
                                                MethodsPaneVisible = DesignerOptions.MethodsPaneVisible
                                            };
                    if (DesignerOptions.DisableStoreProcedure)
                        designerContainer.MethodsPaneVisible = false;
                }
                return designerContainer;
            }
            set { designerContainer = value; }
        }

        public override IWin32Window Window
        {
            // While RegisterInfo.IsExpried is true, every read returns a new RegisterForm instead
            // of the designer container.
            get
            {
                if (ProductLicenseProvider.RegisterInfo.IsExpried)
                {
                    return new RegisterForm();
                }
                return this.DesignerContainer;
            }
        }

        /// <summary>
        /// Resets navigation so the loaded diagram is the only node, as well as both MainDiagram
        /// and current. Trimming the combo box down to index 0 and selecting it fires
        /// SelectedIndexChanged, which returns at once because the selected name equals the main
        /// diagram's display name.
        /// </summary>
        protected override bool LoadView()
        {
            bool flag = base.LoadView();
            ORDesignerDiagram diagram = Diagram;
            if (diagram != null)
            {
                diagram.AddWatermarkLinks(CurrentDesigner.Watermark);
                diagram.View = DesignerContainer;
            }
            views = new LinkedList<ORDesignerDiagram>();
            views.AddFirst((ORDesignerDiagram)(CurrentDesigner.Diagram));
            MainDiagram = (ORDesignerDiagram)(CurrentDesigner.Diagram);
            current = views.First;
            for (int i = comboBox.Items.Count - 1; i >= 1; i--)
                comboBox.Items.RemoveAt(i);
            comboBox.SelectedIndex = 0;
            return flag;
        }

        public override VSDiagramView CreateDiagramView()
        {
            VSDiagramView view = base.CreateDiagramView();

            //Zoom缩放级别改变
            if (view.DiagramClientView != null)
            {
                view.DiagramClientView.ZoomChanged += DiagramClientView_ZoomChanged;
            }

            // GetControlByType compares exact types, so a subclass of VScrollBar or HScrollBar is
            // not found.
            _vscroll = GetControlByType(typeof(VScrollBar), view.Controls) as VScrollBar;
            _hscroll = GetControlByType(typeof(HScrollBar), view.Controls) as HScrollBar;

            var panels = new Panel[5];

            // The whole toolbar is built only when both scroll bars exist; otherwise the view is
            // returned unchanged and comboBox stays null.
            if (_vscroll != null && _hscroll != null)
            {
                // The buttons take the horizontal bar's height and the vertical bar's width, so
                // each one fits the bottom-right corner cell.
                var height = _hscroll.Height;
                var width = _vscroll.Width;
                ToolTip toolTip = new ToolTip()
                {
                    AutoPopDelay = 5000,
                    InitialDelay = 1000,
                    ReshowDelay = 500,
                };
                //工具栏上，缩略图，放大，缩小，还原，比例大小组合框
                panels[0] = CreatePanel("ThumbnailView", view, height, width);
                if (panels[0] != null)
                {
                    panels[0].MouseDown += PanlPanelMouseDownHandler;
                    panels[0].AccessibleName = LannoTo.ORDesigner.Properties.Resources.AccName_ThumbnailView;
                    panels[0].AccessibleDescription = LannoTo.ORDesigner.Properties.Resources.AccDesc_ThumbnailView;
                    panels[0].AccessibleRole = AccessibleRole.PushButton;
                    toolTip.SetToolTip(panels[0], LannoTo.ORDesigner.Properties.Resources.AccDesc_ThumbnailView);
                }

                panels[1] = CreatePanel("ZoomOutButton", view, height, width);
                if (panels[1] != null)
                {
                    panels[1].Click += new EventHandler(ZoomOutPanelClickHandler);
                    panels[1].AccessibleName = LannoTo.ORDesigner.Properties.Resources.AccName_ZoomOutButton;
                    panels[1].AccessibleDescription = LannoTo.ORDesigner.Properties.Resources.AccDesc_ZoomOutButton;
                    panels[1].AccessibleRole = AccessibleRole.PushButton;
                    toolTip.SetToolTip(panels[1], LannoTo.ORDesigner.Properties.Resources.AccDesc_ZoomOutButton);
                }

                panels[2] = CreatePanel("Zoom100Button", view, height, width);
                if (panels[2] != null)
                {
                    panels[2].Click += new EventHandler(Zoom100PanelClickHandler);
                    panels[2].AccessibleName = LannoTo.ORDesigner.Properties.Resources.AccName_Zoom100Button;
                    panels[2].AccessibleDescription = LannoTo.ORDesigner.Properties.Resources.AccDesc_Zoom100Button;
                    panels[2].AccessibleRole = AccessibleRole.PushButton;
                    toolTip.SetToolTip(panels[2], LannoTo.ORDesigner.Properties.Resources.AccDesc_Zoom100Button);
                }

                panels[3] = CreatePanel("ZoomInButton", view, height, width);
                if (panels[3] != null)
                {
                    panels[3].Click += new EventHandler(ZoomInPanelClickHandler);
                    panels[3].AccessibleName = LannoTo.ORDesigner.Properties.Resources.AccName_ZoomInButton;
                    panels[3].AccessibleDescription = LannoTo.ORDesigner.Properties.Resources.AccDesc_ZoomInButton;
                    panels[3].AccessibleRole = AccessibleRole.PushButton;
                    toolTip.SetToolTip(panels[3], LannoTo.ORDesigner.Properties.Resources.AccDesc_ZoomInButton);
                }

                // An image-less panel 140 pixels wide that hosts the view picker; its padding
                // keeps the combo box off the panel edges.
                panels[4] = CreatePanel(null, view, height, 140);
                panels[4].Padding = new Padding() { Left = 2, Right = 4 };
                comboBox = new ComboBox() { Dock = DockStyle.Fill, DroppedDown = true };
                comboBox.Items.Add(LannoTo.ORDesigner.Properties.Resources.MainDiagramName);
                comboBox.SelectedIndex = 0;
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                panels[4].Controls.Add(comboBox);

                // Inserts the opened view's name in current-culture order after the main entry:
                // index ends at the last item that sorts below the name. Example: items [Main, A,
                // C] and name B give index 1, so B goes in at 2. The selection change that follows
                // is a no-op, because OpenView has already made the view current.
                ViewOpened += (sender, e) =>
                {
                    int index = 0;
                    string name = ((ViewDiagram)sender).Name;
                    for (int i = 1; i < comboBox.Items.Count; i++)
                    {
                        if (string.Compare(name, (string)comboBox.Items[i], StringComparison.CurrentCulture) > 0)
                        {
                            index = i;
                        }
                    }
                    comboBox.Items.Insert(index + 1, name);
                    comboBox.SelectedIndex = index + 1;
                };
                // Removes the first entry after the main one whose name matches the closed view's
                // name under current-culture comparison.
                ViewClosed += (sender, e) =>
                {
                    string name = ((ViewDiagram)sender).Name;
                    for (int i = 1; i < comboBox.Items.Count; i++)
                    {
                        if (string.Equals(name, (string)comboBox.Items[i], StringComparison.CurrentCulture))
                        {
                            comboBox.Items.RemoveAt(i);
                            return;
                        }
                    }
                };

                // Mirrors the displayed diagram in the combo box. The SelectedIndexChanged this
                // raises returns early, because the selected name already matches current.
                ViewChanged += (sender, e) =>
                {
                    if (current == views.First) comboBox.SelectedIndex = 0;
                    else
                    {
                        for (int i = 0; i < comboBox.Items.Count; i++)
                        {
                            if ((string)comboBox.Items[i] == current.Value.Name)
                            {
                                comboBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                };

                comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

                // Layout: the thumbnail button sits in the bottom-right corner, buttons 1 to 3
                // stack upward above it, and the combo panel sits to its left along the bottom.
                // Example: view height 500 and button height 17 give tops 483, 466, 449 and 432,
                // and a height adjustment of 51.
                panels[0].Top = view.Height - panels[0].Height;
                panels[0].Left = view.Width - panels[0].Width;
                _scrollbarHeightAdjustment = 0;
                _scrollbarWidthAdjustment = 0;
                for (int i = 1; i < 4; i++)
                {
                    panels[i].Top = panels[i - 1].Top - panels[i].Height;
                    panels[i].Left = panels[0].Left;
                    _scrollbarHeightAdjustment += panels[i].Height;
                }
                panels[4].Top = view.Height - panels[4].Height;
                panels[4].Left = view.Width - panels[0].Width - panels[4].Width;
                _scrollbarWidthAdjustment = panels[4].Width;

                view.ClientSizeChanged += ClientSizeChangedHandler;
            }
            return view;
        }

        string GetDiagramName(Diagram diagram)
        {
            // The main diagram appears in the combo box under a resource name rather than its own
            // Name, so comparisons must go through this mapping.
            if (diagram == views.First.Value) return LannoTo.ORDesigner.Properties.Resources.MainDiagramName;
            return diagram.Name;
        }

        /// <summary>
        /// Returning when the selected name is already shown breaks the loop with ViewChanged and
        /// ViewOpened, which set SelectedIndex themselves. The main-diagram resource name always
        /// means the first node; sub-views are searched from the second node on.
        /// </summary>
        void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string name = (string)((ComboBox)sender).SelectedItem;
            if (name == GetDiagramName(current.Value))
                return;
            if (name == LannoTo.ORDesigner.Properties.Resources.MainDiagramName) ShowDiagram(views.First);
            else
                for (LinkedListNode<ORDesignerDiagram> node = views.First.Next; node != null; node = node.Next)
                {
                    if (node.Value.Name == name)
                    {
                        ShowDiagram(node);
                        return;
                    }
                }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            // Keeps the methods pane and the F1 help context in line with each new selection.
            DesignerContainer.UpdateMethodPaneFromSelection(SelectedElements);
            UpdateRelatedMethodHelpAttribute();
        }

        /// <summary>
        /// Shortens the scroll bars by the space the stacked buttons and the combo panel occupy, so
        /// the bars do not run underneath those panels.
        /// </summary>
        private void ClientSizeChangedHandler(object sender, EventArgs e)
        {
            _vscroll.Height -= _scrollbarHeightAdjustment;
            _hscroll.Width -= _scrollbarWidthAdjustment;
        }

        private void ZoomOutPanelClickHandler(object sender, EventArgs e)
        {
            CurrentDesigner.DiagramClientView.ZoomOut();
        }

        private void ZoomInPanelClickHandler(object sender, EventArgs e)
        {
            CurrentDesigner.DiagramClientView.ZoomIn();
        }

        private void Zoom100PanelClickHandler(object sender, EventArgs e)
        {
            // A zoom factor of 1 restores 100 percent around the centre of the view.
            CurrentDesigner.DiagramClientView.ZoomAtViewCenter(1);
        }

        private void PanlPanelMouseDownHandler(object sender, MouseEventArgs e)
        {
            // Opens the thumbnail navigator modally, tied to the clicked panel and the current
            // diagram's client view.
            new ThumbnailViewForm((Control)sender, CurrentDesigner.DiagramClientView).ShowDialog();
        }

        private void UpdateRelatedMethodHelpAttribute()
        {
            // All returns true for an empty sequence, so an empty selection also registers the
            // related-method keyword.
            bool isSelectedAllRelatedMethods =
                SelectedElements.Cast<object>().All(element => element is RelatedMethod);
            if (isSelectedAllRelatedMethods)
            {
                if (!relatedMethodHelpAttributeAdded)
                {
                    HelpService.AddContextAttribute("RelatedMethodF1KeywordName", "Microsoft.VisualStudio.LinqSQLDesigner.RelatedMethod",
                                                    HelpKeywordType.F1Keyword);
                    relatedMethodHelpAttributeAdded = true;
                }
            }
            else if (relatedMethodHelpAttributeAdded)
            {
                HelpService.RemoveContextAttribute("RelatedMethodF1KeywordName", "Microsoft.VisualStudio.LinqSQLDesigner.RelatedMethod");
                relatedMethodHelpAttributeAdded = false;
            }
        }

        #region 创建缩放按钮
        private static Panel CreatePanel(string imageResourceName, Control view, int height, int width)
        {
             // Defaults the anchor to bottom-right, so the panels stay in that corner when the
             // view is resized.
             return CreatePanel(imageResourceName, view, height, width, AnchorStyles.Bottom | AnchorStyles.Right);
        }
        /// <summary>
        /// Adds a panel to the view and brings it in front of the scroll bars. A null or empty
        /// resource name gives a plain panel; otherwise the resource must be an Image, or the cast
        /// throws.
        /// </summary>
        private static Panel CreatePanel(string imageResourceName, Control view, int height, int width,AnchorStyles anchor)
        {
            Panel panel = new Panel();
            if (!string.IsNullOrEmpty(imageResourceName))
            {
                panel.BackgroundImage = (Image)LannoTo.ORDesigner.Properties.Resources.ResourceManager.GetObject(imageResourceName, CultureInfo.CurrentCulture);
                panel.BackgroundImageLayout = ImageLayout.Center;
            }
            view.Controls.Add(panel);
            panel.Parent = view;
            panel.Height = height;
            panel.Width = width;
            panel.Anchor = anchor;
            panel.BringToFront();
            return panel;
        }

        private static Control GetControlByType(Type controlType, Control.ControlCollection controls)
        {
            return controls.Cast<Control>().FirstOrDefault(control => control.GetType() == controlType);
        }
        #endregion

        #region DiagramClientView.ZoomChanged
        /// <summary>
        /// Persists the zoom level only when the current diagram is an ORDesignerDiagram and the
        /// model diagram has finished loading, so zoom changes made earlier are not stored.
        /// </summary>
        void DiagramClientView_ZoomChanged(object sender, DiagramEventArgs e)
        {

            //同步设计视图的缩放级别至数据上下文设计视图的zoomLevel属性
            ORDesignerDiagram orDesignerDiagram = this.CurrentDiagram as ORDesignerDiagram;
            ORDesignerDocData orDesignerDocData = this.DocData as ORDesignerDocData;
            if (orDesignerDiagram != null && orDesignerDocData != null
                && orDesignerDocData.IsModelDiagramLoaded)
            {
                //持久化ORDesignerDiagram的ZoomLevel（缩放级别）

                orDesignerDiagram.PersistZoomLevel();
            }
        }
        #endregion

        #region ORDesignerCommandSet.ContextPoint

        /// <summary>
        /// Treats a right-click with the diagram itself selected first as a select-all menu, unless
        /// another menu type is already chosen. ContextPoint carries the click position to the
        /// command set only for the duration of the base call, and the finally block clears both
        /// settings even if the base throws. This calls the base handler directly, so the override
        /// below does not run.
        /// </summary>
        internal void ContextMenuRequest(DiagramPointEventArgs mouseArgs)
        {
            if (this.SelectedElements.Count > 0 && UseContextMenu == ContextMenuType.Default
                && this.SelectedElements[0] is ORDesignerDiagram)
            {
                this.UseContextMenu = ContextMenuType.SelectAll;
            }
            ORDesignerCommandSet.ContextPoint = mouseArgs.MousePosition;
            try
            {
                base.OnContextMenuRequested(mouseArgs);
            }
            finally
            {
                ORDesignerCommandSet.ContextPoint = PointD.Empty;
                UseContextMenu = ContextMenuType.Default;
            }
        }

        /// <summary>
        /// Same steps as ContextMenuRequest for menus raised by the framework: the click point is
        /// exposed only during the base call, and both settings are reset afterwards.
        /// </summary>
        protected override void OnContextMenuRequested(DiagramPointEventArgs mouseArgs)
        {
            if (this.SelectedElements.Count > 0 && UseContextMenu == ContextMenuType.Default
                && this.SelectedElements[0] is ORDesignerDiagram)
            {
                this.UseContextMenu = ContextMenuType.SelectAll;
            }
            ORDesignerCommandSet.ContextPoint = mouseArgs.MousePosition;
            try
            {
                base.OnContextMenuRequested(mouseArgs);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ORDesignerCommandSet.ContextPoint = PointD.Empty;
                UseContextMenu = ContextMenuType.Default;
            }
        }
        #endregion

        #region Switch View

        internal void ShowMainDiagram()
        {
            // Does nothing when the main diagram is already displayed.
            if (Diagram == MainDiagram) return;
            ShowDiagram(views.First);
        }

        internal void ShowNextDiagram()
        {
            // NextView and PreviousView read current's neighbours, so these do nothing at either
            // end of the list.
            if (NextView == null) return;
            ShowDiagram(current.Next);
        }

        internal void ShowPreviousDiagram()
        {
            if (PreviousView == null) return;
            ShowDiagram(current.Previous);
        }

        /// <summary>
        /// Updates current before swapping the diagram, so ViewChanged handlers and the combo box
        /// handler see the new node. A null node is ignored.
        /// </summary>
        private void ShowDiagram(LinkedListNode<ORDesignerDiagram> node)
        {
            if (node == null) return;
            current = node;
            DesignerContainer.FocusDiagram();
            Diagram = (ORDesignerDiagram)node.Value.Diagram;
            if (ViewChanged != null) ViewChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates the sub-view diagram on the root element's partition and appends it to the end
        /// of views. It commits only if the transaction is still active, and subscribes to
        /// compartment events outside that transaction.
        /// </summary>
        LinkedListNode<ORDesignerDiagram> CreateDiagram(string name)
        {
            ORDesignerDiagram newDiagram;
            using (Transaction t = CurrentDiagram.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
            {
                newDiagram = new ORDesignerDiagramView(base.DocData.RootElement.Partition) { Name = name, ModelElement = (DataContext)DocData.RootElement };
                if (t.IsActive)
                {
                    t.Commit();
                }
            }
            // Like the main diagram, the sub-view's compartments follow added and deleted associations.
            newDiagram.SubscribeCompartmentItemsEvents();
            var node = views.AddLast(newDiagram);
            return node;
        }

        /// <summary>
        /// Copies each sub-view's class shape positions into its ViewDiagram record; the main
        /// diagram is skipped. FindShape results that are null are dropped. Only existing ViewShape
        /// records are updated, so shapes without a record are not added. Single throws when a
        /// sub-view has no record or several with the same name.
        /// </summary>
        internal void SaveDiagrams(string filePath)
        {
            for (LinkedListNode<ORDesignerDiagram> node = views.First.Next; node != null; node = node.Next)
            {
                Diagram diagram = node.Value.Diagram;
                var classShapes = from o in ((DataContext)diagram.ModelElement).DataClasses.Items.Cast<DataClass>().Select(o => diagram.FindShape(o)).Cast<ClassShape>() where o != null select o;
                ViewDiagram viewDiagram = ViewDiagrams.Single(o => o.Name == diagram.Name);
                foreach (ClassShape shape in classShapes)
                {
                    string name = shape.ModelElement.Name;
                    ViewShape viewShape = viewDiagram.ViewShapes.SingleOrDefault(o => o.Name == name);
                    if (viewShape != null)
                    {
                        viewShape.X = shape.Location.X;
                        viewShape.Y = shape.Location.Y;
                    }
                }
            }
            if (this.ViewDiagrams != null)
                this.ViewDiagrams.Save();
        }


        internal ViewDiagrams ViewDiagrams
        {
            // Reads the records through MainDiagram, so this throws until LoadView has set it.
            get { return (ViewDiagrams)MainDiagram.ViewDiagrams; }
        }

        private ComboBox comboBox;

        public ORDesignerDiagram PreviousView
        {
            get { return current.Previous == null ? null : current.Previous.Value; }
        }

        public ORDesignerDiagram NextView
        {
            get { if (current.Next == null) return null; else return current.Next.Value; }
        }

        EventHandler<EventArgs> viewCreated;
        /// <summary>
        /// These are plain delegate properties rather than events: += works through the getter and
        /// setter, but assigning with = replaces every handler, including the combo box handlers.
        /// </summary>
        internal EventHandler<EventArgs> ViewCreated { get => viewCreated; set => viewCreated = value; }

        EventHandler viewChanged;
        internal EventHandler ViewChanged { get => viewChanged; set => viewChanged = value; }

        EventHandler viewOpened;
        internal EventHandler ViewOpened { get => viewOpened; set => viewOpened = value; }

        EventHandler viewClosed;
        internal EventHandler ViewClosed { get => viewClosed; set => viewClosed = value; }

        public ORDesignerDiagram MainDiagram { get; set; }

        /// <summary>
        /// Makes the name unique, records one ViewShape per data class with only Id and Name set,
        /// raises ViewCreated with the record as sender, then opens the new view.
        /// </summary>
        internal void CreateView(string name, IEnumerable<DataClass> dataClasses)
        {
            name = Rename(name);
            ViewDiagram view = new ViewDiagram() { Name = name };
            ViewDiagrams.Add(view);
            foreach (DataClass entity in dataClasses)
            {
                ViewShape shape = new ViewShape() { Id = entity.Id, Name = entity.Name };
                view.ViewShapes.Add(shape);
            }
            if (ViewCreated != null) ViewCreated(view, EventArgs.Empty);
            OpenView(name);
        }

        /// <summary>
        /// Returns the name unchanged unless a record matches it ignoring case. Otherwise it scans
        /// Utility.CurrentDocView's records for names that are the same prefix followed only by
        /// digits, and appends the highest such number plus one. Example: Orders, Orders2 and
        /// Orders7 give Orders8; with only Orders, the empty suffix fails the regex and the result
        /// is Orders1. StartsWith is case-sensitive, and a suffix too large for Int32 makes Convert
        /// throw.
        /// </summary>
        string Rename(string name)
        {
            var findViewDiagram = ViewDiagrams.SingleOrDefault(o => string.Equals(o.Name, name, StringComparison.CurrentCultureIgnoreCase));
            if (findViewDiagram == null) return name;
            var nums = from o in Utility.CurrentDocView.ViewDiagrams where o.Name.StartsWith(name) select o.Name.Substring(name.Length) into n where Regex.Match(n, @"^\d+$").Success select Convert.ToInt32(n);
            int num = 1;
            if (nums.Count() > 0) num = nums.Max() + 1;
            return name + num;
        }

        /// <summary>
        /// Switches to the view if it is already open; otherwise it builds it. The first
        /// transaction creates class shapes for the classes named in the record, plus connector
        /// shapes for every association and inheritance. The second transaction moves the class
        /// shapes to their saved positions. Flushing the undo stack keeps these load steps from
        /// being undone.
        /// </summary>
        internal void OpenView(string name)
        {
            //锁定，多线程安全
            lock (objectLock)
            {
                if (this.CurrentDiagram.Name == name) return;
                for (LinkedListNode<ORDesignerDiagram> node = views.First.Next; node != null; node = node.Next)
                {
                    if (node.Value.Diagram.Name == name)
                    {
                        ShowDiagram(node);
                        return;
                    }
                }

                LinkedListNode<ORDesignerDiagram> viewNode = CreateDiagram(name);
                ORDesignerDiagram designerDiagram = viewNode.Value;
                ShowDiagram(viewNode);

                // Keyed by shape name, so a record listing the same name twice makes Add throw.
                var locations = new Dictionary<string, PointD>();
                ViewDiagram viewDiagram = ViewDiagrams.Single(o => o.Name == name);
                viewDiagram.ViewShapes.ForEach(o => locations.Add(o.Name, new PointD(o.X, o.Y)));
                var classShapes = new List<ClassShape>();
                using (Transaction t = CurrentDiagram.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
                {
                    // The foreach casts every root element to DataClass, so an element of another
                    // type throws here.
                    foreach (DataClass dataClass in ((DataContext)base.DocData.RootElement).Elements)
                    {

                        if (locations.Keys.Contains(dataClass.Name))
                        {
                            ShapeElement shape = designerDiagram.FixUpChildShapes(dataClass);
                            classShapes.Add((ClassShape)shape);
                        }
                    }
                    foreach (DataClass dataClass in ((DataContext)base.DocData.RootElement).Elements)
                    {
                        foreach (Association shape in dataClass.AllAssociations)
                        {
                            designerDiagram.FixUpChildShapes(shape);
                        }
                        foreach (Inheritance shape in dataClass.AllInheritances)
                        {
                            designerDiagram.FixUpChildShapes(shape);
                        }

                    }
                    if (t.IsActive) t.Commit();
                }

                using (Transaction tx2 = CurrentDiagram.Store.TransactionManager.BeginTransaction("LoadDiagram", true))
                {
                    foreach (ClassShape classShape in classShapes)
                    {
                        PointD location;
                        locations.TryGetValue(classShape.ModelElement.Name, out location);
                        // PointD.Empty is (0,0), so a shape saved at the origin keeps its default
                        // placement.
                        if (location != PointD.Empty) classShape.Location = location;
                    }
                    if (tx2.IsActive) tx2.Commit();
                }
                this.CurrentDiagram.Store.UndoManager.Flush();
                if (ViewOpened != null) ViewOpened(viewDiagram, EventArgs.Empty);
            }
        }

        public void CloseCurrentView()
        {
            CloseView(current);
        }

        /// <summary>
        /// Closing the displayed view moves to the next node, or wraps to the first node when it
        /// was last. The record is looked up before the node is removed and is kept in
        /// ViewDiagrams; only navigation and the combo entry are dropped.
        /// </summary>
        private void CloseView(LinkedListNode<ORDesignerDiagram> node)
        {
            LinkedListNode<ORDesignerDiagram> switchTo = null;

            if (node == current)
                switchTo = current == views.Last ? views.First : current.Next;

            ViewDiagram viewDiagram = ViewDiagrams.Single(o => o.Name == node.Value.Name);
            views.Remove(node);
            if (ViewClosed != null)
            {
                ViewClosed(viewDiagram, EventArgs.Empty);
            }
            if (switchTo != null)
                ShowDiagram(switchTo);
        }

        /// <summary>
        /// Closes the view if it is open, then deletes its record. The combo entry is removed by
        /// ViewClosed when the view was open, so the loop below only finds an entry that is still
        /// left.
        /// </summary>
        public void DeleteView(ViewDiagram viewDiagram)
        {
            LinkedListNode<ORDesignerDiagram> node = views.First.Next;
            for (; node != null && node.Value.Name != viewDiagram.Name; node = node.Next) { }
            if (node != null) CloseView(node);
            ViewDiagrams.Remove(viewDiagram);
            string name = viewDiagram.Name;
            for (int i = 1; i < comboBox.Items.Count; i++)
            {
                if (string.Equals(name, (string)comboBox.Items[i], StringComparison.CurrentCulture))
                {
                    comboBox.Items.RemoveAt(i);
                    return;
                }
            }
        }
        #endregion

        public void ChangeViewName(ViewDiagram component, string value)
        {
            // Any record with exactly the new name, including the component itself, causes a
            // throw, so renaming to the current name fails. The open diagram is renamed in its own
            // transaction and rolled back on failure, before the record and the combo entry
            // change. SingleOrDefault throws if two open diagrams share the old name.
            string oldName = component.Name;
            // 防止出现两个值一样的情况
            foreach (ViewDiagram view in Utility.CurrentDocView.ViewDiagrams)
            {
                if (value == view.Name)
                    throw new Exception(
                        String.Format(
                            Resources.ResourceStrings.Exception_DuplicateIdentifier, value));
            }
            var diagram = Utility.CurrentDocView.views.SingleOrDefault(o => o.Name == component.Name);
            if (diagram != null)
                using (var tx = diagram.Store.TransactionManager.BeginTransaction())
                {
                    try
                    {
                        diagram.Name = value;
                        tx.Commit();
                    }
                    catch
                    {
                        tx.Rollback();
                        throw;
                    }
                }
            component.Name = value;
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if ((string)comboBox.Items[i] == oldName)
                {
                    comboBox.Items[i] = value;
                    break;
                }
            }
        }
    }
}
