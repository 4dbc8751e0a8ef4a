/*
 * Serves as a base Form for designer dialogs that take their services, help and message reporting
 * from a host IServiceProvider. Service lookups go to that provider when one is set, otherwise to
 * the Form's own site. Dialogs are shown through the host's IUIService when it can be found, or
 * sited in a temporary container that supplies the host dialog font. The help button and F1 both
 * end in ShowHelp, which resolves an IVsHelp service by reflection and opens the topic for the
 * current keyword.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Shell.Interop;
using LannoTo.VSDesigner.Common;
using LannoTo.VSDesigner.Data;
using StringUtil = LannoTo.ORDesigner.Common.StringUtil;

namespace LannoTo.VSDesigner
{
	internal class VsDesignerDialog : Form
	{
		// We have to reference Env flavor.  The build has to be immune to this.
        private EnvDTE.Project	currentProject;
        private string			helpKeyword;
        private IServiceProvider serviceProvider;
        private IUIService		uiService;
        /// <summary>
        /// Help service cached by ShowHelp; it stays null until a lookup succeeds, so a failed
        /// lookup is retried on each call.
        /// </summary>
        private object vsHelp;

		public VsDesignerDialog()
			: base()
		{
		}

		public VsDesignerDialog(IServiceProvider serviceProvider)
		{
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");

			this.serviceProvider = serviceProvider;

			// KeyPreview lets the form see key presses before its child controls do.
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ShowIcon = false;
			// Both the title-bar help button and F1 are routed to ShowHelp.
			HelpButtonClicked += new CancelEventHandler(this.Form_HelpButtonClicked);
			HelpRequested += new HelpEventHandler(this.OnHelpRequested);			
		}
                
        /// <summary>
        /// helper method to get the current designer host. This method may return NULL if we
        /// are not in a designer when the query is done.
        /// </summary>
        protected IDesignerHost CurrentDesignerHost
        {
            get
            {
                // Goes through the GetService override, which falls back to the base lookup if no
                // service provider is set.
                return (IDesignerHost) GetService(typeof(IDesignerHost));
            }
        }
		protected string F1Keyword
		{
			get
			{
				return helpKeyword;
			}
			set
			{
				helpKeyword = value;
				// The help button is shown only when StringUtil.Empty reports the keyword as
				// non-empty, so clearing the keyword hides the button again.
				if (!StringUtil.Empty(helpKeyword))
					HelpButton = true;
				else
					HelpButton = false;
			}
		}

        internal IServiceProvider ServiceProvider
        {
            set
            {
                serviceProvider = value;
            }
            get
            {
                return serviceProvider;
            }
        }

        /// <summary>
        /// Temporary container that sites a dialog for the duration of ShowDialogSited, so the
        /// form's service requests are answered here.
        /// </summary>
        private sealed class ShowDialogContainer : Container
        {
            private readonly IServiceProvider _provider;
            private readonly IUIService       _uis;
            private AmbientProperties         _ambientProperties;

            internal ShowDialogContainer(IUIService uis, IServiceProvider provider)
            {
                _uis = uis;
                _provider = provider;
            }

            protected override Object GetService(Type serviceType)
            {
                // AmbientProperties is built once per container, with its font taken from the UI
                // service's DialogFont style; Windows Forms uses it as the ambient font for a
                // sited form.
                if (serviceType == typeof(AmbientProperties))
                {
                    if (_ambientProperties == null)
                    {
                        _ambientProperties = new AmbientProperties();
                        _ambientProperties.Font = (System.Drawing.Font)_uis.Styles["DialogFont"];
                    }
                    return _ambientProperties;
                }

                // Other services come from the host provider first, then from the container's own
                // lookup.
                if (_provider != null)
                {
                    Object service = _provider.GetService(serviceType);
                    if (service != null)
                        return service;
                }

                return base.GetService(serviceType);
            }
        }
        
        private void Form_HelpButtonClicked(Object sender, CancelEventArgs e)
        {
            // Cancelling stops Windows Forms from switching to its question-mark help cursor; help
            // is shown directly instead.
            e.Cancel = true;
            ShowHelp();
        }

        protected override object GetService(Type serviceType)
        {
            // A dialog built with the parameterless constructor uses the base lookup unless
            // ServiceProvider is set first.
            if (ServiceProvider == null)
                return base.GetService(serviceType);
            return ServiceProvider.GetService(serviceType);
        }
        
        private void OnHelpRequested(Object sender, HelpEventArgs e)
        {
            // Marking the event handled keeps it from bubbling to parent controls and prevents a
            // second ShowHelp for the same request.
            if (!e.Handled)
            {
                ShowHelp();
                e.Handled = true;
            }
        }
        protected void ReportError(string errorMessage, Exception er)
        {
            // The error helpers pass the stored provider, which is null for a dialog made with the
            // parameterless constructor unless ServiceProvider is set.
            DesignUtil.ReportError(serviceProvider, errorMessage, er);
        }

        protected void ReportError(string errorMessage, string helpLink, Exception er)
        {
            DesignUtil.ReportError(serviceProvider, errorMessage, helpLink, er);
        }
        
        protected void ReportErrorFromResources(string resString, string helpLink, Exception er,
                                                            params Object[] resStringArgs)
        {
            DesignUtil.ReportErrorFromResources(serviceProvider, resString, helpLink, er, resStringArgs);
        }

        protected void SetFontStyles()
        {
            DesignUtil.SetFontStyles(this);
        }
        
        /// <summary>
        /// Hides Form.ShowDialog, so it runs only when called through a VsDesignerDialog reference.
        /// The IUIService is resolved once and cached; without one, the plain modal Form.ShowDialog
        /// is used.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (uiService == null)
                uiService = (IUIService)GetService(typeof(IUIService));

            if (uiService != null)
                return uiService.ShowDialog(this);
            return base.ShowDialog();
        }
        public DialogResult ShowDialogSited(IWin32Window parentWindow)
        {
            // Uses this dialog's own provider; a dialog that already has a Site skips the
            // container and falls back to a plain ShowDialog.
            return ShowDialogSited(ServiceProvider, this, parentWindow);
        }

        public static DialogResult ShowDialogSited(IServiceProvider serviceProvider, Form form, IWin32Window parentWindow)
        {
            if (form == null)
                throw new ArgumentNullException("form");

            // Determine whether we're sited
            IUIService uiService = null;
            if (serviceProvider != null && form.Site == null)
                uiService = serviceProvider.GetService(typeof(IUIService)) as IUIService;

            // If we're not sited, just call the default
            if (uiService == null)
                return form.ShowDialog(parentWindow);

            // Adding the form to the container sites it, so the form's GetService calls reach
            // ShowDialogContainer for the dialog font and the host services.
            ShowDialogContainer container = new ShowDialogContainer(uiService, serviceProvider);
            container.Add(form);

            DialogResult result;
            try
            {
                result = form.ShowDialog(parentWindow);
            }
            finally
            {
                // Removing the form in finally clears the site even if ShowDialog throws, so the
                // form is not left attached to the container.
                container.Remove(form);
            }
            return result;
        }

        protected void ShowHelp()
        {
            // Don't want to reference VsHelp here
            Type vsHelpType = Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Interop.IVsHelp");

            // The type lookup runs on every call; only the service instance is cached.
            if (vsHelp == null)
                vsHelp = GetService(vsHelpType);

            if (vsHelp != null && helpKeyword != null)
            {
                try
                {
                    BindingFlags bindingAttr = BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance;
                    // The keyword is passed to DisplayTopicFromF1Keyword on the resolved service;
                    // any exception from the call is logged and swallowed.
                    vsHelpType.InvokeMember("DisplayTopicFromF1Keyword", bindingAttr, null, vsHelp, new string[] { helpKeyword });
                }
                catch (Exception e)
                {
                    LannoTo.ORDesigner.DiagramUtils.LogError(e);
                }
            }
        }
        
        protected DialogResult ShowMessage(string message, string caption,
                                                MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return DesignUtil.ShowMessage(serviceProvider, message, caption, buttons, icon);
        }
        protected DialogResult ShowMessage(string message, string caption,
                                MessageBoxButtons buttons, MessageBoxIcon icon,
                                MessageBoxDefaultButton defaultButton)
        {
            return DesignUtil.ShowMessage(serviceProvider, message, caption, buttons,
                                                                icon, defaultButton);
        }

        private void InitializeComponent()
        {
            // 
            // VsDesignerDialog
            // 
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "VsDesignerDialog";
            this.ResumeLayout(false);
        }
	}
}
