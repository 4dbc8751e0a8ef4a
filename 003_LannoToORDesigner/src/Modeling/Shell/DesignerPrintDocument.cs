using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace LannoTo.ORDesigner.Modeling.Shell
{
	/// <summary>
	/// This class calcualtes the number of horizontalPages and verticalPages
	/// to render the diagram on. The OnBeginPrint and OnPrintPage overrides
	/// are used by the print framework to print diagrams on pages.
	/// </summary>	
	internal class DesignerPrintDocument : PrintDocument
	{
		private int currentHorizontalPage;
		private int currentVerticalPage;
		private bool pageReset = true;
		private Diagram diagram;
		
		/// <summary>
		/// The number of horizontalPages the diagram will be printed in
		/// </summary>
		private int horizontalPages;
		private double[] horizontalViewLocations;
		private DesignerPageSettings pageSettings;
		private Rectangle printableBounds;
		
		/// <summary>
		/// The number of verticalPages the diagram will be printed in
		/// </summary>
		private int verticalPages;
		private double[] verticalViewLocations;
		private float zoomFactor;

		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of DesignerPrintDocument
		/// </summary>
		internal DesignerPrintDocument()
		{
		}
		#endregion
		
		#region Layout methods
			
		/// <summary>
		/// Calculates the number of horizontalPages and verticalPages at a specified zoom factor.
		/// </summary>
		/// <param name="zoomFactor">Zoom level.</param>
		/// <param name="diagram">Diagram to be printed</param>
		/// <param name="pageSettings">PageSettings containing paper size</param>
		/// <param name="horizontalPages">Number of printable horizontalPages</param>
		/// <param name="verticalPages">Number of printable verticalPages</param>
		internal static void CalculatePages(float zoomFactor, Diagram diagram, DesignerPageSettings pageSettings, out int horizontalPages, out int verticalPages)
		{
			// The overlap is the strip of diagram repeated on neighbouring pages, so each extra
			// page only advances by page size minus overlap.
			double horizontalOverlap = PrintingConstants.PrintingOverlap;
			double verticalOverlap = PrintingConstants.PrintingOverlap;

			// Zero pages if the diagram does not exist.
			if (diagram == null) 
			{
				horizontalPages = 0;
				verticalPages = 0;
				return;
			}
			// Determine how long the diagram is and the printable area defined by the PageSettings
			SizeD diagramSize = diagram.Size;
			Rectangle printableBounds = pageSettings.PrintableBounds;
			// PrintableBounds is in hundredths of an inch; dividing by 100 gives inches, e.g. a
			// width of 750 becomes 7.5.
			double pageWidth = printableBounds.Width /100D;
			double pageHeight = printableBounds.Height /100D;
			CalculatePages(diagramSize.Width, diagramSize.Height, zoomFactor, pageWidth, pageHeight, horizontalOverlap, verticalOverlap, out horizontalPages, out verticalPages);
		}
		
		/// <summary>
		/// Calculates the number of horizontalPages and verticalPages at a specified zoom factor.
		/// </summary>
		/// <param name="zoomFactor">Zoom level.</param>
		/// <param name="diagram">Diagram to be printed</param>
		/// <param name="pageSettings">PageSettings containing paper size</param>
		/// <param name="horizontalPages">Current horizontalPages</param>
		/// <param name="verticalPages">Current verticalPages</param>
		/// <param name="topRowsSkipped">Number of completely empty rows on the top of the diagram</param>
		/// <param name="bottomRowsSkipped">Number of completely empty rows on the bottom of the diagram</param>
		/// <param name="leftColsSkipped">Number of completely empty columns on the left of the diagram</param>
		/// <param name="rightColsSkipped">Number of completely empty columns on the right of the diagram</param>
		internal static void CalculateSkippedPages(float zoomFactor, Diagram diagram, DesignerPageSettings pageSettings, int horizontalPages, int verticalPages, out int topRowsSkipped, out int bottomRowsSkipped, out int leftColsSkipped, out int rightColsSkipped)
		{
			// With no pages there is nothing to skip, so every count stays zero.
			if (horizontalPages <= 0 || verticalPages <= 0)
			{
				leftColsSkipped = 0;
				topRowsSkipped = 0;
				rightColsSkipped = 0;
				bottomRowsSkipped = 0;
				return;
			}
			
			double horizontalOverlap = PrintingConstants.PrintingOverlap;
			double verticalOverlap = PrintingConstants.PrintingOverlap;
			Rectangle printableBounds = pageSettings.PrintableBounds;
			double pageWidth = printableBounds.Width /100D;
			double pageHeight = printableBounds.Height /100D;
			// -1 marks "no occupied row or column found yet"; the bottom and right counts stay
			// zero when their search is skipped.
			leftColsSkipped = topRowsSkipped = -1;
			bottomRowsSkipped = rightColsSkipped = 0;
			
			// First calculate the number of completely empty rows on the top of the diagram
			// Loop over each page
			PointD origin = diagram.Location;
			for (int y = 0; y < verticalPages; y++)
			{
				// Immidiately ignore diagram shapes that are definitely outside
				// of the scrolling area.
				RectangleD hitBounds = new RectangleD();
				// Row y starts at y * (pageHeight - overlap) in page units, converted to diagram
				// units by dividing by the zoom; e.g. 7.5in pages, 0.5in overlap, zoom 0.5 puts
				// row 2 at 28 units below the origin.
				hitBounds.Y = (y * (pageHeight - verticalOverlap) / zoomFactor) + origin.Y;
				hitBounds.X = origin.X;
				hitBounds.Width = diagram.BoundingBox.Width;
				hitBounds.Height = pageHeight /zoomFactor;
				ICollection hits = diagram.HitTest(hitBounds, false);
				// Store the top row number in which we actually found something
				if (hits != null && hits.Count > 0)
				{
					topRowsSkipped = y;
					break;
				}
			}
			// Every row is empty
			if (topRowsSkipped == -1)
			{
				// Initialize rows and columns skipped to immediately stop searching
				topRowsSkipped = verticalPages - 1;
				leftColsSkipped = horizontalPages - 1;
				return;	// Everything was skipped,
			}


			// Search from the bottom only if more than one row remains
			if (verticalPages - topRowsSkipped > 1)
			{
				// Calculate the number of completely empty rows on the bottom of the diagram
				// Loop over each page
				for (int y = verticalPages - 1; y > -1; y--)
				{
					// Immidiately ignore diagram shapes that are definitely outside
					// of the scrolling area.
					RectangleD hitBounds = new RectangleD();
					hitBounds.Y = (y * (pageHeight - verticalOverlap) / zoomFactor) + origin.Y;
					hitBounds.X = origin.X;
					hitBounds.Width = diagram.BoundingBox.Width;
					hitBounds.Height = pageHeight /zoomFactor;
					ICollection hits = diagram.HitTest(hitBounds, false);
					// Store the bottom row number in which we actually found something
					if (hits != null && hits.Count > 0)
					{
						// Rows below y are empty; e.g. 5 rows with the last hit at y = 3 gives one
						// skipped bottom row.
						bottomRowsSkipped = verticalPages - y - 1;
						break;
					}
				}
			}

			// First calculate the number of completely empty columns on the left of the diagram
			// Loop over each page
			for (int x = 0; x < horizontalPages; x++)
			{
				// Immidiately ignore diagram shapes that are definitely outside
				// of the scrolling area.
				RectangleD hitBounds = new RectangleD();
				hitBounds.X = (x * (pageWidth - horizontalOverlap) / zoomFactor) + origin.X;
				hitBounds.Y = origin.Y;
				hitBounds.Width = pageWidth / zoomFactor;
				hitBounds.Height = diagram.BoundingBox.Height;
				ICollection hits = diagram.HitTest(hitBounds, false);
				// Stop the search
				if (hits != null && hits.Count > 0)
				{
					leftColsSkipped = x;
					break;
				}
			}
			// Every column is empty
			if (leftColsSkipped == -1)
			{
				// No column holds a shape; one column is kept so the horizontal page count stays
				// at least one.
				leftColsSkipped = horizontalPages - 1;
				return;	// Everything was skipped,
			}
			// Search from the right only if more than one column remains
			if (horizontalPages - leftColsSkipped > 1)
			{
				// Calculate the number of completely empty columns on the right of the diagram
				// Loop over each page
				for (int x = horizontalPages - 1; x > -1; x--)
				{
					// Immidiately ignore diagram shapes that are definitely outside
					// of the scrolling area.
					RectangleD hitBounds = new RectangleD();
					hitBounds.X = (x * (pageWidth - horizontalOverlap) / zoomFactor) + origin.X;
					hitBounds.Y = origin.Y;
					hitBounds.Width = pageWidth / zoomFactor;
					hitBounds.Height = diagram.BoundingBox.Height;
					ICollection hits = diagram.HitTest(hitBounds, false);
					// Stop the search
					if (hits != null && hits.Count > 0)
					{
						// Columns right of x are empty; e.g. 4 columns with the last hit at x = 1
						// gives two skipped.
						rightColsSkipped = horizontalPages - x - 1;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Calculates the horizontal and vertical coordinates at which each page will be printed
		/// </summary>
		/// <param name="pageWidth">Printable width of a single page</param>
		/// <param name="pageHeight">Printable height of a single page</param>
		/// <param name="horizontalOverlap">Overlap of horizontalPages</param>
		/// <param name="verticalOverlap">Overlap of verticalPages</param>
		/// <param name="origin">Diagram origin</param>
		/// <param name="topRowsSkipped">Number of empty rows on the top</param>
		/// <param name="leftColsSkipped">Number of empty columns on the left</param>
		private void CalculateViewLocations(double pageWidth, double pageHeight, double horizontalOverlap, double verticalOverlap, PointD origin, int topRowsSkipped, int leftColsSkipped)
		{
			// Must run after the skipped rows and columns have been subtracted, so the arrays are
			// sized to the pages actually printed.
			this.horizontalViewLocations = new double[horizontalPages];
			this.verticalViewLocations = new double[verticalPages];
			// Page i starts at column leftColsSkipped + i, so the skipped leading pages are never
			// printed.
			int currX = leftColsSkipped;
			for (int i = 0; currX < horizontalPages + leftColsSkipped; i++)
			{
				this.horizontalViewLocations[i] = ((currX * (pageWidth - horizontalOverlap)) / zoomFactor) + origin.X;
				currX++;
			}
			int currY = topRowsSkipped;
			for (int j = 0; currY < verticalPages + topRowsSkipped; j++)
			{
				this.verticalViewLocations[j] = ((currY * (pageHeight - verticalOverlap)) / zoomFactor) + origin.Y;
				currY++;
			}
		}
		
		/// <summary>
		/// Calculates the zoom factor, number of horizontalPages and verticalPages to print the given diagram on
		/// the specified the number of pages.
		/// </summary>
		/// <param name="diagramWidth">Diagram width</param>
		/// <param name="diagramHeight">Diagram height</param>
		/// <param name="pageWidth">Printable width of a single page</param>
		/// <param name="pageHeight">Printable height of a single page</param>
		/// <param name="horizontalOverlap">Overlap of horizontalPages</param>
		/// <param name="verticalOverlap">Overlap of verticalPages</param>
		/// <param name="horizontalPagesFitTo">Number of horizontalPages the diagram should be printed on</param>
		/// <param name="verticalPagesFitTo">Number of verticalPages the diagram should be printed on</param>
		/// <param name="zoomFactor">Calculated zoom factor</param>
		/// <param name="horizontalPages">Calculated number of horizontalPages</param>
		/// <param name="verticalPages">Calculated number of verticalPages</param>
		private static void CalculateZoomFactor(double diagramWidth, double diagramHeight, double pageWidth, double pageHeight, double horizontalOverlap, double verticalOverlap, int horizontalPagesFitTo, int verticalPagesFitTo, out float zoomFactor, out int horizontalPages, out int verticalPages)
		{			
			// The usable length of n pages is n * page minus (n - 1) overlaps; dividing by the
			// diagram size gives the zoom that just fits it. E.g. 2 pages of 7.5 with 0.5 overlap
			// give 14.5 units.
			float verticalFactor = (float)((pageHeight * verticalPagesFitTo - (verticalPagesFitTo - 1) * verticalOverlap) / diagramHeight);
			float horizontalFactor = (float)((pageWidth * horizontalPagesFitTo - (horizontalPagesFitTo - 1) * horizontalOverlap) / diagramWidth);
			// The smaller factor is the one at which the diagram fits in both directions; the
			// other direction gets however many pages that zoom needs.
			if (horizontalFactor < verticalFactor)
			{
				zoomFactor = horizontalFactor;
				horizontalPages = horizontalPagesFitTo;
				verticalPages = (int) Math.Ceiling((diagramHeight * zoomFactor - verticalOverlap) / (pageHeight - verticalOverlap));
			}
				// We should fit to verticalPages
			else
			{
				zoomFactor = verticalFactor;
				verticalPages = verticalPagesFitTo;
				horizontalPages = (int) Math.Ceiling((diagramWidth * zoomFactor - horizontalOverlap) / (pageWidth - horizontalOverlap));
			}
			
			// There should always bee at least 1 page
			horizontalPages = (int) Math.Max(horizontalPages, 1);
			verticalPages = (int) Math.Max(verticalPages, 1);
		}
		
		/// <summary>
		/// Calculates the number of horizontalPages and verticalPages at the current zoom level
		/// </summary>
		/// <param name="diagramWidth">Diagram width</param>
		/// <param name="diagramHeight">Diagram height</param>
		/// <param name="pageWidth">Printable width of a single page</param>
		/// <param name="pageHeight">Printable height of a single page</param>
		/// <param name="horizontalOverlap">Overlap of horizontalPages</param>
		/// <param name="verticalOverlap">Overlap of verticalPages</param>
		/// <param name="horizontalPages">Calculated number of horizontalPages</param>
		/// <param name="verticalPages">Calculated number of verticalPages</param>
		private static void CalculatePages(double diagramWidth, double diagramHeight, float zoomFactor, double pageWidth, double pageHeight, double horizontalOverlap, double verticalOverlap, out int horizontalPages, out int verticalPages)
		{
			// One page covers pageWidth; each further page adds pageWidth - overlap, hence the
			// overlap is removed before dividing.
			horizontalPages = (int) Math.Ceiling((diagramWidth * zoomFactor - horizontalOverlap) / (pageWidth - horizontalOverlap));
			verticalPages = (int) Math.Ceiling((diagramHeight * zoomFactor - verticalOverlap) / (pageHeight - verticalOverlap));
			
			// There should always bee at least 1 page
			horizontalPages = (int) Math.Max(horizontalPages, 1);
			verticalPages = (int) Math.Max(verticalPages, 1);
		}
		#endregion
		
		#region Internal helpers
		/// <summary>
		/// Gets the number of horizontalPages and verticalPages that the diagram would be printed on
		/// using the current PrintSettings.
		/// </summary>
		
		public void GetMaxPages(out int maxHorizontalPages, out int maxVerticalPages)
		{
			// Run the layout to compute the page counts.

			System.Drawing.Printing.PrintEventArgs e = new System.Drawing.Printing.PrintEventArgs();
			// Runs the whole layout, including the empty-page trimming, without printing, so the
			// counts read back are the trimmed ones.
			this.OnBeginPrint(e);

			maxHorizontalPages = horizontalPages;
			maxVerticalPages = verticalPages;
		}
		#endregion
		
		#region OnBegin/EndPrint, OnPrintPage
		/// <summary>
		/// Called when printing is started
		/// </summary>
		/// <param name="e">PrintEventArgs</param>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			
			int topRowsSkipped;
			int bottomRowsSkipped;
			int leftColsSkipped;
			int rightColsSkipped;
			DesignerPageSettings settings = this.DefaultPageSettings;
			// Our built-in overlap					
			double horizontalOverlap = PrintingConstants.PrintingOverlap;
			double verticalOverlap = PrintingConstants.PrintingOverlap;
			
			// Reset the HP Layout page state.
			this.currentHorizontalPage = 0;
			this.currentVerticalPage = 0;
			
			// Calculate the number of horizontalPages to print based on a "fit to" layout.		
			SizeD diagramSize = Diagram.Size;
			Rectangle printableBounds = settings.PrintableBounds;
			double pageWidth = printableBounds.Width / 100D;
			double pageHeight = printableBounds.Height / 100D;
			DesignerPrintDocument.CalculateZoomFactor(diagramSize.Width, diagramSize.Height, pageWidth, pageHeight, horizontalOverlap, verticalOverlap, settings.HorizontalPagesFitTo, settings.VerticalPagesFitTo, out zoomFactor, out horizontalPages, out verticalPages);
			// Calculate the number of empty rows/columns on the sides of the diagram
			DesignerPrintDocument.CalculateSkippedPages(zoomFactor, Diagram, settings, horizontalPages, verticalPages, out topRowsSkipped, out bottomRowsSkipped, out leftColsSkipped, out rightColsSkipped);
			// Subtract empty rows/columns
			horizontalPages -= leftColsSkipped + rightColsSkipped;
			verticalPages -= topRowsSkipped + bottomRowsSkipped;
			// Calulate the origin and the diagram locations for each page
			CalculateViewLocations(pageWidth, pageHeight, horizontalOverlap, verticalOverlap, Diagram.Location, topRowsSkipped, leftColsSkipped);
		}
		
		/// <summary>
		/// Called when printing is completed
		/// </summary>
		/// <param name="e">PrintEventArgs</param>
		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);
			// Reset the HP Layout page state
			this.currentHorizontalPage = 0;
			this.currentVerticalPage = 0;
			// pageReset makes the next run recompute the margin-relative printable bounds on its
			// first page.
			this.pageReset = true;
		}
		
		/// <summary>
		/// Called when a page should be printed
		/// </summary>
		/// <param name="e">PrintPageEventArgs</param>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			
			Graphics printGraphics = e.Graphics;
			// Set the location where the graphics should be shown
			PointD printLocation = new PointD(horizontalViewLocations[currentHorizontalPage], verticalViewLocations[currentVerticalPage]);
			
			// When starting at a new page reset all state.
			if (pageReset)
			{
				int marginX;
				int marginY;
				// The device context is taken only around reading the hard margins and released in
				// finally even if the read fails.
				IntPtr printGraphicsHandle = printGraphics.GetHdc();
				try
				{
					// Read the hard margins of the printer
					marginX = (int)Math.Ceiling(DefaultPageSettings.HardMarginX);
					marginY = (int)Math.Ceiling(DefaultPageSettings.HardMarginY);
				}
				finally
				{
					printGraphics.ReleaseHdc(printGraphicsHandle);
				}
				// Make the printable area relative to the hard margins
				Rectangle bounds = DefaultPageSettings.PrintableBounds;
				// The graphics origin already sits at the hard margin, so the printable area is
				// moved back by the margin; e.g. bounds at 50 with a 25 margin start at 25.
				Point margins = bounds.Location;
				margins.X -= marginX;
				margins.Y -= marginY;
				// Avoid negative offsets
				margins.X = (int)Math.Max(0, margins.X);
				margins.Y = (int)Math.Max(0, margins.Y);
				printableBounds = new Rectangle(margins, bounds.Size);
				// Finally reset the pageReset state.
				pageReset = false;
			}
			// Print the diagram
			diagram.Print(printGraphics, printableBounds, printLocation, zoomFactor);
			
			// HP Layout pages are printed horizontally across horizontalPages first
			// then down verticalPages.
			currentHorizontalPage ++;
			// Pages print row by row: left to right, then the next row down.
			if (currentHorizontalPage == horizontalPages)
			{
				currentVerticalPage ++;
				if (currentVerticalPage==verticalPages)
				{
					e.HasMorePages = false;
				}
				else
				{
					// Move down to the next row and start again at its
					// first horizontalPage.
					e.HasMorePages = true;
					currentHorizontalPage = 0;
				}
			}
			else
			{
				e.HasMorePages = true;
			}
		}
		
		/// <summary>
		/// Called just before a new page should be printed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			base.OnQueryPageSettings(e);
			
			// If the settings have changed then apply the designer page
			// settings again and trigger a new layout/run
			if (e.PageSettings != this.DefaultPageSettings)
			{
				e.PageSettings = this.DefaultPageSettings;
				pageReset = true;
			}
		}
		#endregion
 
		#region Instance information
		
		/// <summary>
		/// Gets or sets page and printer settings.
		/// </summary>
		internal DesignerPageSettings DefaultPageSettings
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Created on first access so the property is never null.
				if (pageSettings == null) 
				{
					pageSettings = new DesignerPageSettings();
				}
				return pageSettings;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				pageSettings = value;
			}
		}
		
		/// <summary>
		/// Gets and sets the Diagram to be printed.
		/// </summary>
		internal Diagram Diagram
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return diagram;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				diagram = value;
			}
		}
		#endregion
	}
}
