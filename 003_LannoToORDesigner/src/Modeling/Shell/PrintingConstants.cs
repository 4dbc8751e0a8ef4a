namespace LannoTo.ORDesigner.Modeling.Shell {
	using System;
	using System.Globalization;

	/// <summary>
	/// Printing sizes, margins and overlaps chosen by whether the current region is metric; all
	/// values are in inches.
	/// </summary>
	internal static class PrintingConstants {
		#region Fields

		/// <summary>
		/// 1 inch to 25.4 mm.
		/// </summary>
		public const double InchToMillimeter = 25.4;

		public const float MaxZoomFactor = 10F;

		#endregion

		#region Properties

		/// <summary>
		/// Convert factor from Inches to Current Unit (e.g .: millimeter or inches)
		/// </summary>
		public static double ConvertFactortFromInchesToCurrentUnit {
			get {
				// Gives 25.4 in metric regions so an inch value times this factor is millimetres;
				// otherwise 1 leaves inches unchanged.
				return RegionInfo.CurrentRegion.IsMetric
					   ? InchToMillimeter
					   : 1;
			}
		}

		#endregion Properties

		public const double DefaultMarginImperial = 0.25;
		/// <summary>
		/// 5 mm expressed in inches: 5 / 25.4 = 0.19685.
		/// </summary>
		public const double DefaultMarginMetric = 0.1968503937007874;
		public const double MinPrintablePageSizeImperial = 0.75;
		/// <summary>
		/// 15 mm in inches: 15 / 25.4 = 0.59055.
		/// </summary>
		public const double MinPrintablePageSizeMetric = 0.5905511811023623;
		public const double PrintingOverlapImperial = 0.25;
		public const double PrintingOverlapMetric = 0.1968503937007874;
		public const double WorldToDeviceImperial = 100;
		/// <summary>
		/// World units per inch for metric regions: 1000 / 25.4 = 39.37, so one unit is a hundredth
		/// of a millimetre.
		/// </summary>
		public const double WorldToDeviceMetric = 39.37007874015748;

		/// <summary>
		/// If current region information not metric, then Default Margin is 0.25 inches
		/// </summary>
		public static double DefaultMargin {
			get {
				return RegionInfo.CurrentRegion.IsMetric
					   ? DefaultMarginMetric
					   : DefaultMarginImperial;
			}
		}

		/// <summary>
		/// If current region information not metric, then Min PrintablePage Size is 0.75 inches
		/// </summary>
		public static int MinPrintablePageSize {
			get {
				// Both branches scale by WorldToDeviceImperial, so the result is hundredths of an
				// inch: metric gives ceil(59.055) = 60, imperial gives 75.
				return RegionInfo.CurrentRegion.IsMetric
					   ? (int)Math.Ceiling(MinPrintablePageSizeMetric * WorldToDeviceImperial)
					   : (int)Math.Ceiling(MinPrintablePageSizeImperial * WorldToDeviceImperial);
			}
		}

		/// <summary>
		/// If current region information not metric, then PrintingOverlap is 0.25 inches
		/// </summary>
		public static double PrintingOverlap {
			get {
				return RegionInfo.CurrentRegion.IsMetric
					   ? PrintingOverlapMetric
					   : PrintingOverlapImperial;
			}
		}


	}
}
