/*
 * Visual Studio package that registers the model designer for .deco, .l2s and .nhib files through
 * its class attributes, then wires itself up when loaded. Initialize publishes the instance
 * through LoadedPackage and Services, registers services and extensibility, and subscribes the
 * package as a sink for build, project-document and solution events. Only two of those events do
 * work: adding a model file sets its custom tool and nests an existing .designer.view companion
 * under it, and renaming one carries the new base name to nested .view and .map items. Every other
 * handler and IVsSolution member returns at once with empty outputs.
 */
#pragma warning disable CS0105

using System;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;

using Microsoft.VisualStudio.TextTemplating.VSHost;
using System.Runtime.InteropServices;
using LannoTo.ORDesigner;
using LannoTo.ORDesigner.DslPackage;
using DTEConstants = EnvDTE.Constants;


using ProjectItem = EnvDTE.ProjectItem;
using DTE = EnvDTE.DTE;
using Microsoft.VisualStudio.Modeling.Shell;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
	// Registration attributes: the directive processor is registered under the name
	// "VECodeGenerator", the option page and editor factory take their names from the resource ids
	// declared below, and ProvideEditorExtension maps .l2s, .deco and .nhib to
	// ORDesignerEditorFactory. Each ProvideRelatedFile entry with RelatedFileType.FileName nests a
	// file sharing the model's base name under it, for example Model.cs, Model.view or
	// Model.diagram under Model.deco; the two ProjectSystem values pair with the .cs and .vb
	// entries respectively.
	[ProvideDirectiveProcessor(typeof(ORDesignerDirectiveProcessor),
"VECodeGenerator", "A directive processor that provides access to Visual Entity files")]
	[ProvideOptionPage(typeof(ORDesignerOptionPage), "VisualEntity", "General", CATEGORY_ID, PAGE_NAME_ID, true)]
	
	#region Attributes

	[
	ProvideRelatedFile(".deco", ".cs",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".cs",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".cs",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".vb",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".vb",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".vb",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".view",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".view",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".view",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".view",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".view",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".view",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".diagram",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".diagram",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".diagram",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,	
	ProvideRelatedFile(".deco", ".diagram",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".diagram",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".diagram",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".map",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".map",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".map",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".nhib", ".map",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideEditorExtension(typeof(ORDesignerEditorFactory), ".l2s", 32),
	ProvideEditorExtension(typeof(ORDesignerEditorFactory), ".deco", 32),
	ProvideEditorExtension(typeof(ORDesignerEditorFactory),".nhib",32),
	ProvideEditorExtension(typeof(ORDesignerEditorFactory),".deco",32),
	
	#endregion
	Guid("3D8B4BCA-4F50-4205-B410-DB5B48B5DE11"),

	ProvideEditorFactory(typeof(ORDesignerEditorFactory), CATEGORY_ID),
	ProvideMenuResource("1000.ctmenu", 3),
	ProvideToolboxItems(1),
	ProvideLoadKey("Standard", "1.0.0.0", "Visual Entity", "LannoTo Team", PACKAGE_ID),
	
	#region related file
	ProvideRelatedFile(".l2s", ".map",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".l2s", ".map",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".cs",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".vb",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".map",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".map",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".view",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".view",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)
	,
	ProvideRelatedFile(".deco", ".diagram",
					   ProjectSystem = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}",
					   FileOptions = RelatedFileType.FileName)
	,	
	ProvideRelatedFile(".deco", ".diagram",
					   ProjectSystem = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}",
					   FileOptions = RelatedFileType.FileName)

	#endregion
]
	public class ORDesignerPackage : ORDesignerPackageBase, IVsUpdateSolutionEvents2, IVsUpdateSolutionEvents, IVsSolution, IVsSolutionEvents2, IVsSolutionEvents, IVsTrackProjectDocumentsEvents2
	{
		// Resource ids used only in the attribute arguments above, which is why they must be
		// compile-time constants: PACKAGE_ID for the load key, CATEGORY_ID for the option page
		// category and editor factory, PAGE_NAME_ID for the option page name.
		private const int PACKAGE_ID = 109;
		private const int CATEGORY_ID = 106;
		private const int PAGE_NAME_ID = 108;

		// Created with the package and filled in by RegisterServices during Initialize.
		readonly MyServiceRegistration myServices = new MyServiceRegistration();
		// Backing field for DataClassDesignersService, filled on first successful read.
		private DataClassDesigners _DataClassDesignersService;
		// Process-wide handle to the loaded package, assigned in Initialize through LoadedPackage.
		private static ORDesignerPackage s_loadedPackage;
		private DocData docData;

		#region IVsUpdateSolutionEvents2 Members
		// Cache for the vsSolutionBuildManager property; stays null until Services supplies a
		// manager.
		private Microsoft.VisualStudio.Shell.Interop.IVsSolutionBuildManager _vsSolutionBuildManager;
		// Cookies returned by the three Advise calls in RegisterForSolutionEvents; each stays 0 if
		// its service was not found.
		private uint vsUpdateSolutionEvents2Cookie = 0;
		private uint vsTrackProjectDocuments2Cookie = 0;
		private uint pdwCookie = 0;
		
		public ORDesignerPackage() { }
		// Runs once when the shell loads the package, and the order matters: the options page is
		// published before base.Initialize, and LoadedPackage and Services.ServiceProvider are set
		// before service registration, extensibility loading and the bootstrap, so those steps can
		// reach this instance. Event subscription comes last, after everything it may touch is in
		// place.
		protected override void Initialize()
		{
			try
			{
				// GetDialogPage returns the shell-managed page instance, so DesignerOptions reads
				// the same settings object the Tools/Options dialog edits.
				DesignerOptions.GeneralSettingsPage = (IDesignerOptions)(ORDesignerOptionPage)this.GetDialogPage(typeof(ORDesignerOptionPage));
				base.Initialize();

				LoadedPackage = this;
				Services.ServiceProvider = this;

				myServices.RegisterServices();

				GlobalExtensibility.LoadExtensibility();
				Services.VSDesignerBootStrap();

				RegisterForSolutionEvents();
			}
			catch (Exception e)
			{
				// The error is logged and then rethrown, so the package load still fails visibly
				// instead of running half-initialized.
				DiagramUtils.LogError(e);
				throw;
			}
		}

		// Subscribes this package as the sink for three event sources: build updates, project
		// document changes and solution events. A source whose service is unavailable is skipped
		// silently, so any subset of the subscriptions may be active.
		internal void RegisterForSolutionEvents()
		{
			if (vsSolutionBuildManager != null)
			{
				vsSolutionBuildManager.AdviseUpdateSolutionEvents(this, out vsUpdateSolutionEvents2Cookie);
			}

			IVsTrackProjectDocuments2 trackProjectDocumentsService = Services.GetService<IVsTrackProjectDocuments2, SVsTrackProjectDocuments>();
			if (trackProjectDocumentsService != null)
			{
				trackProjectDocumentsService.AdviseTrackProjectDocumentsEvents(this, out vsTrackProjectDocuments2Cookie);
			}

			// This is the shell's solution service, not this class's own IVsSolution methods,
			// whose AdviseSolutionEvents only returns cookie 0.
			IVsSolution vsService = Services.GetService<IVsSolution, SVsSolution>();
			if (vsService != null)
			{
				vsService.AdviseSolutionEvents(this, out this.pdwCookie);
			}
		}

		// Lazily fetches the build manager from Services; if that returns null, nothing is cached
		// and the next read asks again.
		private IVsSolutionBuildManager vsSolutionBuildManager
		{
			get
			{
				if (_vsSolutionBuildManager == null)
				{
					_vsSolutionBuildManager = Services.IVsSolutionBuildManager;
				}
				return _vsSolutionBuildManager;
			}
		}

		#endregion

		internal static ORDesignerPackage LoadedPackage
		{
			get { return s_loadedPackage; }
			set { s_loadedPackage = value; }
		}

		internal DataClassDesigners DataClassDesignersService
		{
			get
			{
				// The service is cast with "as", so an implementation that is not a
				// DataClassDesigners yields null, stays uncached, and is looked up again on the
				// next read.
				if (_DataClassDesignersService == null)
				{
					IDataClassDesigners IService = Services.IDataClassDesigners;
					_DataClassDesignersService = IService as DataClassDesigners;
				}
				return _DataClassDesignersService;
			}
		}

		// Plain storage; nothing in this class sets or reads it other than this property.
		public DocData DocData
		{
			get { return ((DocData)this.docData); }
			set { this.docData = value; }
		}

		#region IVsUpdateSolutionEvents Members

		// Both IVsUpdateSolutionEvents and IVsUpdateSolutionEvents2 are implemented explicitly
		// with empty handlers; none sets pfCancelUpdate or pfCancel, so a build is never cancelled
		// from here.
		int IVsUpdateSolutionEvents.OnActiveProjectCfgChange(IVsHierarchy pIVsHierarchy)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Begin(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Cancel()
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Done(int fSucceeded, int fModified, int fCancelCommand)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_StartUpdate(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsUpdateSolutionEvents2 Members

		int IVsUpdateSolutionEvents2.OnActiveProjectCfgChange(IVsHierarchy pIVsHierarchy)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents2.UpdateSolution_Begin(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents2.UpdateSolution_Cancel()
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents2.UpdateSolution_Done(int fSucceeded, int fModified, int fCancelCommand)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents2.UpdateSolution_StartUpdate(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		// Per-project build notifications are acknowledged with no action.
		int IVsUpdateSolutionEvents2.UpdateProjectCfg_Begin(IVsHierarchy pHierProj, IVsCfg pCfgProj, IVsCfg pCfgSln, uint dwAction, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents2.UpdateProjectCfg_Done(IVsHierarchy pHierProj, IVsCfg pCfgProj, IVsCfg pCfgSln, uint dwAction, int fSuccess, int fCancel)
		{
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsTrackProjectDocumentsEvents2 Members

		// Directory additions are ignored; only file additions below are handled.
		int IVsTrackProjectDocumentsEvents2.OnAfterAddDirectoriesEx(int cProjects, int cDirectories, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSADDDIRECTORYFLAGS[] rgFlags)
		{
			return VSConstants.S_OK;

		}

		// Runs after files are added to a project, once for the whole batch. Only the document
		// paths are used; the per-project arrays and flags are ignored.
		int IVsTrackProjectDocumentsEvents2.OnAfterAddFilesEx(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSADDFILEFLAGS[] rgFlags)
		{
			foreach (string file in rgpszMkDocuments)
			{
				FileInfo fileInfo = new FileInfo(file);
				// Lowercasing makes the match case-insensitive, so "Model.DECO" is handled like
				// "Model.deco"; any other extension falls through the switch untouched.
				string extension = fileInfo.Extension.ToLower();
				switch (extension)
				{
					case ".deco":
					case ".l2s":
					case ".nhib":
						// The path is looked up as a project item; if none is found, the file gets
						// neither the custom tool nor the nested companion.
						ProjectItem projectItem = ORDesignerDirectiveProcessorBase.GetProjectItemByFileName(file, this);
						if (projectItem != null)
						{
							ORDesignerEditorFactory.SetCustomTool(projectItem);

							// Everything after the last dot is replaced, so "C:\p\My.Model.deco"
							// gives "C:\p\My.Model.designer.view". The file is nested only if it
							// already exists on disk; none is created here.
							string codeFile = file.Substring(0, file.LastIndexOf('.')) + ".designer.view";
							if (File.Exists(codeFile))
							{
								projectItem.ProjectItems.AddFromFile(codeFile);
							}

						}
						break;
				}
			}
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnAfterRemoveDirectories(int cProjects, int cDirectories, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSREMOVEDIRECTORYFLAGS[] rgFlags)
		{
			return VSConstants.S_OK;
		}

		// Removals need no handling because nested companions are removed with their parent item
		// by the project system.
		int IVsTrackProjectDocumentsEvents2.OnAfterRemoveFiles(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, VSREMOVEFILEFLAGS[] rgFlags)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnAfterRenameDirectories(int cProjects, int cDirs, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEDIRECTORYFLAGS[] rgFlags)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnAfterRenameFiles(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgszMkOldNames, string[] rgszMkNewNames, VSRENAMEFILEFLAGS[] rgFlags)
		{
			// New names ending in ".deco", ".l2s" or ".nhib" are handled here, and the comparison
			// ignores case, like the add handler, which lowercases the extension. The old and
			// new arrays are read in step, so they must be the same length and in matching order.
			for (int i = 0; i < rgszMkNewNames.Length; i++)
			{
				// Only the new name is tested, so a file renamed away from a model extension is
				// not handled, and a file renamed to one is.
				string item = rgszMkNewNames[i];
				if (item.EndsWith(".deco", StringComparison.OrdinalIgnoreCase) || item.EndsWith(".l2s", StringComparison.OrdinalIgnoreCase) || item.EndsWith(".nhib", StringComparison.OrdinalIgnoreCase))
				{
					ProjectItem projectItem = ORDesignerDirectiveProcessorBase.GetProjectItemByFileName(item, this);
					String fileName = new FileInfo(rgszMkOldNames[i]).Name;
					String newFileName=  new FileInfo(rgszMkNewNames[i]).Name;
					// The base name is cut at the first dot, unlike the add handler's last dot:
					// "My.Model.deco" strips to "My". Nested names are matched against this
					// shorter prefix.
					String strippedFileName = fileName.Substring(0, fileName.IndexOf('.'));
					String newStrippedFileName = newFileName.Substring(0, newFileName.IndexOf('.'));

					if (projectItem != null)
					{
						// The nested items are copied into an array first, because renaming an
						// item while enumerating the live ProjectItems collection could disturb
						// the enumeration.
						ProjectItem[] nestedItems = projectItem.ProjectItems.Cast<ProjectItem>().ToArray();

						foreach (ProjectItem nestedItem in nestedItems)
						{
							// Example: renaming Model.deco to Orders.deco gives stripped "Model";
							// a nested "Model.designer.view" yields subExt ".designer.view".
							string subExt = nestedItem.Name.Substring(strippedFileName.Length);
							// These EndsWith and StartsWith checks use the default
							// culture-sensitive, case-sensitive comparison, unlike the
							// case-insensitive test on the outer file name. Nested .cs or .diagram
							// items are left alone.
							if (subExt.EndsWith(".view") || subExt.EndsWith(".map"))
							{
								if (nestedItem.Name.StartsWith(strippedFileName))
								{
									// Continuing the example, the new name is "Orders" +
									// ".designer.view" = "Orders.designer.view"; setting Name
									// renames the item in the project.
									string newName = newStrippedFileName + nestedItem.Name.Substring(strippedFileName.Length);
									nestedItem.Name = newName;

								}
							}
						}

					}

				}
			}
			// This handler returns S_FALSE, while every other event handler here returns S_OK.
			return VSConstants.S_FALSE;
		}

		// Source-control status changes are acknowledged with no action.
		int IVsTrackProjectDocumentsEvents2.OnAfterSccStatusChanged(int cProjects, int cFiles, IVsProject[] rgpProjects, int[] rgFirstIndices, string[] rgpszMkDocuments, uint[] rgdwSccStatus)
		{
			return VSConstants.S_OK;
		}

		// The query handlers leave pSummaryResult and rgResults unwritten and return S_OK, so
		// adds, removes and renames are never vetoed here.
		int IVsTrackProjectDocumentsEvents2.OnQueryAddDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYADDDIRECTORYFLAGS[] rgFlags, VSQUERYADDDIRECTORYRESULTS[] pSummaryResult, VSQUERYADDDIRECTORYRESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnQueryAddFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYADDFILEFLAGS[] rgFlags, VSQUERYADDFILERESULTS[] pSummaryResult, VSQUERYADDFILERESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnQueryRemoveDirectories(IVsProject pProject, int cDirectories, string[] rgpszMkDocuments, VSQUERYREMOVEDIRECTORYFLAGS[] rgFlags, VSQUERYREMOVEDIRECTORYRESULTS[] pSummaryResult, VSQUERYREMOVEDIRECTORYRESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnQueryRemoveFiles(IVsProject pProject, int cFiles, string[] rgpszMkDocuments, VSQUERYREMOVEFILEFLAGS[] rgFlags, VSQUERYREMOVEFILERESULTS[] pSummaryResult, VSQUERYREMOVEFILERESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnQueryRenameDirectories(IVsProject pProject, int cDirs, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEDIRECTORYFLAGS[] rgFlags, VSQUERYRENAMEDIRECTORYRESULTS[] pSummaryResult, VSQUERYRENAMEDIRECTORYRESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		int IVsTrackProjectDocumentsEvents2.OnQueryRenameFiles(IVsProject pProject, int cFiles, string[] rgszMkOldNames, string[] rgszMkNewNames, VSQUERYRENAMEFILEFLAGS[] rgFlags, VSQUERYRENAMEFILERESULTS[] pSummaryResult, VSQUERYRENAMEFILERESULTS[] rgResults)
		{
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsSolutionEvents2 Members

		// Solution and project lifecycle events are public and acknowledged with no action; the
		// query methods leave pfCancel untouched, so closing or unloading always proceeds.
		public int OnAfterCloseSolution(Object pUnkReserved)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterMergeSolution(Object pUnkReserved)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
		{
			return VSConstants.S_OK;
		}

		public int OnAfterOpenSolution(Object pUnkReserved, int fNewSolution)
		{
			return VSConstants.S_OK;
		}

		public int OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
		{
			return VSConstants.S_OK;
		}

		public int OnBeforeCloseSolution(Object pUnkReserved)
		{
			return VSConstants.S_OK;
		}

		public int OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
		{
			return VSConstants.S_OK;
		}

		public int OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		public int OnQueryCloseSolution(Object pUnkReserved, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		public int OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsSolution Members

		// This class's IVsSolution implementation is explicit and answers every call with S_OK and
		// empty, null or zero outputs. For example, GetProjectOfGuid yields a null hierarchy, so a
		// caller reaching these members through an IVsSolution reference gets success codes
		// without usable data.
		int IVsSolution.GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum)
		{
			ppenum = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.CreateProject(ref Guid rguidProjectType, string lpszMoniker, string lpszLocation, string lpszName, uint grfCreateFlags, ref Guid iidProject, out IntPtr ppProject)
		{
			// A new IntPtr is zero, so no project pointer is returned.
			ppProject = new IntPtr();
			return VSConstants.S_OK;
		}

		int IVsSolution.GenerateUniqueProjectName(string lpszRoot, out string pbstrProjectName)
		{
			pbstrProjectName = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy)
		{
			ppHierarchy = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.GetGuidOfProject(IVsHierarchy pHierarchy, out Guid pguidProjectID)
		{
			pguidProjectID = Guid.Empty;
			return VSConstants.S_OK;
		}

		int IVsSolution.GetSolutionInfo(out string pbstrSolutionDirectory, out string pbstrSolutionFile, out string pbstrUserOptsFile)
		{
			pbstrSolutionDirectory = "";
			pbstrSolutionFile = "";
			pbstrUserOptsFile = "";

			return VSConstants.S_OK;
		}

		// Returns cookie 0 and keeps no reference to the sink, so events are never raised to it;
		// UnadviseSolutionEvents below likewise does nothing.
		int IVsSolution.AdviseSolutionEvents(IVsSolutionEvents pSink, out uint pdwCookie)
		{
			pdwCookie = 0;
			return VSConstants.S_OK;
		}

		int IVsSolution.UnadviseSolutionEvents(uint dwCookie)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.SaveSolutionElement(uint grfSaveOpts, IVsHierarchy pHier, uint docCookie)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.CloseSolutionElement(uint grfCloseOpts, IVsHierarchy pHier, uint docCookie)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason)
		{
			ppHierarchy = null;
			pbstrUpdatedProjref = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjrefOfProject(IVsHierarchy pHierarchy, out string pbstrProjref)
		{
			pbstrProjref = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectInfoOfProjref(string pszProjref, int propid, out object pvar)
		{
			pvar = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.AddVirtualProject(IVsHierarchy pHierarchy, uint grfAddVPFlags)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.GetItemOfProjref(string pszProjref, out IVsHierarchy ppHierarchy, out uint pitemid, out string pbstrUpdatedProjref, VSUPDATEPROJREFREASON[] puprUpdateReason)
		{
			ppHierarchy = null;
			pitemid = 0;
			pbstrUpdatedProjref = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjrefOfItem(IVsHierarchy pHierarchy, uint itemid, out string pbstrProjref)
		{
			pbstrProjref = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetItemInfoOfProjref(string pszProjref, int propid, out object pvar)
		{
			pvar = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy)
		{
			ppHierarchy = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.GetUniqueNameOfProject(IVsHierarchy pHierarchy, out string pbstrUniqueName)
		{
			pbstrUniqueName = "";
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProperty(int propid, out object pvar)
		{
			pvar = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.SetProperty(int propid, object var)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.OpenSolutionFile(uint grfOpenOpts, string pszFilename)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.QueryEditSolutionFile(out uint pdwEditResult)
		{
			pdwEditResult = 0;
			return VSConstants.S_OK;
		}

		int IVsSolution.CreateSolution(string lpszLocation, string lpszName, uint grfCreateFlags)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectFactory(uint dwReserved, Guid[] pguidProjectType, string pszMkProject, out IVsProjectFactory ppProjectFactory)
		{
			ppProjectFactory = null;
			return VSConstants.S_OK;
		}

		int IVsSolution.GetProjectTypeGuid(uint dwReserved, string pszMkProject, out Guid pguidProjectType)
		{
			// default(Guid) is the all-zero Guid, the same value as Guid.Empty used above.
			pguidProjectType = default(Guid);
			return VSConstants.S_OK;
		}

		int IVsSolution.OpenSolutionViaDlg(string pszStartDirectory, int fDefaultToAllProjectsFilter)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.AddVirtualProjectEx(IVsHierarchy pHierarchy, uint grfAddVPFlags, ref Guid rguidProjectID)
		{
			return VSConstants.S_OK;
		}

		// Sets pfRenameCanContinue to 0, a false value for this out flag.
		int IVsSolution.QueryRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved, out int pfRenameCanContinue)
		{
			pfRenameCanContinue = 0;
			return VSConstants.S_OK;
		}

		int IVsSolution.OnAfterRenameProject(IVsProject pProject, string pszMkOldName, string pszMkNewName, uint dwReserved)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.RemoveVirtualProject(IVsHierarchy pHierarchy, uint grfRemoveVPFlags)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.CreateNewProjectViaDlg(string pszExpand, string pszSelect, uint dwReserved)
		{
			return VSConstants.S_OK;
		}

		int IVsSolution.GetVirtualProjectFlags(IVsHierarchy pHierarchy, out uint pgrfAddVPFlags)
		{
			pgrfAddVPFlags = 0;
			return VSConstants.S_OK;
		}

		int IVsSolution.GenerateNextDefaultProjectName(string pszBaseName, string pszLocation, out string pbstrProjectName)
		{
			pbstrProjectName = "";
			return VSConstants.S_OK;
		}

		// Reports zero projects fetched and leaves rgbstrProjectNames unwritten.
		int IVsSolution.GetProjectFilesInSolution(uint grfGetOpts, uint cProjects, string[] rgbstrProjectNames, out uint pcProjectsFetched)
		{
			pcProjectsFetched = 0;
			return VSConstants.S_OK;
		}

		// Sets pfCanCreate to 0, a false value for this out flag.
		int IVsSolution.CanCreateNewProjectAtLocation(int fCreateNewSolution, string pszFullProjectFilePath, out int pfCanCreate)
		{
			pfCanCreate = 0;
			return VSConstants.S_OK;
		}

		#endregion
	}
}


#pragma warning restore CS0105
