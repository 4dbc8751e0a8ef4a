/*
 * Builds the designer's three toolbox entries, for class, association and inheritance, from
 * localized resources. CreateToolboxItems starts a temporary Store with the core design-surface
 * and ORDesigner domain models. It needs that store so the class entry can carry a prototype of a
 * new DataClassBase element. The two link entries carry no prototype and have an extra filter
 * string of their own instead. Every entry requires the ORDesigner filter, so it is enabled only
 * on design surfaces that declare that filter. After the items are built, the transaction is
 * rolled back and the store disposed, and only the list is returned.
 */
namespace LannoTo.ORDesigner
{
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Resources;

    internal class ORDesignerToolboxHelper
    {
        /// <summary>
        /// Filter strings for the toolbox items; CreateToolboxItems uses the same literal values
        /// rather than these constants.
        /// </summary>
        public const string AssociationFilterString = "Association.1.0";
        public const string InheritanceFilterString = "Inheritance.1.0";
        public const string ToolboxFilterString = "ORDesigner.1.0";
        private IServiceProvider sp;

        public ORDesignerToolboxHelper(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            this.sp = serviceProvider;
        }

        /// <summary>
        /// Creates one element of the given domain class, places it in an element group and turns
        /// that group into the prototype the toolbox item carries.
        /// </summary>
        protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
        {
            ModelElement modelElement = store.ElementFactory.CreateElement(domainClassId);
            ElementGroup group = new ElementGroup(store.DefaultPartition);
            group.AddGraph(modelElement, true);
            return group.CreatePrototype();
        }

        public virtual IList<ModelingToolboxItem> CreateToolboxItems()
        {
            List<ModelingToolboxItem> list = new List<ModelingToolboxItem>();
            // The store is created with no domain types; the needed domain models are loaded
            // explicitly on the next line.
            using (Store store = new Store(this.ServiceProvider, new Type[0]))
            {
                store.LoadDomainModels(new Type[] { typeof(CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel) });
                ResourceManager singletonResourceManager = ORDesignerDomainModel.SingletonResourceManager;
                System.Globalization.CultureInfo currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
                // A transaction is required because creating the prototype element changes the
                // store.
                using (Microsoft.VisualStudio.Modeling.Transaction transaction = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
                {
                    // The numbers 1 to 3 set each item's position within the tab. The resource
                    // keys supply each item's name, bitmap, tab title and tooltip for the current
                    // UI culture.
                    ModelingToolboxItem classItem = new ModelingToolboxItem("ClassShapeToolboxItem", 1, singletonResourceManager.GetString("ClassShapeToolboxItem", currentUICulture), (Bitmap) ImageHelper.GetImage(singletonResourceManager.GetObject("ClassShapeToolboxBitmap", currentUICulture)), "ORDesignerToolboxTab", singletonResourceManager.GetString("ORDesignerToolboxTab", currentUICulture), "Class", singletonResourceManager.GetString("ClassShapeToolboxTooltip", currentUICulture), this.CreateElementToolPrototype(store, DataClassBase.DomainClassId), new System.ComponentModel.ToolboxItemFilterAttribute[] { new System.ComponentModel.ToolboxItemFilterAttribute("ORDesigner.1.0", System.ComponentModel.ToolboxItemFilterType.Require) });
                    list.Add(classItem);
                    // Passes null instead of a prototype, and adds an Association filter next to
                    // the required designer filter.
                    ModelingToolboxItem associationItem = new ModelingToolboxItem("AssociationToolboxItem", 2, singletonResourceManager.GetString("AssociationToolboxItem", currentUICulture), (Bitmap) ImageHelper.GetImage(singletonResourceManager.GetObject("AssociationToolboxBitmap", currentUICulture)), "ORDesignerToolboxTab", singletonResourceManager.GetString("ORDesignerToolboxTab", currentUICulture), "Association", singletonResourceManager.GetString("AssociationToolboxTooltip", currentUICulture), null, new System.ComponentModel.ToolboxItemFilterAttribute[] { new System.ComponentModel.ToolboxItemFilterAttribute("ORDesigner.1.0", System.ComponentModel.ToolboxItemFilterType.Require), new System.ComponentModel.ToolboxItemFilterAttribute("Association.1.0") });
                    list.Add(associationItem);
                    ModelingToolboxItem inheritanceItem = new ModelingToolboxItem("InheritanceToolboxItem", 3, singletonResourceManager.GetString("InheritanceToolboxItem", currentUICulture), (Bitmap) ImageHelper.GetImage(singletonResourceManager.GetObject("InheritanceToolboxBitmap", currentUICulture)), "ORDesignerToolboxTab", singletonResourceManager.GetString("ORDesignerToolboxTab", currentUICulture), "Inheritance", singletonResourceManager.GetString("InheritanceToolboxTooltip", currentUICulture), null, new System.ComponentModel.ToolboxItemFilterAttribute[] { new System.ComponentModel.ToolboxItemFilterAttribute("ORDesigner.1.0", System.ComponentModel.ToolboxItemFilterType.Require), new System.ComponentModel.ToolboxItemFilterAttribute("Inheritance.1.0") });
                    list.Add(inheritanceItem);
                    // Rolling back discards the elements the prototypes were built from before the
                    // store is disposed.
                    transaction.Rollback();
                }
            }
            return list;
        }

        public static string DefaultToolboxTabName
        {
            get
            {
                // Same resource key as the tab name given to each item in CreateToolboxItems.
                return ORDesignerDomainModel.SingletonResourceManager.GetString("ORDesignerToolboxTab", System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static int DefaultToolboxTabToolboxItemsCount
        {
            get
            {
                // Matches the three items CreateToolboxItems adds; changing one without the other
                // makes them disagree.
                return 3;
            }
        }

        protected IServiceProvider ServiceProvider
        {
            get
            {
                return this.sp;
            }
        }
    }
}
