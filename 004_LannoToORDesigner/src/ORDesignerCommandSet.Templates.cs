using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EnvDTE;
using LannoTo.ORDesigner.Common;
using LannoTo.ORDesigner.UI;

namespace LannoTo.ORDesigner
{
	internal partial class ORDesignerCommandSet
	{
		private partial class AddTemplateFileMenuCommand
		{
			/// <summary>
			/// Adds a copy of the chosen template to the active project: the user picks the model
			/// and the file name, and the copy's VisualEntity directive points at that model.
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{
				FileMenuCommand command = sender as FileMenuCommand;
				DTE dte = Services.DTE;
				Project project = command == null || dte == null ? null : ((object[])dte.ActiveSolutionProjects).OfType<Project>().FirstOrDefault();
				if (project == null)
				{
					return;
				}
				string projectFolder = Path.GetDirectoryName(project.FileName);
				using (NewTemplateForm form = new NewTemplateForm(project, command.FileInfo.Name, projectFolder))
				{
					if (form.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					string target = Path.Combine(projectFolder, form.FileName);
					string[] lines = File.ReadAllLines(command.FileInfo.FullName);
					for (int i = 0; i < lines.Length; i++)
					{
						lines[i] = SetModelFileName(lines[i], form.ModeFilePath) ?? lines[i];
					}
					File.WriteAllLines(target, lines);
					project.ProjectItems.AddFromFile(target);
				}
			}
		}

		private partial class SaveTemplateMenuCommand
		{
			/// <summary>
			/// Copies the active text template into the Visual Entity templates folder, asking
			/// before a template of that name is replaced.
			/// </summary>
			private static void OnCommandClick(object sender, EventArgs args)
			{
				DTE dte = Services.DTE;
				if (dte == null || dte.ActiveDocument == null)
				{
					return;
				}
				EnvDTE.Document document = dte.ActiveDocument;
				document.Save(document.FullName);
				Directory.CreateDirectory(ApplicationInfo.TemplatesPath);
				string target = Path.Combine(ApplicationInfo.TemplatesPath, document.Name);
				if (File.Exists(target) && DesignUtils.ShowMessageBox(string.Format(MenuStrings.TemplateExists, target), ((Microsoft.VisualStudio.Shell.OleMenuCommand)sender).Text.Replace("&", string.Empty), MessageBoxButtons.YesNo, MessageBoxIcon.Question, null) != DialogResult.Yes)
				{
					return;
				}
				File.Copy(document.FullName, target, true);
			}
		}
	}
}
