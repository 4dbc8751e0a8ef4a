/*
 * Sends designer validation errors to the Visual Studio error list for the model's document.
 * AddItem finds the model's DataContext, wraps the current document's project item and adds a
 * DesignerErrorItem to that context's provider, which Clear and the element-based GetErrorList
 * also use. The project-item path instead uses reflection to fetch or create a provider inside the
 * modeling editor factory's private cache, keeping the factory and the reflected members in static
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LannoTo.ORDesigner.UI;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner.Common
{
    class ErrorListHelper
    {
        /// <summary>
        /// Set only once the shell returns a ModelingEditorFactory; while it is null, each access
        /// to ORDesignerEditorFactory asks the shell again.
        /// </summary>
        private static ModelingEditorFactory _editorFactory;
        public static void AddItem(ValidationError error)
        {
            ModelingErrorListProvider errorList = GetErrorList(error.element);
            AddItem(error, errorList);
        }

        public static void AddItem(ValidationError error, ModelingErrorListProvider errorList)
        {
            // Nothing is added when there is no data context or no current document, because then
            // no project item can own the entry.
            DataContext context = DiagramUtils.GetDataContext(error.element);
            if (context != null && context.CurrentDocument != null)
            {
                AddItem(error, new VSProjectItem(context.CurrentDocument.ProjectItem), errorList);
            }
        }

        public static void AddItem(ValidationError error, VSProjectItem owner, ModelingErrorListProvider errorList)
        {
            if (errorList != null)
            {
                DesignerErrorItem item = new DesignerErrorItem(owner, error.Exception);
                item.modelElement = error.element;
                item.ErrorCategory = error.category;
                errorList.AddItem(item);
            }
        }

        public static void Clear(ModelElement element)
        {
            ModelingErrorListProvider errorList = GetErrorList(element);
            if (errorList != null)
            {
                errorList.Clear();
            }
        }

        public static ModelingErrorListProvider GetErrorList(ModelElement element)
        {
            if (element != null)
            {
                // An element that is itself the data context is used directly; any other element
                // is mapped to its context through DiagramUtils.
                DataContext context = element as DataContext ?? DiagramUtils.GetDataContext(element);
                if (context != null)
                {
                    return context.ErrorListProvider;
                }
            }
            return null;
        }

        public static ModelingErrorListProvider GetErrorList(VSProjectItem item)
        {
            // Without a resolved editor factory there is no provider cache to read, so null is
            // returned.
            if (ORDesignerEditorFactory != null && !item.IsEmpty)
            {
                return GetErrorListInternal(item);
            }
            return null;
        }

        /// <summary>
        /// Filled by InitReflection; providerCache is the editor factory's own dictionary object,
        /// so providers added here are the ones the factory holds.
        /// </summary>
        private static IDictionary providerCache;
        private static ConstructorInfo modelingDocDataIdentityConstructor;
        private static ConstructorInfo modelingErrorListProviderConstructor;

        private static ModelingErrorListProvider GetErrorListInternal(VSProjectItem item)
        {
            ModelingErrorListProvider list = null;
            try
            {
                // Reflection runs again on every call until all three members are found; if any is
                // still missing afterwards, null is returned.
                if (providerCache == null || modelingDocDataIdentityConstructor == null || modelingErrorListProviderConstructor == null)
                {
                    InitReflection();
                }
                if (providerCache == null || modelingDocDataIdentityConstructor == null || modelingErrorListProviderConstructor == null)
                {
                    return list;
                }
                // The cache key is built from the item's hierarchy and item id, and a provider is
                // created and stored only when the key is not found.
                object identity = modelingDocDataIdentityConstructor.Invoke(new object[] { item.Hierarchy, item.ItemId });
                if (identity == null)
                {
                    return list;
                }
                if (providerCache.Contains(identity))
                {
                    return providerCache[identity] as ModelingErrorListProvider;
                }
                list = modelingErrorListProviderConstructor.Invoke(new object[] { Services.ServiceProvider, ORDesignerEditorFactory, identity }) as ModelingErrorListProvider;
                if (list != null)
                {
                    providerCache.Add(identity, list);
                }
            }
            catch
            {
            }
            // The empty catch swallows any reflection or invocation failure, so the caller gets
            // null or a provider that was created but never cached.
            return list;
        }

        private static void InitReflection()
        {
            // The identity type and both constructors are non-public, so they are found by name
            // with BindingFlags.NonPublic.
            Type identityType = typeof(ModelingErrorListProvider).Assembly.GetType("Microsoft.VisualStudio.Modeling.Shell.ModelingDocDataIdentity");
            FieldInfo fieldInfo = typeof(ModelingEditorFactory).GetField("errorListProviders", BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null && ORDesignerEditorFactory != null)
            {
                providerCache = fieldInfo.GetValue(ORDesignerEditorFactory) as IDictionary;
            }
            if (identityType != null)
            {
                modelingDocDataIdentityConstructor = identityType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IVsHierarchy), typeof(uint) }, null);
            }
            modelingErrorListProviderConstructor = typeof(ModelingErrorListProvider).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(IServiceProvider), typeof(ModelingEditorFactory), identityType }, null);
        }

        private static ModelingEditorFactory ORDesignerEditorFactory
        {
            get
            {
                if (_editorFactory == null)
                {
                    string physicalView;
                    // If the HRESULT fails, or the factory is not a ModelingEditorFactory, the
                    // field stays null.
                    Guid logicalView = new Guid("9A47FF4E-4EB3-4153-B932-7DA0605B9220");
                    Guid editorType = VSConstants.LOGVIEWID_Primary;
                    IVsEditorFactory factory = null;
                    if (ErrorHandler.Succeeded(Services.IVsUIShellOpenDocument.GetStandardEditorFactory(0, ref logicalView, null, ref editorType, out physicalView, out factory)))
                    {
                        _editorFactory = factory as ModelingEditorFactory;
                    }
                }
                return _editorFactory;
            }
        }
    }
}
