/*
 * Abstract model-explorer tree container for the designer's domain model. The constructor
 * registers an explorer image for each of several domain classes, taken from the domain model's
 * shared resource manager. It also routes display-name lookups to GetModelElementDisplayName. The
 * tree starts from every DataContext element in the store, walks elements through an
 * ExplorerElementVisitor bound to this container, and opens the ORDesignerExplorerMenu context
 * menu. Display names come from a class-specific name property, with the domain class's own naming
 * as fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling;
using System.Resources;
using VsShell = Microsoft.VisualStudio.Shell.VsShellUtilities;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using LannoTo.ORDesigner.Modeling.Shell;
using LannoTo.ORDesigner.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;
using System.Globalization;
using Microsoft.VisualStudio.Shell.Interop;

namespace LannoTo.ORDesigner.UI.Explorer {
    abstract class ORDesignerExplorerBase : LannoTo.ORDesigner.Modeling.Shell.ModelExplorerTreeContainer {

        protected ORDesignerExplorerBase(IServiceProvider serviceProvider) : base(serviceProvider) {
            ResourceManager resourceManager = ORDesignerDomainModel.SingletonResourceManager;
            // Images are looked up by resource key, e.g. "DataClassExplorerImage", and converted
            // through ImageHelper.
            this.AddExplorerNodeCustomSetting(DataClassBase.DomainClassId, ImageHelper.GetImage(resourceManager.GetObject("DataClassExplorerImage")), false);
            this.AddExplorerNodeCustomSetting(MemberProperty.DomainClassId, ImageHelper.GetImage(resourceManager.GetObject("MemberPropertyExplorerImage")), false);
            this.AddExplorerNodeCustomSetting(Association.DomainClassId, ImageHelper.GetImage(resourceManager.GetObject("AssociationExplorerImage")), false);
            // AssociationProperty is registered like the others but with no image.
            this.AddExplorerNodeCustomSetting(AssociationProperty.DomainClassId, null, false);
            // Display names requested through this handler come from GetModelElementDisplayName
            // below.
            this.GetModelElementDisplayNameEventHandler = new GetModelElementDisplayNameEventHandler(GetModelElementDisplayName);

        }

        #region Overrides

        protected override LannoTo.ORDesigner.Modeling.IElementVisitor CreateElementVisitor() {
            return new LannoTo.ORDesigner.Modeling.Shell.ExplorerElementVisitor(this);
        }

        #region Abstracts Implementation

        protected override CommandID ContextMenuCommandId {
            get { return Constants.ORDesignerExplorerMenu; }
        }


        protected override Guid RootElementDomainClassId {
            get { return DataContext.DomainClassId; }
        }

        /// <summary>
        /// Roots are every instance of RootElementDomainClassId, i.e. DataContext, in the store's
        /// element directory.
        /// </summary>
        protected override IList FindRootElements(Store store) {
            return (IList)store.ElementDirectory.FindElements(this.RootElementDomainClassId);
        }

        #endregion



        /// <summary>
        /// Chooses a name domain property and the element that owns it from the element's domain
        /// class id, then reads that property. When no pair was chosen, because the id matched no
        /// case or the association had no reverse, it falls back to DomainClassInfo.TryGetName.
        /// </summary>
        private string GetModelElementDisplayName(ModelElement modelElement) {
            string displayName = null;
            DomainDataDirectory directory = modelElement.Store.DomainDataDirectory;
            DomainPropertyInfo nameDomainProperty = null;
            ModelElement owner = null;
            // The "D" format gives the lowercase, hyphenated form without braces, so it matches
            // the case labels regardless of culture.
            switch (modelElement.GetDomainClass().Id.ToString("D", CultureInfo.InvariantCulture)) {
                case "fd2099c4-9c87-4cfb-8d06-575096f3c79f": {
                    // This element is treated as an AssociationProperty, and its label is the Name
                    // of its ReverseAssociation rather than its own.
                    AssociationProperty association = modelElement as AssociationProperty;
                    Association parent = association.ReverseAssociation;
                    if (parent == null) {
                        break;
                    }
                    nameDomainProperty = directory.FindDomainProperty(Association.NameDomainPropertyId);
                    owner = parent;
                    break;
                }
                case "db761a6f-7b1e-49ab-9fcc-efa29e1c00ca": {
                    nameDomainProperty = directory.FindDomainProperty(Association.NameDomainPropertyId);
                    owner = modelElement;
                    break;
                }
                case "3f8a8ca2-2194-4c72-a971-259b1d1bccc2": {
                    // The last two classes both read the inherited NamedElement.Name from the
                    // element itself.
                    nameDomainProperty = directory.FindDomainProperty(NamedElement.NameDomainPropertyId);
                    owner = modelElement;
                    break;
                }
                case "9a25eea9-82c1-49a4-9389-177eb2549508": {
                    nameDomainProperty = directory.FindDomainProperty(NamedElement.NameDomainPropertyId);
                    owner = modelElement;
                    break;
                }
            }
            if (nameDomainProperty != null && owner != null) {
                // A property value that is not a string yields null through the as cast.
                displayName = nameDomainProperty.GetValue(owner) as string;
            } else {
                DomainClassInfo.TryGetName(modelElement, out displayName);
            }
            return displayName;
        }

        #endregion

    }
}
