/*
 * Runs copy, cut and paste for the designer diagram by packing model elements into an ElementGroup
 * prototype and putting it on the Windows clipboard. Copy takes one of two paths: a selection of
 * nothing but member properties is copied alone, while class shapes and related methods become
 * roots and GetSubElements gathers the elements that travel with them. Cut calls Copy first and
 * deletes the selection only when copying succeeded. Paste first tries to merge into the selected
 * class and then into the diagram's data context; PasteWithArrange wraps that in arranger,
 * selection and method tracking scopes.
 */
namespace LannoTo.ORDesigner.ORClipboard
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using LannoTo.ORDesigner;
    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Resources;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    //
    //目的:反应当前的状态是否能支持拷贝、粘贴等
    //
    internal static class ClipboardUtils
    {
        #region 扩展上下文可处理的对象
        /// <summary>
        /// 扩展上下文可处理的对象
        /// </summary>
        /// <param name="includeClass"></param>
        /// <param name="dataClass"></param>
        /// <param name="handledClasses"></param>
        /// <param name="subObjects"></param>
        private static void AddDataClass(bool includeClass, DataClass dataClass, ICollection<DataClass> handledClasses, List<ModelElement> subObjects)
        {
            // handledClasses is shared across every call made by GetSubElements, so a class
            // reached both as a selected root and as a method's owner is added only once.
            if (handledClasses.Contains(dataClass))
            {
                return;
            }
            // includeClass is false when the class is already a root in the element group, and
            // true when it is reached through a selected method so that the owner travels with it.
            if (includeClass)
            {
                subObjects.Add(dataClass);
            }
            // The class's properties are added whether or not the class itself is, so copying a
            // class always carries its members.
            subObjects.AddRange(dataClass.MemberProperty.Cast<ModelElement>());
            handledClasses.Add(dataClass);
        }
        #endregion
        #region 扩展方式可处理的对象
        /// <summary>
        /// 扩展方式可处理的对象
        /// </summary>
        /// <param name="includeMethod"></param>
        /// <param name="method"></param>
        /// <param name="handledMethods"></param>
        /// <param name="subObjects"></param>
        private static void AddDataMethod(bool includeMethod, RelatedMethod method, ICollection<RelatedMethod> handledMethods, List<ModelElement> subObjects)
        {
            // Shares handledMethods with the other calls, so a method reached through a class and
            // again as a backing method is added once.
            if (handledMethods.Contains(method))
            {
                return;
            }
            // includeMethod is false for a selected root method and true for methods reached
            // through a selected class.
            if (includeMethod)
            {
                subObjects.Add(method);
            }
            // Parameters are added even when the method itself is skipped as a root, so a copied
            // method keeps its signature.
            subObjects.AddRange(method.MethodParameters.Cast<ModelElement>());
            handledMethods.Add(method);
        }
        #endregion
        #region 当前SelectElements是非仅仅为属性对象
        /// <summary>
        /// 当前SelectElements是非仅仅为属性对象
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        internal static bool AreJustMemberPropertiesSelected(SelectionManager sm)
        {
            // Copy and CanCopy use this to choose the properties-only path.
            return sm.IsOnlyTypeSelected<MemberProperty>();
        }
        #endregion
        #region 当前SelectElements是否为属性对象
        /// <summary>
        /// 当前SelectElements是否为属性对象
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        internal static bool AreMemberPropertiesSelected(SelectionManager sm)
        {
            return sm.IsTypeSelected<MemberProperty>();
        }
        #endregion
        #region 为当前SelectElements是否允许拷贝
        /// <summary>
        /// 为当前SelectElements是否允许拷贝
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        internal static bool CanCopy(SelectionManager sm)
        {
            // Nothing is selected, so there is nothing to copy.
            if (sm.SelectedElements.Count == 0)
            {
                return false;
            }
            else if (sm.IsOnlyDataContextSelected())
            {
                // The data context cannot be copied on its own.
                return false;
            }
            else if (!AreJustMemberPropertiesSelected(sm) && (AreMemberPropertiesSelected(sm) || !(sm.IsTypeSelected<ClassShape>() || sm.IsTypeSelected<RelatedMethod>())))
            {
                // Outside a properties-only selection, copying is refused when member properties
                // are mixed with other elements or when neither a class shape nor a related method
                // is selected. Example: a class shape plus one of its properties gives false,
                // because the selection is not properties-only yet contains a property.
                return false;
            }
            return true;
        }
        #endregion
        #region 当前Diagram所选对象是否可在ClassShape中粘贴
        /// <summary>
        /// 当前Diagram所选对象是否可在ClassShape中粘贴
        /// </summary>
        /// <param name="data"></param>
        /// <param name="diagram"></param>
        /// <param name="selectedClass"></param>
        /// <returns></returns>
        internal static bool CanPaste(IDataObject data, ORDesignerDiagram diagram, ClassShape selectedClass)
        {
            // Passes justMemberProperties as false so that the data context fallback is also
            // considered.
            return CanPaste(data, diagram, selectedClass, false);
        }
        #endregion
        #region 当前Diagram所选对象是否可在ClassShape中粘贴
        /// <summary>
        /// 当前Diagram所选对象是否可在ClassShape中粘贴
        /// </summary>
        /// <param name="selectedClass"></param>
        /// <param name="justMemberProperties"></param>
        /// <param name="diagram"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool CanPaste(IDataObject data, ORDesignerDiagram diagram, ModelElement selectedClass, bool justMemberProperties)
        {
            // A missing clipboard object or diagram can never be pasted.
            if (data == null || diagram == null)
            {
                return false;
            }
            var dataContext = diagram.ModelElement;
            if (dataContext == null)
            {
                return false;
            }
            var diagramElementOperations = diagram.ElementOperations;
            // The selected class is tried first, so content that merges into a class goes there
            // rather than into the data context.
            if (selectedClass != null && diagramElementOperations.CanMerge(selectedClass, data))
            {
                return true;
            }
            // In properties-only mode only the class is a valid target, so the data context is
            // never tried.
            if (justMemberProperties)
            {
                return false;
            }
            // Otherwise the answer is whether the clipboard content merges at diagram level into
            // the data context.
            var paste = diagramElementOperations.CanMerge(dataContext, data);
            return paste;
        }
        #endregion
        #region 当前Diagram所选对象是否属性对象Merge到ClassShape中粘贴
        /// <summary>
        /// 当前Diagram所选对象是否属性对象Merge到ClassShape中粘贴
        /// </summary>
        /// <param name="selectedClass"></param>
        /// <param name="diagram"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static bool CanPasteProperties(IDataObject data, ORDesignerDiagram diagram, ModelElement selectedClass)
        {
            // Returns true only when the content merges into selectedClass, so a null class gives
            // false. PasteWithArrange uses this to treat the paste as a property paste.
            return CanPaste(data, diagram, selectedClass, true);
        }
        #endregion
        #region 拷贝选定内容
        /// <summary>
        /// 拷贝选定内容
        /// </summary>
        /// <param name="diagram"></param>
        internal static bool Copy(ORDesignerDiagram diagram)
        {
            if (diagram == null)
            {
                return false;
            }
            var sm = diagram.SelectionManager;
            if (sm == null)
            {
                return false;
            }
            // An empty selection returns false, so Cut deletes nothing.
            if (sm.SelectedElements.Count == 0)
            {
                return false;
            }
            // A selection of only properties is copied without sub-elements; every other selection
            // goes through the class and method path.
            if (AreJustMemberPropertiesSelected(sm))
            {
                return CopyMemberProperties(sm);
            }
            return CopyClassAndMethods(sm);
        }
        #endregion
        #region 拷贝ClassAndMethods
        /// <summary>
        /// 拷贝ClassAndMethods
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        private static bool CopyClassAndMethods(SelectionManager sm)
        {
            var rootObjects = GetClassesAndMethods(sm);
            // The selection holds neither class shapes nor related methods, so the clipboard is
            // left unchanged and false is returned.
            if ((rootObjects == null) || (rootObjects.Count == 0))
            {
                return false;
            }
            // Adds the properties, methods, parameters, backing methods and owning classes that
            // must be copied with the roots.
            IEnumerable<ModelElement> subObjects = GetSubElements(rootObjects);
            CopyObjectsToClipboard(rootObjects, subObjects);
            return true;
        }
        #endregion
        #region 拷贝MemberProperties
        /// <summary>
        /// 拷贝MemberProperties
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        private static bool CopyMemberProperties(SelectionManager sm)
        {
            // Properties are copied as roots with no sub-elements, which is why null is passed on.
            var rootObjects = GetMemberProperties(sm);
            if ((rootObjects == null) || (rootObjects.Count == 0))
            {
                return false;
            }
            CopyObjectsToClipboard(rootObjects, null);
            return true;
        }
        #endregion
        #region 拷贝对象
        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="rootObjects"></param>
        /// <param name="subObjects"></param>
        private static void CopyObjectsToClipboard(List<ModelElement> rootObjects, IEnumerable<ModelElement> subObjects)
        {
            // Uses the store of the first root; both callers pass only non-empty lists, so index
            // zero exists.
            var elementGroup = new ElementGroup(rootObjects[0].Store);
            elementGroup.AddRange(rootObjects);
            // Only the selected elements are marked as roots, so a merge places them and treats
            // the sub-elements as content they bring along.
            rootObjects.ForEach(elementGroup.MarkAsRoot);
            if (subObjects != null)
            {
                // Null on the properties-only path.
                elementGroup.AddRange(subObjects);
            }
            IDataObject retValue = new DataObject();
            var prototype = elementGroup.CreatePrototype();
            retValue.SetData(prototype);
            // copy is true, so the data stays on the clipboard after the process exits; the call
            // retries up to 5 times, 100 ms apart, if the clipboard is busy.
            Clipboard.SetDataObject(retValue, true, 5, 100);
        }
        #endregion
        #region 剪切选定内容
        /// <summary>
        /// 剪切选定内容
        /// </summary>
        /// <param name="diagram"></param>
        internal static void Cut(ORDesignerDiagram diagram)
        {
            // Deletes nothing unless the selection is on the clipboard, so a failed copy never
            // loses data.
            if (!Copy(diagram))
            {
                return;
            }
            var sm = diagram.SelectionManager;
            // All deletions share one transaction, so they undo as a single step; if an exception
            // skips Commit, disposing the transaction rolls it back.
            using (var trans = diagram.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_Cut))
            {
                foreach (var o in sm.SelectedElements)
                {
                    // Returns null for selected items that map to nothing deletable; those items
                    // are skipped.
                    var modelElement = FindModelElementToDelete(o);
                    if (modelElement != null)
                    {
                        modelElement.Delete();
                    }
                }
                trans.Commit();
            }
        }
        #endregion
        #region 粘贴Diagram所选对象是否可在ClassShape中粘贴
        /// <summary>
        /// 粘贴Diagram所选对象是否可在ClassShape中粘贴
        /// </summary>
        /// <param name="diagram"></param>
        /// <param name="data"></param>
        /// <param name="root"></param>
        /// <returns></returns>
        private static bool DoPaste(ORDesignerDiagram diagram, ModelElement root, IDataObject data)
        {
            var diagramOperations = diagram.ElementOperations;
            var helper = diagram.ModelElement.PasteHelper;
            // The paste helper's tracking scope covers both the merge check and the merge, and it
            // closes on every exit path.
            using (helper.BeginTracking())
            {
                // When the merge is not possible, false is returned without opening a transaction,
                // so Paste can fall back to the data context.
                if (diagramOperations.CanMerge(root, data))
                {
                    using (var t = diagram.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_Paste))
                    {
                        // The merge runs inside its own paste transaction, so one paste undoes in
                        // one step.
                        diagramOperations.Merge(root, data);
                        t.Commit();
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region 为选定对象找到删除对象
        /// <summary>
        /// 为选定对象找到删除对象
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static ModelElement FindModelElementToDelete(object o)
        {
            ModelElement retValue = null;
            var pe = o as PresentationElement;
            // A shape whose model is the DataContext gives null, so a cut never deletes the
            // context itself.
            if ((pe != null) && (pe.ModelElement != null) && !(pe.ModelElement is DataContext))
            {
                retValue = pe.ModelElement;
            }
            // A directly selected property or method replaces any earlier result, because the
            // later checks overwrite retValue.
            var property = o as MemberProperty;
            if (property != null)
            {
                retValue = property;
            }
            var method = o as RelatedMethod;
            if (method != null)
            {
                retValue = method;
            }
            return retValue;
        }
        #endregion
        #region 获取选择集合内的ClassAndMethods
        /// <summary>
        /// 获取选择集合内的ClassAndMethods
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        private static List<ModelElement> GetClassesAndMethods(SelectionManager sm)
        {
            // Null here is treated by CopyClassAndMethods the same as an empty list.
            if (sm.SelectedElements.Count == 0)
            {
                return null;
            }
            // The selection count is an upper bound on the result, since items of other types are
            // dropped.
            var retValue = new List<ModelElement>(sm.SelectedElements.Count);
            DataClass dataClass;
            foreach (var o in sm.SelectedElements)
            {
                var shape = o as ClassShape;
                if (shape != null)
                {
                    // A class shape contributes its DataClass model, not the shape, so the
                    // prototype holds model elements only.
                    dataClass = shape.ModelElement;
                    retValue.Add(dataClass);
                }
                else
                {
                    var method = o as RelatedMethod;
                    if (method != null)
                    {
                        retValue.Add(method);
                    }
                }
            }
            return retValue;
        }
        #endregion
        #region 获取选择集合内的MemberProperties
        /// <summary>
        /// 获取选择集合内的MemberProperties
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        private static List<ModelElement> GetMemberProperties(SelectionManager sm)
        {
            if (sm.SelectedElements.Count == 0)
            {
                return null;
            }
            var retValue = new List<ModelElement>(sm.SelectedElements.Count);
            foreach (var o in sm.SelectedElements)
            {
                // Anything other than a MemberProperty is ignored.
                var property = o as MemberProperty;
                if (property != null)
                {
                    retValue.Add(property);
                }
            }
            return retValue;
        }
        #endregion
        #region 获取选择集合的子集合
        /// <summary>
        /// 获取选择集合的子集合
        /// </summary>
        /// <param name="rootObjects"></param>
        /// <returns></returns>
        private static IEnumerable<ModelElement> GetSubElements(IEnumerable<ModelElement> rootObjects)
        {
            // Both handled lists are shared by the two loops below, which prevents duplicates when
            // a class and one of its methods are both selected.
            var handledClasses = new List<DataClass>();
            var handledMethods = new List<RelatedMethod>();
            var subObjects = new List<ModelElement>();
            //
            // while walking, process class methods first
            //
            foreach (DataClass dataClass in rootObjects.Where(x => (x is DataClass)))
            {
                // false, because the class is already a root; only its properties are added.
                AddDataClass(false, dataClass, handledClasses, subObjects);
                //
                //目的:处理select class方法
                //
                foreach (var method in dataClass.RelatedMethod)
                {
                    // Every method of a selected class is copied with its parameters.
                    AddDataMethod(true, method, handledMethods, subObjects);
                    //
                    //目的:处理方法为扩展方法处理原型方法
                    //
                    if (method.BackingMethod != null)
                    {
                        // A method with a backing method also carries that method and its
                        // parameters.
                        AddDataMethod(true, method.BackingMethod, handledMethods, subObjects);
                    }
                }
            }
            //
            //目的:处理select 对象的方法
            //
            foreach (RelatedMethod method in rootObjects.Where(x => (x is RelatedMethod)))
            {
                // The selected method is already a root, so only its parameters are added here.
                AddDataMethod(false, method, handledMethods, subObjects);
                if (method.DataClass != null)
                {
                    // Brings the owning class and its properties along. Example: select class A
                    // and its method m; the first loop adds A's properties, m and m's parameters,
                    // and here both m and A are already handled, so nothing is added twice.
                    AddDataClass(true, method.DataClass, handledClasses, subObjects);
                }
            }
            return subObjects;
        }
        #endregion
        #region 拷贝选定内容到目标Diagram中
        /// <summary>
        /// 拷贝选定内容到目标Diagram中
        /// </summary>
        /// <param name="selectedClass"></param>
        /// <param name="data"></param>
        /// <param name="diagram"></param>
        internal static bool Paste(IDataObject data, ORDesignerDiagram diagram, ClassShape selectedClass)
        {
            if (data == null || diagram == null)
            {
                return false;
            }
            var dataContext = diagram.ModelElement;
            var sm = diagram.SelectionManager;
            if (dataContext == null || sm == null)
            {
                return false;
            }
            // Short-circuits: if there is no selected class, or the merge into it fails, the paste
            // is retried against the data context. Each attempt opens its own tracking scope.
            return (selectedClass != null && DoPaste(diagram, selectedClass, data)) || DoPaste(diagram, dataContext, data);
        }
        #endregion
        #region 拷贝选定内容到目标Diagram中并自动排列
        /// <summary>
        /// Sets the drop point, turns off selection listening for non-property pastes, runs Paste,
        /// then moves the selection to the dropped elements. Scopes close in the order method
        /// helper, arranger, hourglass.
        /// </summary>
        internal static bool PasteWithArrange(IDataObject data, ORDesignerDiagram diagram, ClassShape selectedClass, PointD contextPoint)
        {
            // Checked before any change is made: true means the content will go into the selected
            // class.
            bool justMemberProperties = CanPasteProperties(data, diagram, selectedClass);
            var hourglass = new HourglassHelper();
            using (hourglass)
            {
                // DropPoint is set before tracking starts so that the arranger places pasted
                // shapes at contextPoint.
                diagram.Arranger.DropPoint = contextPoint;
                using (diagram.Arranger.BeginTracking())
                {
                    if (!justMemberProperties)
                    {
                        // Listening stays on for property pastes, so the selection is not reset
                        // when members are added to a class.
                        diagram.SelectionHelper.Listening = false;
                    }

                    using (diagram.MethodHelper.BeginTracking())
                    {
                        try
                        {
                            //
                            // execute paste
                            //
                            bool handled = Paste(data, diagram, selectedClass);
                            if (!justMemberProperties)
                            {
                                // Selects the newly dropped elements after a diagram-level paste.
                                DragDropHelper.UpdateDropSelection(diagram, true);
                            }
                            return handled;
                        }
                        catch (Exception ex)
                        {
                            DiagramUtils.LogError(ex);
                            // A plain throw keeps the original stack trace after logging.
                            throw;
                        }
                        finally
                        {
                            // Listening is set back to true on every exit path, including
                            // exceptions, even when it was never turned off.
                            diagram.SelectionHelper.Listening = true;
                        }
                    }
                }
            }
        }
#endregion
    }
}
