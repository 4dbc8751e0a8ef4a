/*
 * Builds a Page Setup dialog that edits a private copy of the diagram's page settings and hands it
 * back through PageSettings once OK succeeds. The constructor fills the paper lists, orientation,
 * fit-to counts and margin boxes from the caller's settings. Event handlers write paper, source
 * and orientation straight into the copy, and changing paper size or orientation clears the cached
 * printer minimum margins. Margin boxes fall back to those minimums when left, and the OK handler
 * checks margins against the page bounds, stores them, then checks the fit-to counts against the
 * page count for the new margins.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using WindowsForms = System.Windows.Forms;

namespace LannoTo.ORDesigner.Modeling.Shell
{
	/// <summary>
	/// The Page Setup dialog.
	/// </summary>
	internal sealed partial class DesignerPageSetupDialog : DialogBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		internal DesignerPageSetupDialog(DiagramDocView diagramDocView, DesignerPageSettings pageSettings)
			: base(diagramDocView)
		{
			// The settings and their margins are both copied, so nothing the dialog changes
			// reaches the caller's instance unless the caller reads PageSettings afterwards.
			this.diagram = diagramDocView.CurrentDiagram;
			this.pageSettings = pageSettings.Clone() as DesignerPageSettings;
			this.pageSettings.MarginsD = pageSettings.MarginsD.Clone();

			// The handlers are attached here, so the selections made below already fire PaperSize,
			// PaperSource and orientation handlers against the copy.
			InitializeComponent();

			if (RegionInfo.CurrentRegion.IsMetric)
			{
				this.marginsGroupBox.Text = ShellStrings.PageSetupMarginsGroupBoxTextMetric;
			}

			// Sorting is turned on before items are added, so the list is ordered by the
			// ComboBoxItem display name.
			this.paperSizeComboBox.Sorted = true;
			ComboBoxItem<PaperSize> paperSizeItem = null;
			foreach (PaperSize paperSize in pageSettings.PrinterSettings.PaperSizes)
			{
				// Paper sizes whose width and height add up to zero are left out of the list.
				if (paperSize.Width + paperSize.Height > 0)
				{
					ComboBoxItem<PaperSize> comboBoxItem = new ComboBoxItem<PaperSize>(paperSize.PaperName, paperSize);
					this.paperSizeComboBox.Items.Add(comboBoxItem);
					// Only the first entry whose name matches the current paper is kept for
					// preselection.
					if (paperSizeItem == null && paperSize.PaperName == pageSettings.PaperSize.PaperName)
					{
						paperSizeItem = comboBoxItem;
					}
				}
			}

			// With no usable sizes the combo box is disabled; with no match the first sorted entry
			// is chosen.
			if (this.paperSizeComboBox.Items.Count == 0)
			{
				this.paperSizeComboBox.Enabled = false;
			}
			else if (paperSizeItem != null)
			{
				this.paperSizeComboBox.SelectedItem = paperSizeItem;
			}
			else
			{
				this.paperSizeComboBox.SelectedIndex = 0;
			}

			this.paperSourceComboBox.Sorted = true;
			ComboBoxItem<PaperSource> paperSourceItem = null;
			foreach (PaperSource paperSource in pageSettings.PrinterSettings.PaperSources)
			{
				ComboBoxItem<PaperSource> comboBoxItem = new ComboBoxItem<PaperSource>(paperSource.SourceName, paperSource);
				this.paperSourceComboBox.Items.Add(comboBoxItem);
				if (paperSourceItem == null && paperSource.SourceName == pageSettings.PaperSource.SourceName)
				{
					paperSourceItem = comboBoxItem;
				}
			}

			if (this.paperSourceComboBox.Items.Count == 0)
			{
				this.paperSourceComboBox.Enabled = false;
			}
			else if (paperSourceItem != null)
			{
				this.paperSourceComboBox.SelectedItem = paperSourceItem;
			}
			else
			{
				this.paperSourceComboBox.SelectedIndex = 0;
			}

			// Setting both radio buttons runs OrientationRadioButton_CheckedChanged, which copies
			// the state back into the settings and clears the cached minimum margins.
			this.landscapeRadioButton.Checked = pageSettings.Landscape;
			this.portraitRadioButton.Checked = !pageSettings.Landscape;

			this.fitToAcrossTextBox.Text = pageSettings.HorizontalPagesFitTo.ToString(NumberFormatInfo.CurrentInfo);
			this.fitToDownTextBox.Text = pageSettings.VerticalPagesFitTo.ToString(NumberFormatInfo.CurrentInfo);

			this.leftMarginTextBox.Text = MarginToString(pageSettings.MarginsD.Left);
			this.rightMarginTextBox.Text = MarginToString(pageSettings.MarginsD.Right);
			this.topMarginTextBox.Text = MarginToString(pageSettings.MarginsD.Top);
			this.bottomMarginTextBox.Text = MarginToString(pageSettings.MarginsD.Bottom);
		}

		/// <summary>
		/// Pairs a printer object with its display name; ToString returns the name, so the combo
		/// box shows and sorts by it.
		/// </summary>
		private sealed class ComboBoxItem<T> where T : class
		{
			private string name;
			private T value;

			internal ComboBoxItem(string name, T value)
			{
				this.name = name;
				this.value = value;
			}

			[DebuggerStepThrough]
			public override string ToString()
			{
				return name;
			}

			internal T Value
			{
				[DebuggerStepThrough]
				get { return value; }
			}
		}

		/// <summary>
		/// The working copy, meant to be read by the caller after the dialog closes with OK.
		/// </summary>
		internal DesignerPageSettings PageSettings
		{
			[DebuggerStepThrough]
			get
			{
				return pageSettings;
			}
		}

		private void BottomMarginTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateMargin(this.bottomMarginTextBox, this.MinMargins.Bottom);
		}

		/// <summary>
		/// Shows a warning box, then focuses the offending box and selects its text so the user can
		/// retype it.
		/// </summary>
		private void DisplayErrorMessage(string errorMessage, WindowsForms.TextBox textBox)
		{
			PackageUtility.ShowMessageBox(ServiceProvider, errorMessage, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST, OLEMSGICON.OLEMSGICON_WARNING);
			if (textBox != null)
			{
				textBox.Focus();
				textBox.SelectAll();
			}
		}

		/// <summary>
		/// Setting Handled drops the key, so fit-to boxes accept only digits and backspace.
		/// </summary>
		private void FitToTextBox_KeyPress(object sender, WindowsForms.KeyPressEventArgs e)
		{
			if (!IsValidDigitOrControlChar(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Converts a box's text from the display unit back to the margin unit, e.g. with a factor
		/// of 1, "0.1" against a minimum of 0.25 gives 0.25, while "1.5" gives 1.5. Text that does
		/// not parse also yields the minimum.
		/// </summary>
		private static double GetValidMargin(WindowsForms.TextBox marginTextBox, double minMagin)
		{
			double margin;
			double margin_InBaseUnit = PrintingConstants.ConvertFactortFromInchesToCurrentUnit;
			const NumberStyles MarginNumberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;
			if (double.TryParse(marginTextBox.Text, MarginNumberStyle, NumberFormatInfo.CurrentInfo, out margin)
				&& (margin > minMagin * margin_InBaseUnit))
			{
				double validMargin = margin / margin_InBaseUnit;
				Debug.Assert(validMargin > minMagin);
				return validMargin;
			}
			else
			{
				return minMagin;
			}
		}

		private static bool IsValidDigitOrControlChar(char input)
		{
			return Char.IsDigit(input) || (ValidControlChars.IndexOf(input) >= 0);
		}

		private const NumberStyles MarginNumberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;
		private const NumberStyles PageNumberStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
		private const string ValidControlChars = "\b";

		private void LeftMarginTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateMargin(this.leftMarginTextBox, this.MinMargins.Left);
		}

		private void MarginTextBox_KeyPress(object sender, WindowsForms.KeyPressEventArgs e)
		{
			// Margin boxes also accept the current culture's decimal separator characters.
			if (!IsValidDigitOrControlChar(e.KeyChar) && NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.IndexOf(e.KeyChar) < 0)
			{
				e.Handled = true;
			}
		}

		private static string MarginToString(double margin)
		{
			// Non-metric regions show two decimals, so 1.5 shows as "1.50"; metric regions show at
			// most one, so 2 shows as "2".
			double labelMargin = margin * PrintingConstants.ConvertFactortFromInchesToCurrentUnit;
			return !RegionInfo.CurrentRegion.IsMetric ? labelMargin.ToString("#0.#0", NumberFormatInfo.CurrentInfo) : labelMargin.ToString("#0.#", NumberFormatInfo.CurrentInfo);
		}

		private void OrientationRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// The printable area depends on orientation, so the minimum margins must be measured
			// again.
			this.pageSettings.Landscape = this.landscapeRadioButton.Checked;
			this.minMargins = null;
		}

		private void PageSetupOkButton_Click(object sender, System.EventArgs e)
		{
			// Get the margins
			MarginsD marginsD = new MarginsD(
				GetValidMargin(this.leftMarginTextBox, this.MinMargins.Left),
				GetValidMargin(this.rightMarginTextBox, this.MinMargins.Right),
				GetValidMargin(this.topMarginTextBox, this.MinMargins.Top),
				GetValidMargin(this.bottomMarginTextBox, this.MinMargins.Bottom));

			// Margins times 100 are compared with Bounds, e.g. left 1.0 and right 0.75 give 100 +
			// 75, which plus MinPrintablePageSize must not exceed Bounds.Width.
			double uiScale = 100.0;
			int leftMargin = (int)Math.Round(marginsD.Left * uiScale);
			int rightMargin = (int)Math.Round(marginsD.Right * uiScale);
			if (this.pageSettings.Bounds.Width < (leftMargin + rightMargin + PrintingConstants.MinPrintablePageSize))
			{
				DisplayErrorMessage(ShellStrings.PageSetupMarginsTooLarge, this.leftMarginTextBox);
				return;
			}

			int topMargin = (int)Math.Round(marginsD.Top * uiScale);
			int bottomMargin = (int)Math.Round(marginsD.Bottom * uiScale);
			if (this.pageSettings.Bounds.Height < (topMargin + bottomMargin + PrintingConstants.MinPrintablePageSize))
			{
				DisplayErrorMessage(ShellStrings.PageSetupMarginsTooLarge, this.topMarginTextBox);
				return;
			}

			// Try to set the margins
			this.pageSettings.MarginsD = marginsD;

			int acrossPages;
			int downPages;
			DesignerPrintDocument.CalculatePages(10f, diagram, this.pageSettings, out acrossPages, out downPages);

			// Verify fit to page down validity
			int fitTo;
			// The down count must parse as a whole number between 1 and the computed number of
			// pages down, otherwise the message names that upper limit and the dialog stays open.
			if (!int.TryParse(this.fitToDownTextBox.Text, PageNumberStyle, NumberFormatInfo.CurrentInfo, out fitTo) || fitTo < 1 || fitTo > downPages)
			{
				DisplayErrorMessage(string.Format(NumberFormatInfo.CurrentInfo, ShellStrings.PageSetupFitToSheetsDownInValid, downPages), this.fitToDownTextBox);
				return;
			}
			this.pageSettings.VerticalPagesFitTo = fitTo;

			// Verify fit to page across validity
			if (!int.TryParse(this.fitToAcrossTextBox.Text, PageNumberStyle, NumberFormatInfo.CurrentInfo, out fitTo) || fitTo < 1 || fitTo > acrossPages)
			{
				DisplayErrorMessage(string.Format(NumberFormatInfo.CurrentInfo, ShellStrings.PageSetupFitToSheetsAcrossInValid, acrossPages), this.fitToAcrossTextBox);
				return;
			}
			this.pageSettings.HorizontalPagesFitTo = fitTo;

			// Only reached when every check passes; DialogResult OK is what the caller tests
			// before reading PageSettings.
			this.DialogResult = WindowsForms.DialogResult.OK;
			this.Close();
		}

		private void PaperSizeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only a change to a different paper name updates the copy and clears the cached
			// minimum margins.
			PaperSize selectedPaperSize = (this.paperSizeComboBox.SelectedItem as ComboBoxItem<PaperSize>).Value;
			if (selectedPaperSize != null && selectedPaperSize.PaperName != this.pageSettings.PaperSize.PaperName)
			{
				this.pageSettings.PaperSize = selectedPaperSize;
				this.minMargins = null;
			}
		}
		private void PaperSourceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A paper source change does not affect the cached minimum margins, so they are kept.
			PaperSource value = (this.paperSourceComboBox.SelectedItem as ComboBoxItem<PaperSource>).Value;
			if (value != null && (value.SourceName != this.pageSettings.PaperSource.SourceName))
			{
				this.pageSettings.PaperSource = value;
			}
		}
		private void RightMarginTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateMargin(this.rightMarginTextBox, this.MinMargins.Right);
		}

		/// <summary>
		/// Help keyword for this dialog.
		/// </summary>
		protected override string F1Keyword
		{
			[DebuggerStepThrough]
			get { return "vs.enterprisetools.pagesetup"; }
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true), System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, UnmanagedCode = true)]
		protected override void WndProc(ref WindowsForms.Message m)
		{
			const int WM_HELP = 0x53;

			switch (m.Msg)
			{
				// Help requests are passed on only while no control has focus.
				case WM_HELP:
					if (this.ActiveControl == null)
					{
						base.WndProc(ref m);
					}
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private MarginsD MinMargins
		{
			get
			{
				if (this.minMargins == null)
				{
					// Creating the printer measurement graphics can take a while, hence the wait
					// cursor.
					ShowWaitCursor();
					// The graphics object is disposed once its visible clip bounds have been read.
					using (Graphics graphics = this.pageSettings.PrinterSettings.CreateMeasurementGraphics(this.pageSettings))
					{
						double scale = 100;
						RectangleF clipBounds = graphics.VisibleClipBounds;
						double innerWidth = clipBounds.Width / scale;
						double innerHeight = clipBounds.Height / scale;

						Rectangle bounds = this.pageSettings.Bounds; //Whole page visible
						double outterWidth = bounds.Width / scale;
						double outterHeight = bounds.Height / scale;

						double hardMarginX = this.pageSettings.HardMarginX / scale;
						double hardMarginY = this.pageSettings.HardMarginY / scale;

						this.minMargins = new MarginsD(hardMarginX, outterWidth - innerWidth - hardMarginX, hardMarginY, outterHeight - innerHeight - hardMarginY);
					}
				}
				return this.minMargins;
			}
		}

		/// <summary>
		/// Does nothing without a service provider or shell service; a failing shell call throws
		/// through ErrorHandler.
		/// </summary>
		private void ShowWaitCursor()
		{
			if (ServiceProvider != null)
			{
				IVsUIShell service = ServiceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
				if (service != null)
				{
					ErrorHandler.ThrowOnFailure(service.SetWaitCursor());
				}
			}
		}

		private void TopMarginTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateMargin(this.topMarginTextBox, this.MinMargins.Top);
		}

		/// <summary>
		/// Does not cancel validation, so focus still leaves the box; only the text is corrected,
		/// written back through MarginToString.
		/// </summary>
		private static void ValidateMargin(WindowsForms.TextBox marginTextBox, double minMargin)
		{
			double margin;
			// A margin that is not numerical or not above the minimum margin is replaced with the minimum margin.
			if (!double.TryParse(marginTextBox.Text, MarginNumberStyle, NumberFormatInfo.CurrentInfo, out margin) || margin <= minMargin * PrintingConstants.ConvertFactortFromInchesToCurrentUnit)
			{
				marginTextBox.Text = MarginToString(minMargin);
			}
		}
	}
}
