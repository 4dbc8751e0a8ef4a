/*
 * Builds the designer's three toolbox items: a class tool, an association tool and an inheritance
 * tool. CreateToolboxItems opens a temporary modeling store loaded with the core design surface
 * and designer domain models. It reads each item's name, tooltip, bitmap and tab caption from the
 * domain model's shared resource manager for the current UI culture. Only the class tool gets an
 * element prototype, which CreateElementToolPrototype builds inside the open transaction. The
 * transaction is then rolled back, so the items survive but the model elements made for them do
 * not.
 */
namespace LannoTo.ORDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Text;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;

    internal abstract class ORDesignerToolboxHelperBase
    {
        #region Constant resource name strings
        /// <summary>
        /// Every item requires this filter, so the toolbox can match the items to designers that
        /// carry the same filter string.
        /// </summary>
        public const string ToolboxFilterString = "ORDesigner.1.0";
        /// <summary>
        /// Added only to the association item, with the default filter type, so it can be told
        /// apart from the other items.
        /// </summary>
        public const string AssociationFilterString = "Association.1.0";
        /// <summary>
        /// Added only to the inheritance item, in the same way as the association filter.
        /// </summary>
        public const string InheritanceFilterString = "Inheritance.1.0";
        #endregion

        /// <summary>
        /// Kept for CreateToolboxItems, which builds its Store from this provider.
        /// </summary>
        IServiceProvider sp;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceProvider">Service provider</param>
        protected ORDesignerToolboxHelperBase(IServiceProvider serviceProvider)
        {
            // Fails at construction, because CreateToolboxItems could not build its Store without
            // a provider.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.sp = serviceProvider;
        }

        /// <summary>
        /// Gets the service provider that this helper was constructed with.
        /// </summary>
        protected IServiceProvider ServiceProvider
        {
            get { return this.sp; }
        }

        public static string DefaultToolboxTabName
        {
            get
            {
                // Uses the same resource key as the tab caption passed to every item in
                // CreateToolboxItems, so the default tab and the items' tab agree.
                return ORDesignerDomainModel.SingletonResourceManager.GetString("ORDesignerToolboxTab", CultureInfo.CurrentUICulture);
            }
        }

        public static int DefaultToolboxTabToolboxItemsCount
        {
            get
            {
                // Matches the number of items CreateToolboxItems adds to that tab: class,
                // association and inheritance.
                return 3;
            }
        }

        /// <summary>
        /// Creates ToolboxItem(s) corresponding to this Domain Model.
        /// </summary>
        /// <returns>List of ModelingToolboxItems</returns>
        public virtual IList<ModelingToolboxItem> CreateToolboxItems()
        {
            List<ModelingToolboxItem> toolboxItems = new List<ModelingToolboxItem>();

            // The store is disposed when this block ends; the returned items keep only their
            // prototypes, not elements of this store.
            using (Store store = new Store(ServiceProvider))
            {
                // Both domain models must be loaded before the class prototype can be created from
                // DataClassBase's domain class id.
                store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(ORDesignerDomainModel));

                ResourceManager resManager = ORDesignerDomainModel.SingletonResourceManager;
                CultureInfo culture = CultureInfo.CurrentUICulture;

                // Creating elements in the store needs an open transaction, and
                // CreateElementToolPrototype runs inside this one.
                using (Transaction trans = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
                {
                    // The numbers 1, 2 and 3 passed second give the positions of the class,
                    // association and inheritance items.
                    toolboxItems.Add(
                        new ModelingToolboxItem(
                        "ClassShapeToolboxItem",
                        1,
                        resManager.GetString("ClassShapeToolboxItem", culture),
                        (Bitmap)ImageHelper.GetImage(resManager.GetObject("ClassShapeToolboxBitmap", culture)),
                        "ORDesignerToolboxTab",
                        resManager.GetString("ORDesignerToolboxTab", culture),
                        "Class",
                        resManager.GetString("ClassShapeToolboxTooltip", culture),
                        CreateElementToolPrototype(store, DataClassBase.DomainClassId),
                        new ToolboxItemFilterAttribute[] 
                        {
                            new ToolboxItemFilterAttribute(ORDesignerToolboxHelperBase.ToolboxFilterString, ToolboxItemFilterType.Require)
                        }));

                    // Passes null where the class item passes a prototype, and adds
                    // AssociationFilterString to the filter that every item requires.
                    toolboxItems.Add(
                        new ModelingToolboxItem(
                        "AssociationToolboxItem",
                        2,
                        resManager.GetString("AssociationToolboxItem", culture),
                        (Bitmap)ImageHelper.GetImage(resManager.GetObject("AssociationToolboxBitmap", culture)),
                        "ORDesignerToolboxTab",
                        resManager.GetString("ORDesignerToolboxTab", culture),
                        ("Association"),
                        resManager.GetString("AssociationToolboxTooltip", culture),
                        null,
                        new ToolboxItemFilterAttribute[] 
                        {
                            new ToolboxItemFilterAttribute(ORDesignerToolboxHelperBase.ToolboxFilterString, ToolboxItemFilterType.Require),
                            new ToolboxItemFilterAttribute(AssociationFilterString)
                        }));

                    // Same shape as the association item, with InheritanceFilterString as its
                    // extra filter.
                    toolboxItems.Add(
                        new ModelingToolboxItem(
                        "InheritanceToolboxItem",
                        3,
                        resManager.GetString("InheritanceToolboxItem", culture),
                        (Bitmap)ImageHelper.GetImage(resManager.GetObject("InheritanceToolboxBitmap", culture)),
                        "ORDesignerToolboxTab",
                        resManager.GetString("ORDesignerToolboxTab", culture),
                        ("Inheritance"),
                        resManager.GetString("InheritanceToolboxTooltip", culture),
                        null,
                        new ToolboxItemFilterAttribute[] 
                        {
                            new ToolboxItemFilterAttribute(ORDesignerToolboxHelperBase.ToolboxFilterString, ToolboxItemFilterType.Require),
                            new ToolboxItemFilterAttribute(InheritanceFilterString)
                        }));

                    trans.Rollback(); // We are only interested in the created toolboxitems and not in the created elements.
                }
            }

            return toolboxItems;
        }

        // Creates an example instance of an element for the element tool
        protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
        {
            // Creates a new instance of the requested domain class in the caller's store; this
            // needs the caller's open transaction.
            ModelElement element = store.ElementFactory.CreateElement(domainClassId);
            ElementGroup eg = new ElementGroup(store.DefaultPartition);
            eg.AddGraph(element, true);

            // The prototype is built before the caller rolls back, so it outlives the element it
            // was made from.
            return eg.CreatePrototype();
        }
    }
}
