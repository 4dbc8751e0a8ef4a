using System;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.VSDesigner.Data.Local
{
	/// <summary>
	/// Contains logic to handle converting a project level LocalDB file connection string to a DB file
	/// project file that is automatically hooked up to the project. This mirrors what VS 2005 did.
	/// </summary>
	internal class LocalConnectionConverter
	{
		private const int OLE_E_PROMPTSAVECANCELLED = unchecked((int)0x8004000C);

		/// <summary>
		/// Make the given file path be a child of project.ProjectItems, while also bringing the file
		/// into visual studio's project classification system.
		/// </summary>
		/// <param name="targetCollection">The collection to add the local db file item to.</param>
		/// <param name="filePath">The path to the existing file.</param>
		/// <returns></returns>
		private static EnvDTE.ProjectItem BringFileIntoProject(IServiceProvider serviceProvider, EnvDTE.Project project, EnvDTE.ProjectItems targetCollection, string filePath, LocalDataEntryPoint entryPoint)
		{
			// If the target collection was inside of a "folder". Let's see if  we can calculate the relative path of it.
			// we can only do this if the folder was inside of the proejct.
			string relativePathPrefix = null;
			EnvDTE.ProjectItems tmp = targetCollection;
			if (tmp.Kind == EnvDTE.Constants.vsProjectItemKindPhysicalFolder)
			{
				// Climbs the parent folders until the parent is the project itself, building a
				// path like "Data\Sub" from the innermost folder outward.
				while (!(tmp.Parent is EnvDTE.Project))
				{
					// building a path from the bottom to the root, so the added prefix
					// goes before the existing.
					if (relativePathPrefix == null)
						relativePathPrefix = ((EnvDTE.ProjectItem)tmp.Parent).Name;
					else
						relativePathPrefix = ((EnvDTE.ProjectItem)tmp.Parent).Name + @"\" + relativePathPrefix;

					// may be a folder inside a hierarchy of sub-folders, climb
					// to the next possibility.
					tmp = ((EnvDTE.ProjectItem)tmp.Parent).Collection;
				}
			}

			string projectRelativePath = relativePathPrefix;
			string targetPath = null;
			if (projectRelativePath == null)
			{
				// using the project path
				targetPath = LannoTo.VSDesigner.Common.DTEUtil.GetProjectPath(project);
			}
			else
			{
				// If Path.Combine throws, the relative prefix alone is used as the target folder.
				try
				{
					targetPath = Path.Combine(LannoTo.VSDesigner.Common.DTEUtil.GetProjectPath(project), projectRelativePath);
				}
				catch
				{
					// eat the exception and keep the relative path.
					targetPath = projectRelativePath;
				}
			}

			if (targetPath == null)
				throw new LannoTo.VSDesigner.Common.InternalException("Could not get the path to copy the local data file to.");

			string fileName = Path.GetFileName(filePath);

			targetPath = Path.Combine(targetPath, fileName);

			EnvDTE.ProjectItem existingItem = null;

			// The project item collection throws when the name is missing, so any exception here
			// just means no item exists.
			try { existingItem = targetCollection.Item(fileName); } catch (ArgumentException) { } // An exception is raised if it doesn't exist.
			catch { }

			bool existingFilePromptAnswer = false;
			if (existingItem != null || File.Exists(targetPath))
			{
				if (VSDMessageBox.Show(serviceProvider, SR.GetString(SR.LocalData_FileExists,
					Path.GetFileName(filePath)),
					SR.GetString(SR.LocalData_Title),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation, "LocalData_FileExists") ==
					DialogResult.No)
				{

					// Answering No keeps an existing project item as it is and returns it
					// unchanged; a file that is only on disk is added as it stands, with no copy.
					if (existingItem != null)
						return existingItem;

					// Set only when No was chosen and the file exists on disk with no project
					// item, so the add below reuses the file at the target path instead of copying
					// over it.
					existingFilePromptAnswer = true;
				}
			}

			if (!existingFilePromptAnswer)
			{
				if (existingItem != null)
					existingItem.Delete();

				// Both paths are made absolute before comparing, so a relative and an absolute
				// spelling of the same file count as one and the source is never deleted as its
				// own target.
				filePath = Path.GetFullPath(filePath);
				targetPath = Path.GetFullPath(targetPath);

				// When the source already sits at the target path, deleting the target would
				// remove the only copy, so the delete only runs for a different path.
				if (string.Compare(filePath, targetPath, StringComparison.OrdinalIgnoreCase) != 0)
				{
					if (File.Exists(targetPath))
						File.Delete(targetPath);
				}

				// if the operation was a SQL Express file, delete the log file.
				if (SqlExpressHelper.IsSqlExpressDataFile(Path.GetExtension(targetPath)))
				{
					// SQL Express introduces a new log file, beyond what sqlce provides.
					string logFilePath = SqlExpressHelper.GetLogFilePath(targetPath);
					string logFileName = Path.GetFileName(logFilePath);

					EnvDTE.ProjectItem existingLogFileItem = null;

					// The log file item is looked up by name in the same collection; a lookup
					// failure means there is nothing to remove.
					try { existingLogFileItem = targetCollection.Item(logFileName); } catch (ArgumentException) { } // An exception is raised if it doesn't exist.
					catch { }

					if (existingLogFileItem != null)
						existingLogFileItem.Delete();

					// As with the data file, the log file on disk is kept when source and target
					// are the same path.
					if (string.Compare(filePath, targetPath, StringComparison.OrdinalIgnoreCase) != 0)
					{
						if (File.Exists(logFilePath))
							File.Delete(logFilePath);
					}
				}
			}

			// Tells the listener which entry point started this add before the project item is
			// created, presumably so the item-added handling can see it.
			LocalDataListener.LastEntryPoint = entryPoint;

			if (existingFilePromptAnswer)
			{
				// use the actual filepath because ProjectItems.AddFromFile seems to mangle
				// filenames.
				return targetCollection.AddFromFile(targetPath);
			}
			else
			{
				return LannoTo.ORDesigner.Common.ProjectItemUtil.AddChildFile(targetCollection, filePath, true);
			}
		}

		/// <summary>
		/// Find the index of the server explorer connection that is equivalent to the given design time connection string.
		/// </summary>
		/// <param name="designTimeCS"></param>
		/// <returns></returns>
		private static int FindSEConnection(VsConnectionManager connectionManager, ConnectionString designTimeCS)
		{
			// Returns the first connection whose string is equivalent, not only identical; the
			// result is -1 when none match or the list is empty.
			for (int i = 0; i < connectionManager.GetConnectionCount(); i++)
			{
				string providerName = connectionManager.GetProvider(i);
				string connStr = connectionManager.GetConnectionString(i);
				ConnectionString cs = new ConnectionString(providerName, connStr);
				if (cs.Equivalent(designTimeCS))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Prompt user with a local DB file converstion dialog box, convert
		/// the connection string if the user says yes and return the new connection
		/// string. Otherwise return null.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="cs"></param>
		/// <returns></returns>
		internal static ConnectionString PromptConvertLocalConnection(IServiceProvider serviceProvider, EnvDTE.Project project, ConnectionString cs, LocalDataEntryPoint entryPoint)
		{
			return PromptConvertLocalConnection(serviceProvider, project, cs, null, entryPoint);
		}

		internal static ConnectionString PromptConvertLocalConnection(IServiceProvider serviceProvider, EnvDTE.Project project, ConnectionString cs, EnvDTE.ProjectItems targetProjectItemCollection, LocalDataEntryPoint entryPoint)
		{
			try
			{
				ConnectionString designTimeCS = ConnectionStringConverter.ToDesignTime(project, cs);
				// The design-time form is computed before any check because every lookup below
				// compares against Server Explorer connections in that form.
				if (!LocalDataSystem.LocalDataSettings.IsLocalDataEnabled(project))
					return null;

				// only local DB file connection strings are converted.
				if (!LocalDataUtil.IsLocalDbFileConnectionString(cs))
					return null;

				// check if we can hook this connection into an existing server explorer
				// connection. These connections may be hooked into the project
				// already but not exist in the projects collection of connection
				// strings!
				VsConnectionManager vsConnMgr = new VsConnectionManager(serviceProvider);
				int index = FindSEConnection(vsConnMgr, designTimeCS);
				// Only connections already in Server Explorer carry the flag that records a past
				// prompt, so any other connection is left as it is.
				if (index < 0)
					return null;

				// we only want to convert a sql express file if we have never
				// prompted the user whether they want to in this situation

				LannoTo.VSDesigner.ServerExplorer.DataConnectionProperties connProps = vsConnMgr.GetConnectionProperties(index);
				// we've prompted this connection string to the user once, don't bother them again.
				if ((connProps & LannoTo.VSDesigner.ServerExplorer.DataConnectionProperties.HasPromptedForConversion) ==
					LannoTo.VSDesigner.ServerExplorer.DataConnectionProperties.HasPromptedForConversion)
				{
					return null;
				}

				string localDataFilePath = LocalDataUtil.GetLocalDbFilePath(serviceProvider, designTimeCS);
				// files on a mobile device are not converted.
				if (LocalDataUtil.IsSqlMobileConnectionString(cs) &&
					localDataFilePath.StartsWith("Mobile Device", StringComparison.InvariantCultureIgnoreCase))
				{
					return null;
				}

				IVsProject proj = LannoTo.VSDesigner.Common.DTEUtil.GetIVsProject(serviceProvider, project);
				// first check if the file is already project, usually a retarget.
				int found;
				uint itemId = 0;
				Microsoft.VisualStudio.Shell.Interop.VSDOCUMENTPRIORITY[] priority = new Microsoft.VisualStudio.Shell.Interop.VSDOCUMENTPRIORITY[1];

				// A file that is already part of this project is left alone, so a retarget does
				// not copy it a second time.
				if ((NativeMethods.Succeeded(proj.IsDocumentInProject(localDataFilePath, out found,
					priority, out itemId)) &&
					found != 0))
				{
					return null;
				}

				// now check if the file exists in the solution, some bizz thing like
				// included in one project and referenced in another.
				EnvDTE.ProjectItem pi = null;
				try
				{
					pi = project.DTE.Solution.FindProjectItem(localDataFilePath);
				}
				catch { }

				// if it exists, we don't take control of it.
				if (pi != null)
					return null;

				string msgBoxText = SR.GetString(SR.LocalData_ConvertConnection);
				if (!LannoTo.VSDesigner.Common.VenusUtil.IsWebProject(project))
				{
					if (LocalDataUtil.IsSqlLocalConnectionString(cs)
						|| LocalDataUtil.IsAccessConnectionString(cs))
					{
						msgBoxText += Environment.NewLine + Environment.NewLine;
						msgBoxText += SR.GetString(SR.LocalData_ConvertConnection2);
					}
				}

				if (VSDMessageBox.Show(serviceProvider,
					msgBoxText,
					SR.GetString(SR.LocalData_Title),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					"vs.data.LocalConnectionConverter") !=
					DialogResult.Yes)
				{
					// we've now asked.
					vsConnMgr.SetConnectionProperties(index, connProps |
						LannoTo.VSDesigner.ServerExplorer.DataConnectionProperties.HasPromptedForConversion);
					try
					{
						LocalDataListener.LogDataFileInfo(serviceProvider, project, entryPoint, localDataFilePath, false);
					}
					catch
					{
					}
					return null;
				}

				// at this point the user has chosen to accept the conversion
				// the new file will be added, send a handsoff notification to
				// the local data file, so we don't end up showing our dialog
				// again because VS will find the new app.config and try to
				// create a data source for it
				IVsTrackProjectDocuments3 trackDocs =
					serviceProvider.GetService(typeof(SVsTrackProjectDocuments)) as IVsTrackProjectDocuments3;

				if (trackDocs != null)
				{
					// Read access is released on the source file before the copy, so the
					// environment does not react to the new file by prompting again.
					trackDocs.HandsOffFiles((uint)__HANDSOFFMODE.HANDSOFFMODE_ReadAccess,
                        1,
						new string[] { localDataFilePath });
				}

				EnvDTE.ProjectItem fileItem = null;
				try
				{
					// These listener switches are turned off only for the add and turned back on
					// in finally, so a failed copy cannot leave them off.
					LocalDataSystem.LocalDataListener.CreateNewDataset = false;
					LocalDataSystem.LocalDataListener.AddConnectionToServerExplorer = false;
					// if the user did not explicitly specify a target collection, put the
					// file into a collection that we think would be appropriate.
					if (targetProjectItemCollection == null)
					{
						targetProjectItemCollection = LocalDataUtil.GetDefaultCollectionForLocalDataFile(project);
					}

					fileItem = BringFileIntoProject(serviceProvider, project, targetProjectItemCollection, localDataFilePath, entryPoint);
				}
				finally
				{
					LocalDataSystem.LocalDataListener.CreateNewDataset = true;
					LocalDataSystem.LocalDataListener.AddConnectionToServerExplorer = true;
				}

				if (fileItem == null)
				{
					throw new Exception(SR.GetString(SR.LocalData_ErrorAddingFile, SR.GetString(SR.ERR_INTERNAL)));
				}

				// The connection is rewritten to the path the project reports for the added item,
				// which may differ from the requested target.
				string newPath = (string)fileItem.Properties.Item("FullPath").Value;

				LocalDataSystem.LocalDataConnectionManager.OnLocalDataFileRemoved(project, localDataFilePath);
				ConnectionString currentCS_RT = LocalDataUtil.RenameLocalDataFileInConnectionString(project, cs, newPath);
				designTimeCS = ConnectionStringConverter.ToDesignTime(project, currentCS_RT);
				// A Server Explorer entry is added only when none is equivalent to the rewritten
				// connection, which avoids duplicates.
				if (FindSEConnection(vsConnMgr, designTimeCS) == -1)
				{
					// we still want to add it, just stop referring to/listening to the
					// connection string.
					vsConnMgr.AddConnection(Path.GetFileName(localDataFilePath), designTimeCS.ToFullString(), designTimeCS.ProviderName, true);
				}
				return ConnectionStringConverter.ToRunTime(project, currentCS_RT);
			}
			catch (COMException comException)
			{
				// A cancelled save prompt is turned into a user cancellation; every other COM
				// error is thrown again unchanged.
				if (comException.ErrorCode == OLE_E_PROMPTSAVECANCELLED)
					throw new LannoTo.VSDesigner.Common.UserCanceledException();
				else
					throw;
			}
		}
	}
}
