/*
 * Static helpers for the designer package. CurrentDocView reads the active document view from the
 * monitor-selection service, and ValidateProperty uses that view to reject a ViewDiagram name
 * already taken by one of its diagrams. The AddRelatedFile extension attaches companion files that
 * sit beside a model file to the same project. It derives their disk paths from the model file's
 * name and registers each through MyProjectUtil, changing build or copy settings only outside web
 * projects.
 */
using System;
using System.Reflection;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using LannoTo.ORDesigner.Resources;
using DTE = EnvDTE;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using LannoTo.ORDesigner.Common;
using System.IO;
using LannoTo.ORDesigner.VSDesignerWrap;
using LannoTo.ORDesigner.CodeGenerator;

namespace LannoTo.ORDesigner {
    static class Utility {


        #region LannoToDesignerUtils


        /// <summary>
        /// Null when no view is current or the current view is not an ORDesignerDocView.
        /// </summary>
        public static ORDesignerDocView CurrentDocView {
            get {
                object view = Services.GetService<IMonitorSelectionService>().CurrentDocumentView;
                return view as ORDesignerDocView;
            }
        }

        #endregion




        /// <summary>
        /// Only the Name property of ViewDiagram is checked, and this needs a current
        /// ORDesignerDocView. Names are compared with ==, so "Main" and "main" count as different,
        /// and the first match throws with the formatted duplicate-identifier message.
        /// </summary>
        public static void ValidateProperty(PropertyInfo propertyInfo, object value) {
            // ReflectedType is the type the PropertyInfo was obtained from, so a property looked
            // up through a subclass of ViewDiagram is not checked.
            Type type = propertyInfo.ReflectedType;
            if (type == typeof(ViewDiagram)) {
                if (propertyInfo.Name == "Name") {
                    //重名
                    foreach (ViewDiagram diagram in Utility.CurrentDocView.ViewDiagrams) {
                        // The cast throws InvalidCastException for a value that is neither a
                        // string nor null.
                        if ((string)value == diagram.Name)
                            throw new Exception(string.Format(ResourceStrings.Exception_DuplicateIdentifier, value));
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing for an empty item. Otherwise it adds, in order: the .diagram file, the
        /// .designer.map file when present, the .designer.view file (created first if missing), the
        /// .designer.val file when present, and matching code or map files from the model's folder.
        /// A failure setting a file property is logged and rethrown, so later files are not added.
        /// </summary>
        public static void AddRelatedFile(this VSProjectItem item) {
            if (!item.IsEmpty) {
                // The diagram file name appends ".diagram" to the full model file name, e.g.
                // "Model.lannoto" gives "Model.lannoto.diagram".
                string relatedFileName = VSProjectUtil.GetProjectItemFilename(item.ProjectItem) + ".diagram";
                DTE.ProjectItem projectItem = MyProjectUtil.AddFileToProject(item, relatedFileName);
                if (projectItem != null && !MyProjectUtil.IsWebProject(item.Project)) {
                    //if project is not web set explicitly to none to prevent build errors for empty diagram files
                    try {
                        projectItem.Properties.Item("BuildAction").Value = VSLangProj.prjBuildAction.prjBuildActionNone;
                    } catch (Exception e) {
                        DiagramUtils.LogError(e);
                        throw;
                    }
                }

                //加入相关文件
                string desiginerMapFile = Path.ChangeExtension(VSProjectUtil.GetProjectItemFilename(item.ProjectItem), ".designer.map");
                if (File.Exists(desiginerMapFile)) {
                    DTE.ProjectItem generatedFile = MyProjectUtil.AddFileToProject(item, desiginerMapFile);
                    if (generatedFile != null && !MyProjectUtil.IsWebProject(item.Project)) {
                        //set to copy to output directory
                        try {
                            generatedFile.Properties.Item("CopyToOutputDirectory").Value = CopyToOutputDirectory.CopyIfNewer;
                        } catch (Exception e) {
                            DiagramUtils.LogError(e);
                            throw;
                        }
                    }
                }

                // A missing view file is created first, so unlike the map and val files it is
                // always added.
                string designerViewFile = Path.ChangeExtension(VSProjectUtil.GetProjectItemFilename(item.ProjectItem), ".designer.view");     //创建.view文件
                if (!File.Exists(designerViewFile)) {
                    ViewDiagrams.CreateNew(designerViewFile);
                }
                DTE.ProjectItem viewFile = MyProjectUtil.AddFileToProject(item, designerViewFile);                                           //加入到项目中
                if (viewFile != null && !MyProjectUtil.IsWebProject(item.Project)) {
                    //set to copy to output directory
                    try {
                        viewFile.Properties.Item("CopyToOutputDirectory").Value = CopyToOutputDirectory.CopyIfNewer;
                    } catch (Exception e) {
                        DiagramUtils.LogError(e);
                        throw;
                    }
                }

                string designerValFile = Path.ChangeExtension(VSProjectUtil.GetProjectItemFilename(item.ProjectItem), ".designer.val");
                if (File.Exists(designerValFile)) {
                    DTE.ProjectItem valFile = MyProjectUtil.AddFileToProject(item, designerValFile);
                    if (valFile != null && !MyProjectUtil.IsWebProject(item.Project)) {
                        //set to copy to output directory
                        try {
                            valFile.Properties.Item("CopyToOutputDirectory").Value = CopyToOutputDirectory.CopyIfNewer;
                        } catch (Exception e) {
                            DiagramUtils.LogError(e);
                            throw;
                        }
                    }
                }

                // Disk path of the model file; its folder is the one scanned below.
                string computeTrueDesignerFile = ((DTE.ProjectItem)item.ProjectItem).get_FileNames(0);
                FileInfo designerInfo = new FileInfo(computeTrueDesignerFile);
                foreach (FileInfo f in designerInfo.Directory.GetFiles()) {
                    // Names are lowercased before splitting on dots, e.g. "Model.Code.cs" gives
                    // model, code, cs.
                    string[] tmp = f.Name.ToLower().Split('.');
                    // Matches files whose first dot-separated segment starts the model file name,
                    // case-insensitively; e.g. "model.map.xml" matches "Model.lannoto". Only files
                    // whose second segment is "code" or "map" are added, with no build or copy
                    // settings.
                    if (tmp.Length > 1 && designerInfo.Name.StartsWith(tmp[0], StringComparison.CurrentCultureIgnoreCase)) {
                        // The second segment decides: "model.designer.map" gives "designer" and is
                        // skipped here, as is the model file "model.lannoto".
                        switch (tmp[1]) {
                            case "code":
                            case "map":
                                MyProjectUtil.AddFileToProject(item, f.FullName);
                                break;

                        }
                    }
                }
            }
        }
    }

}
