/*
 * Shows a dialog that edits the custom attributes (the ClrAttributes whose Tag equals TagValue) of
 * one or more model elements, one element at a time, with Previous and Next moving an index
 * through the array. The tree control for each element is built the first time that element is
 * shown and kept in dictionaries keyed by the element, so edits survive moving between elements.
 * OK writes every edited element's staged attributes back to the model in a single store
 * transaction, and the dialog closes only if that transaction commits. A timer keeps the expand
 * button's state in step with the current tree.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.VirtualTreeGrid;

using LannoTo.ORDesigner.Properties;

#endregion

namespace LannoTo.ORDesigner.UI
{
	// FxCop suppression: This class is a form. The contructor doesn't need to be called for a form
#pragma warning disable 1591

	/// <summary>
	/// The Attribute editor for <see cref="DataClass"/> and <see cref="DataMember"/>
	/// </summary>
	internal class CustomAttributesForm : Form, IClrAttributeDesignerColumnHost, IServiceProvider
	{
		/// <summary>
		/// Only attributes with this tag are shown, written back or removed; attributes with any
		/// other tag are left untouched.
		/// </summary>
		private const int TagValue = 0;
		/// <summary>
		/// These three dictionaries are filled together when an element's control is first built,
		/// so an element is in all of them or in none.
		/// </summary>
		private IDictionary<NamedElement, ClrAttributeDesignerTreeControl> treeControls;
		private IDictionary<NamedElement, AttributeBackendStorage> attributeBackendStorages;
		private IDictionary<NamedElement, ITree> treeProvideres;
		private readonly Timer parameterExpandableCheckTimer;
		private readonly IServiceProvider sp;

		private System.ComponentModel.IContainer components;
		private Panel panBottom;
		private Button viewParametersButton;
		private Button cancelButton;
		private Button okButton;
		private Panel panMain;
		private Button btnPrevious;
		private Button btnNext;

		/// <summary>
		/// Throws before building any UI if the array is null or empty, or if the first element has
		/// no store; the first element's store is used for every element.
		/// </summary>
		public CustomAttributesForm(NamedElement[] elements, IServiceProvider provider)
		{
			this.elements = elements;
			sp = provider;
			if (elements == null || elements.Length == 0)
			{
				throw new ArgumentNullException("elements");
			}
			this.Store = elements[0].Store;
			if (this.Store == null)
			{
				throw new ArgumentNullException("Store");
			}
			InitializeComponent();
			FormBorderStyle = FormBorderStyle.Sizable;

			// Polls every 400 ms; OnParameterExpandableCheck restarts it after each tick.
			parameterExpandableCheckTimer = new Timer { Interval = 400, Enabled = true };
			parameterExpandableCheckTimer.Tick += OnParameterExpandableCheck;
			parameterExpandableCheckTimer.Start();

			current = 0;
			// With a single element the navigation buttons keep the hidden state set in
			// InitializeComponent.
			if (elements.Length > 1)
			{
				btnPrevious.Visible = btnNext.Visible = true;
				btnPrevious.Enabled = false;
			}
			// 编辑属性
			this.title = "Edit Attributes";
			treeControls = new Dictionary<NamedElement, ClrAttributeDesignerTreeControl>();
			attributeBackendStorages = new Dictionary<NamedElement, AttributeBackendStorage>();
			treeProvideres = new Dictionary<NamedElement, ITree>();
		}

		/// <summary>
		/// Index into elements of the element on screen, kept within 0 to Length - 1 by the enabled
		/// state of the navigation buttons.
		/// </summary>
		private int current;
		private NamedElement[] elements;
		private string title;

		private void CreateAndInitializeVirtualTreeGridControl(NamedElement element)
		{
			var attributes = element.ClrAttributes.Where(o => o.Tag == TagValue);
			// Clearing only detaches the previous tree; it is still held in treeControls and is
			// disposed in Dispose.
			this.panMain.Controls.Clear();
			ClrAttributeDesignerTreeControl treeControl;
			treeControls.TryGetValue(element, out treeControl);
			// A cached control is reattached as is, so its staged, uncommitted edits are shown
			// again.
			if (treeControl == null)
			{
				ITree tree = new MultiColumnTree(2);
				treeProvideres.Add(element, tree);
				treeControl = new ClrAttributeDesignerTreeControl(this) //添加TreeControl
				{
					SelectionMode = SelectionMode.One,
					LabelEditSupport = VirtualTreeLabelEditActivationStyles.ImmediateMouse
						| VirtualTreeLabelEditActivationStyles.Delayed,
					ImageList = BranchGlyphs.ImageList,
					HasHorizontalGridLines = true,
					HasVerticalGridLines = false,
					ShowToolTips = true,
					MultiColumnTree = (IMultiColumnTree)tree,
					IsDragSource = false,
					MultiColumnHighlight = true,
					StandardCheckBoxes = true,
					Site = new OperationDesignerSite(Services.ServiceProvider),
					Visible = true,
					Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
					Location = new Point(this.viewParametersButton.Location.X, 12),
					TabIndex = 0,
					Dock = DockStyle.Fill,
				};

				// The backend storage holds the staged edits that okButton_Click later copies into
				// the model.
				var backendStorage = new AttributeBackendStorage(attributes);
				treeControl.PopulateTree(backendStorage);
				attributeBackendStorages.Add(element, backendStorage);

				// The root is read after PopulateTree and is cast to AttributeBranch so the form
				// can hear when a new attribute is added.
				var branch = (AttributeBranch)tree.Root;
				// 响应控件视图的AddEvent
				branch.AttributeAddedEventHandler += new NewAttributeCreatedEvent(this.OnNewAttributeCreatedEvent);

				// For a DataClass named Order, the caption becomes "Edit Attributes (Order
				// Class)"; the caption is set only here, when a control is first built.
				string modelType = "";
				if (element is MemberProperty)
					modelType = " Property";
				else if (element is DataClass)
					modelType = " Class";

				this.Text = string.Format("{0} ({1}{2})", title, element.Name, modelType);
				treeControls.Add(element, treeControl);
			}
			this.panMain.Controls.Add(treeControl);
		}

		#region IClrAttributeDesignerColumnHost members

		/// <summary>
		/// Gets whether control is in label edit
		/// </summary>
		public bool InLabelEdit
		{
			get
			{
				ClrAttributeDesignerTreeControl treeControl;
				// Returns false when the current element has no control yet, for example before
				// OnLoad.
				treeControls.TryGetValue(elements[current], out treeControl);
				if (treeControl == null) return false;
				return treeControl.InLabelEdit;
			}
		}

		/// <summary>
		/// Gets store
		/// </summary>
		public Store Store { get; private set; }

		/// <summary>
		/// Refresh the designer
		/// </summary>
		/// <param name="tracking">State framework tracking</param>
		public void Refresh(object tracking)
		{
			ClrAttributeDesignerTreeControl treeControl;
			treeControls.TryGetValue(elements[current], out treeControl);
			if (treeControl != null)
			{
				treeControl.Invalidate();
			}
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Gets a service object of the specified type.
		/// </summary>
		/// <param name="serviceType">An object that specifies the type of service object to
		/// get.</param>
		/// <returns>A service object of type <paramref name="serviceType"/>.
		/// -or-
		/// null if there is no service object of type <paramref name="serviceType"/>.</returns>
		public object GetService(Type serviceType)
		{
			return sp.GetService(serviceType);
		}

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Handle special processing of dialog keys for this window.
		/// </summary>
		/// <param name="keyData">Specifies the key code of the key that was pressed, in combination with
		/// any modifiers</param>
		/// <returns>true if the key was processed and the control should not handle, false
		/// otherwise</returns>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			//Inline edit blocks the ESC key from exiting the whole dialog
			//We need the dialog to have the focus so that it can process ESC and tell the combobox to
			//close itself if it is open
			if ((keyData == Keys.Escape) && InLabelEdit)
			{
				// InLabelEdit being true means a control exists for the current element, so the
				// indexer finds it; returning true stops Escape from reaching the dialog's
				// CancelButton.
				ClrAttributeDesignerTreeControl treeControl = treeControls[elements[current]];
				treeControl.EndLabelEdit(true);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}


		/// <summary>
		/// Handle OnLoad
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnLoad(EventArgs e)
		{
			// Builds the first element's tree before the base load runs.
			CreateAndInitializeVirtualTreeGridControl(elements[current]);
			this.viewParametersButton.Enabled = IsTreeExpandable();
			base.OnLoad(e);
		}

		/// <summary>
		/// Dispose the control
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes every cached tree, including those not parented to panMain at the moment.
			foreach (var control in treeControls.Values)
			{
				control.Dispose();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region GUI event handlers

		//Commit custom attribute changes to the model and close the dialog
		private void okButton_Click(object sender, EventArgs e)
		{
			// One transaction covers all elements, so a rollback discards changes already made to
			// earlier elements.
			using (Transaction transaction = this.Store.TransactionManager.BeginTransaction(BranchStrings.UpdateAttribute))
			{
				foreach (var element in elements)
				{
					// Takes a list of the tagged attributes before the loop, because the loop adds
					// to and removes from element.ClrAttributes.
					var attributes = element.ClrAttributes
						.Where(o => o.Tag == TagValue)
						.ToList()
						.AsReadOnly();
					int attributePosition = attributes.Count;
					AttributeBackendStorage attributesData;
					// Elements that were never shown have no storage and stay unchanged.
					attributeBackendStorages.TryGetValue(element, out attributesData);

					if (attributesData != null)
					{
						var attributeDataStorageLength = attributesData.Count;

						//Update or create up to as many attributes as we have backend storage for
						for (int i = 0; i < attributeDataStorageLength; i++)
						{
							ClrAttribute newAttribute;
							if (i < attributePosition) //reuse exist
							{
								newAttribute = attributes[i];
							}
							else //create
							{
								newAttribute = new ClrAttribute(this.Store);
								element.ClrAttributes.Add(newAttribute);
							}

							newAttribute.Name = attributesData.GetAttributeName(i);
							var parameters = attributesData.GetAttributeParameter(i);

							var propertyLength = newAttribute.Parameters.Count;
							var parametersLength = parameters.Count;

							// Holds the most recent named parameter. For staged parameters
							// [positional, X=1, positional], the third one finds back set to "X",
							// so a message is shown, everything is rolled back and the method
							// returns without setting DialogResult, which leaves the dialog open.
							string back = null;
							for (int j = 0; j < parametersLength; j++)
							{
								StagedParameter sparam = parameters[j];
								AttributeParameter newParameter;
								if (j < propertyLength)
								{
									newParameter = newAttribute.Parameters[j];
								}
								else
								{
									newParameter = new AttributeParameter(this.Store);
									newAttribute.Parameters.Add(newParameter);
								}
								newParameter.Value = sparam.ParameterValue;
								if (!String.IsNullOrEmpty(sparam.NamedPropertyName))
								{
									back = sparam.NamedPropertyName;
								}
								else if (back != null)
								{
									var message = string.Format(CultureInfo.CurrentUICulture,
										 BranchStrings.NamedArgumentShouldBeAtTheEndError,
										 newAttribute.Name, back);
									PackageUtility.ShowMessageBox(sp, message);
									transaction.Rollback();
									return;
								}
								// Positional parameters get the null or empty name from the staged
								// parameter.
								newParameter.Name = sparam.NamedPropertyName;
							}

							// Drops model parameters beyond the staged count, e.g. 4 existing and
							// 2 staged removes indices 2 and 3.
							if (propertyLength > parametersLength)
							{
								newAttribute.Parameters.RemoveRange(parametersLength, propertyLength - parametersLength);
							}
						}

						if (attributePosition > attributeDataStorageLength)
						{
							//Remove remaining attributes if there are fewer in the backend storage
							for (int i = attributeDataStorageLength; i < attributePosition; i++)
							{
								// Removes by reference from the list taken earlier, so later
								// indices do not shift.
								element.ClrAttributes.Remove(attributes[i]);
							}
						}
					}
				}

				transaction.Commit();
			}

			// Reached only after a commit; for a modal dialog this closes the form.
			this.DialogResult = DialogResult.OK;
		}

		private void viewParametersButton_Click(object sender, EventArgs e)
		{
			// Walks the whole tree forward from row 0 and expands each collapsed expandable row;
			// expanding adds visible rows, so children exposed by an expansion are visited later
			// in the same walk, and the walk ends when navigation returns an invalid coordinate.
			var tree = treeProvideres[elements[current]];
			if (tree.Root != null && tree.VisibleItemCount > 0)
			{
				VirtualTreeCoordinate coordinate = new VirtualTreeCoordinate();
				int rowIndex = 0;

				do
				{
					if (rowIndex < tree.VisibleItemCount && tree.IsExpandable(rowIndex, 0) && !tree.IsExpanded(rowIndex, 0))
					{
						tree.ToggleExpansion(rowIndex, 0);
					}
					coordinate = tree.GetNavigationTarget(TreeNavigation.WholeTreeForward, rowIndex, 0);
					rowIndex = coordinate.Row;
				} while (coordinate.IsValid);
			}
		}

		/// <summary>
		/// Raised by the root branch; expands the row at the control's current index so the new
		/// attribute's parameters show.
		/// </summary>
		private void OnNewAttributeCreatedEvent()
		{
			var treeControl = treeControls[elements[current]];
			var tree = treeProvideres[elements[current]];
			tree.ToggleExpansion(treeControl.CurrentIndex, 0);
		}

		/// <summary>
		/// Makes the same walk as viewParametersButton_Click but changes nothing, returning true at
		/// the first collapsed expandable row.
		/// </summary>
		private bool IsTreeExpandable()
		{
			var tree = treeProvideres[elements[current]];
			//Check if tree is valid before trying to expand anything
			if (tree.Root != null && tree.VisibleItemCount > 0)
			{
				VirtualTreeCoordinate coordinate = new VirtualTreeCoordinate();
				int rowIndex = 0;

				do
				{
					if (rowIndex < tree.VisibleItemCount && tree.IsExpandable(rowIndex, 0) && !tree.IsExpanded(rowIndex, 0))
					{
						return true;
					}
					coordinate = tree.GetNavigationTarget(TreeNavigation.WholeTreeForward, rowIndex, 0);
					rowIndex = coordinate.Row;
				} while (coordinate.IsValid);
			}

			return false;
		}

		private void OnParameterExpandableCheck(object sender, EventArgs args)
		{
			//The calls to HandleInvalidated  while the tree is being painted cause problems in form closing.
			//this is a solution i hate, but it seems to work
			parameterExpandableCheckTimer.Stop();
			if (this.IsHandleCreated && !this.IsDisposed)
			{
				this.viewParametersButton.Enabled = this.IsTreeExpandable();
				parameterExpandableCheckTimer.Start();
			}
		}

		#endregion

		/// <summary>
		/// Next is disabled on reaching the last index, so current never passes Length - 1;
		/// btnPrevious_Click mirrors this at 0.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			current++;
			btnPrevious.Enabled = true;
			if (current == elements.Length - 1)
			{
				btnNext.Enabled = false;
			}
			CreateAndInitializeVirtualTreeGridControl(elements[current]);
			viewParametersButton.Enabled = IsTreeExpandable();
		}

		private void btnPrevious_Click(object sender, EventArgs e)
		{
			current--;
			btnNext.Enabled = true;
			if (current == 0)
			{
				btnPrevious.Enabled = false;
			}
			CreateAndInitializeVirtualTreeGridControl(elements[current]);
			viewParametersButton.Enabled = IsTreeExpandable();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Masking with KeyCode removes the modifier bits, so only the key itself is compared
			// with N, P, O and C.
			var command = keyData & Keys.KeyCode;
			if ((keyData & Keys.Alt) != 0 && command == Keys.N) //Alt_N, next
			{
				if (btnNext.Enabled)
					this.btnNext_Click(btnNext, EventArgs.Empty);
				// Returns false when the button is disabled, marking the key as unhandled without
				// calling the base.
				return btnNext.Enabled;
			}
			if ((keyData & Keys.Alt) != 0 && command == Keys.P) //Alt_P, previous
			{
				if (btnPrevious.Enabled)
					this.btnPrevious_Click(btnPrevious, EventArgs.Empty);
				return btnPrevious.Enabled;
			}
			if ((keyData & Keys.Alt) != 0 && command == Keys.O) //Alt_O, Ok
			{
				// Goes through the same validation and transaction as the OK button, so a rollback
				// leaves the dialog open here too.
				this.okButton_Click(okButton, EventArgs.Empty);
				return true;
			}
			if ((keyData & Keys.Alt) != 0 && command == Keys.C) //Alt_C, Cancel
			{
				this.Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Location and ClientSize are bound to Settings.Default with OnPropertyChanged, so moving
		/// or resizing the dialog updates the saved settings at once.
		/// </summary>
		private void InitializeComponent()
		{
			this.panBottom = new Panel();
			this.viewParametersButton = new Button();
			this.cancelButton = new Button();
			this.btnPrevious = new Button();
			this.btnNext = new Button();
			this.okButton = new Button();
			this.panMain = new Panel();
			this.panBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panBottom
			// 
			this.panBottom.Controls.Add(this.viewParametersButton);
			this.panBottom.Controls.Add(this.cancelButton);
			this.panBottom.Controls.Add(this.btnPrevious);
			this.panBottom.Controls.Add(this.btnNext);
			this.panBottom.Controls.Add(this.okButton);
			this.panBottom.Dock = DockStyle.Bottom;
			this.panBottom.Location = new Point(0, 180);
			this.panBottom.Name = "panBottom";
			this.panBottom.Size = new Size(432, 46);
			this.panBottom.TabIndex = 3;
			// 
			// viewParametersButton
			// 
			this.viewParametersButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.viewParametersButton.Enabled = false;
			this.viewParametersButton.Location = new Point(12, 12);
			this.viewParametersButton.Name = "viewParametersButton";
			this.viewParametersButton.Size = new Size(75, 23);
			this.viewParametersButton.TabIndex = 3;
			this.viewParametersButton.Text = "&Expand SupportedProviders";
			this.viewParametersButton.UseVisualStyleBackColor = true;
			this.viewParametersButton.Visible = false;
			this.viewParametersButton.Click += new EventHandler(this.viewParametersButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(345, 12);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "&Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnPrevious.Location = new Point(102, 12);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new Size(75, 23);
			this.btnPrevious.TabIndex = 5;
			this.btnPrevious.Text = "&Previous";
			this.btnPrevious.UseVisualStyleBackColor = true;
			this.btnPrevious.Visible = false;
			this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnNext.Location = new Point(183, 12);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new Size(75, 23);
			this.btnNext.TabIndex = 5;
			this.btnNext.Text = "&Next";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Visible = false;
			this.btnNext.Click += new EventHandler(this.btnNext_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(264, 12);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = "&OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// panMain
			// 
			this.panMain.Dock = DockStyle.Fill;
			this.panMain.Location = new Point(0, 0);
			this.panMain.Name = "panMain";
			this.panMain.Size = new Size(432, 180);
			this.panMain.TabIndex = 5;
			// 
			// CustomAttributesForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = Settings.Default.ClrAttributesForm_Size;
			this.Controls.Add(this.panMain);
			this.Controls.Add(this.panBottom);
			this.DataBindings.Add(new Binding("Location", Settings.Default, "ClrAttributesForm_Location", true, DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new Binding("ClientSize", Settings.Default, "ClrAttributesForm_Size", true, DataSourceUpdateMode.OnPropertyChanged));
			this.Font = new Font("SimSun", 12F, FontStyle.Regular, GraphicsUnit.World);
			this.Location = Settings.Default.ClrAttributesForm_Location;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ClrAttributesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Edit Attributes";
			this.panBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
#pragma warning restore 1591
	// FxCop suppression: This class is a form. The contructor doesn't need to be called for a form
}
