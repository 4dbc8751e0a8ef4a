/*
 * Wraps a design surface extension that is built from the VSDesigner assembly, and forwards
 * Initialize to it. The public constructors create the wrapped instance through
 * ReflectObject.CreateSource from TypeName: one passes true, the other passes the service
 * provider. The internal constructor takes an instance that already exists. Whichever constructor
 * runs, the wrapped object is fixed in a readonly field, so every Initialize call reaches the same
 * instance.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using System.Diagnostics.CodeAnalysis;
using IServiceProvider = System.IServiceProvider;

namespace LannoTo.VSDesigner.VSDesignerPackage
{
    /// <summary>
    /// Design surface extension that forwards its initialization to the dataset designer's bootstrap.
    /// </summary>
	[ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Require)]
    [Guid("940B0908-8DFE-4540-9751-4651A2B7D05E")]
    internal sealed class VSDesignerBootStrap : DesignSurfaceExtension
    {
        private const string TypeName = "Microsoft.VSDesigner.VSDesignerPackage.VSDesignerBootStrap";
        private static Type SourceType = Assemblies.VSDesigner.GetType(TypeName);

        /// <summary>
        /// Each constructor sets this once. Initialize calls through it, so a null passed to the
        /// internal constructor makes Initialize throw a NullReferenceException.
        /// </summary>
        readonly DesignSurfaceExtension source;

		/// <summary>
		/// Creates a new instance of <see cref="VSDesignerBootStrap"/>
		/// </summary>
        public VSDesignerBootStrap()
        {
            // The explicit cast throws InvalidCastException if the created object does not derive
            // from DesignSurfaceExtension.
            this.source = (DesignSurfaceExtension)ReflectObject.CreateSource(
                Assemblies.VSDesigner, TypeName, true);
        }

		/// <summary>
		/// Creates a new instance of <see cref="VSDesignerBootStrap"/>
		/// </summary>
        internal VSDesignerBootStrap(DesignSurfaceExtension source)
        {
            this.source = source;
        }

		/// <summary>
		/// Creates a new instance of <see cref="VSDesignerBootStrap"/>
		/// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "We're deliberately casting to validate the type.")]
        public VSDesignerBootStrap(IServiceProvider serviceProvider)
        {
            this.source = (DesignSurfaceExtension)ReflectObject.CreateSource(
                Assemblies.VSDesigner, TypeName, new IServiceProvider[] { serviceProvider });
        }

        /// <summary>
        /// Does no work of its own and hands the surface straight to the wrapped instance.
        /// </summary>
        public override void Initialize(DesignSurface surface)
        {
            this.source.Initialize(surface);
        }
    }
}
