/*
 * Builds and caches two class-shape presets, one for LINQ to SQL and one for Entity Framework.
 * Each preset holds compartment descriptions, compartment mappings, shape fields, a default size
 * and background settings. Each static property creates its preset on first read and returns the
 * cached object afterwards; Instance returns the Entity Framework preset. Descriptions and
 * mappings are paired by name string, and the mappings supply getters that read either the data
 * class's member properties or its navigation properties, plus the images shown beside each item.
 * The properties have private setters, so a preset's values are set only by the object
 * initializers here.
 */
using System;
using System.Collections;
using LannoTo.ORDesigner.UI.Diagrams;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling.Design;
using System.Drawing;
using LannoTo.CodeGenerator;
using LannoTo.ORDesigner.Translator;
using LannoTo.ORDesigner.Common;

namespace LannoTo.ORDesigner.UI
{
    /// <summary>
    /// Defines ClassShape styles for both LinqToSQL and EntityFramework.
    /// </summary>
    internal class ClassShapeStyle
    {
        /// <summary>
        /// Used as the name of both the navigation compartment description and its mapping, which
        /// keeps the two paired by the same string.
        /// </summary>
        internal const string NavigationgMappingName = "DataClassHasAssociation";
        #region LinqToSQL

        /// <summary>
        /// Cache for the LINQ to SQL preset; null until LinqToSQL is first read.
        /// </summary>
        static ClassShapeStyle linqToSQL;
        
        /// <summary>
        /// The ClassShapeStyle desired for LinqToSql scenarios
        /// </summary>
        public static ClassShapeStyle LinqToSQL
        {
            get
            {
                // Built once; later reads return the same object, so its field and mapping
                // instances are shared by all callers.
                if (linqToSQL == null)
                {
                    // A single compartment titled "Properties" that lists member properties; the
                    // inline comments name the unlabelled arguments.
                    ElementListCompartmentDescription propertiesDescription = new
                        ElementListCompartmentDescription("DataClassHasProperties",
                        "Properties",
                        Color.FromArgb(255, 240, 242, 249),
                        false, //drawImage
                        Color.White,
                        false, //useInPlaceTextBoxToEditItems
                        null, //item font settings
                        null, //header font settings
                        false); //drawLinesGloss
                    // Items are labelled by the NamedElement name property and restricted to
                    // MemberProperty elements. They come from
                    // GetElementsFromDataClassForDataClassHasProperties, and their images come
                    // from DisplayImageGetterProperty. No property-element or display-string
                    // getter is supplied.
                    MyElementListCompartmentMapping propertiesMapping = new MyElementListCompartmentMapping("DataClassHasProperties",
                        NamedElement.NameDomainPropertyId,
                        MemberProperty.DomainClassId, 
                        new ElementListGetter(GetElementsFromDataClassForDataClassHasProperties),
                        null, //propertyElementGetter
                        null, //displayStringGetter
                        new DisplayImageGetter(DisplayImageGetterProperty));
                    // Name text field: default text from resources, focusable, auto-sized, at
                    // least one line high and one character wide, with the bold eight-point
                    // style-set font.
                    TextField shapeName = new TextField
                    (
                        "Name"
                    );
                    shapeName.DefaultText = ORDesignerDomainModel.SingletonResourceManager.GetString("ClassShapeNameDefaultText");
                    shapeName.DefaultFocusable = true;
                    shapeName.DefaultAutoSize = true;
                    shapeName.AnchoringBehavior.MinimumHeightInLines = 1;
                    shapeName.AnchoringBehavior.MinimumWidthInCharacters = 1;
                    // The name field reports itself as invisible to accessibility clients.
                    shapeName.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
                    shapeName.DefaultFontId = new StyleSetResourceId(String.Empty, "ShapeTextBold8");

                    // The expand/collapse chevron is neither selectable nor focusable.
                    ChevronButtonField chevronButtonField = new ChevronButtonField("ExpandCollapse");
                    chevronButtonField.DefaultSelectable = false;
                    chevronButtonField.DefaultFocusable = false;

                    // The LINQ to SQL preset hides navigation properties and association
                    // decorators and has one compartment. Its default size is 2.0 by 0.45, with a
                    // horizontal gradient. Style is never assigned, so it stays null.
                    linqToSQL = new ClassShapeStyle()
                    {
                        ShowNavigationProperties = false,
                        ShowAssociationDecorators = false,
                        CompartmentDescriptions = new ElementListCompartmentDescription[]
                        {
                            propertiesDescription
                        },
                        CompartmentMapping = new MyElementListCompartmentMapping[]
                        {
                            propertiesMapping
                        },
                        DefaultSize = new SizeD(2.0, 0.45),
                        ShapeFields = new ShapeField[]
                        {
                            shapeName,
                            chevronButtonField,
                        },
                        BackgroundColor = Color.FromArgb(255, 211, 220, 239),
                        BackgroundGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal
                    };
                }
                return linqToSQL;
            }
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for an element that is not a DataClass. The
        /// method returns the data class's linked MemberProperty collection itself, cast to IList,
        /// not a copied list.
        /// </summary>
        internal static IList GetElementsFromDataClassForDataClassHasProperties(ModelElement element)
        {
            DataClass parent = (DataClass)element;
            LinkedElementCollection<MemberProperty> properties =parent.MemberProperty;
            return (IList)properties;
        }

        /// <summary>
        /// MemberProperty's image setter.
        /// </summary>
        /// <param name="element">The element that was passed on.</param>
        /// <returns>Image to be displayed in the compartment item.</returns>
        private static Image DisplayImageGetterProperty(ModelElement element)
        {
            MemberProperty memberProperty = element as MemberProperty;
            // Elements that are not member properties get the default property image. Member
            // properties get an image chosen from the primary-key flag and the setter access
            // modifier, after TranslatorUtils converts that modifier.
            if (memberProperty == null)
            {
                return ImageUtil.GetPropertyImage();
            }
            else
            {
                return ImageUtil.GetPropertyImage(memberProperty.PrimaryKey,
            TranslatorUtils.ConvertAccessModifier(memberProperty.SetterAccessModifier));
            }
        }
        #endregion

        #region EntityFramework

        /// <summary>
        /// Cache for the Entity Framework preset; null until EntityFramework is first read.
        /// </summary>
        static ClassShapeStyle entityFramework;

        /// <summary>
        /// The ClassShapeStyle desired for EntityFramework scenarios
        /// </summary>
        internal static ClassShapeStyle EntityFramework
        {
            get
            {
                if (entityFramework == null)
                {
                    // "Scalar Properties" compartment for member properties; it shares its header
                    // and background colours with the navigation compartment below.
                    ElementListCompartmentDescription propertiesDescription = new
                        ElementListCompartmentDescription("DataClassHasProperties",
                        "Scalar Properties",
                        Color.FromArgb(255, 229, 237, 229),
                        false,
                        Color.FromArgb(255, 245, 247, 242),
                        false, null, null, false);

                    ElementListCompartmentDescription navigationPropertiesDescription = new
                        ElementListCompartmentDescription(NavigationgMappingName,
                        "Navigation Properties",
                        Color.FromArgb(255, 229, 237, 229),
                        false, //drawImage
                        Color.FromArgb(255, 245, 247, 242),
                        false, //useInPlaceTextBoxToEditItems
                        null, //item font settings
                        null, //header font settings
                        false); //drawLinesGloss

                    MyElementListCompartmentMapping propertiesMapping = new MyElementListCompartmentMapping("DataClassHasProperties",
                        NamedElement.NameDomainPropertyId,
                        MemberProperty.DomainClassId,
                        new ElementListGetter(GetElementsFromDataClassForDataClassHasProperties),
                        null, //propertyElementGetter
                        null, //displayStringGetter
                        new DisplayImageGetter(DisplayImageGetterProperty));
                    // Navigation compartment mapping: items are labelled by name, restricted to
                    // AssociationProperty elements, and share one image.
                    MyElementListCompartmentMapping navigationalPropertiesMapping = new MyElementListCompartmentMapping(NavigationgMappingName,
                        NamedElement.NameDomainPropertyId,
                        AssociationProperty.DomainClassId,
                        new ElementListGetter(
                        (ModelElement element) =>
                        {
                            DataClass parent = (DataClass)element;
                            // A new list is built on each call, so the navigation compartment gets
                            // a snapshot, unlike the live collection returned for scalar
                            // properties.
                            List<AssociationProperty> relationships = new List<AssociationProperty>();

                            // These asserts run only in debug builds; a null collection in a
                            // release build would throw in the foreach below.
                            Debug.Assert(parent.AssociationsToAllParents != null);
                            Debug.Assert(parent.AssociationsToAllChildren != null);

                            // Associations to parents contribute their parent reference property,
                            // and associations to children contribute their child collection
                            // property; a null property is skipped. For example, a class with one
                            // parent association that has a reference property and one child
                            // association without a collection property shows one item.
                            foreach (Association item in parent.AssociationsToAllParents)
                            {
                                if (item.ParentReferenceProperty != null)
                                {
                                    relationships.Add(item.ParentReferenceProperty);
                                }
                            }

                            foreach (Association item in parent.AssociationsToAllChildren)
                            {
                                if (item.ChildCollectionProperty != null)
                                {
                                    relationships.Add(item.ChildCollectionProperty);
                                }
                            }
                            return relationships;
                        }),
                        null,
                        null, //displayStringGetter
                        new DisplayImageGetter((ModelElement element) =>
                        {
                            // Every navigation item gets the same image, whatever the element.
                            return ImageUtil.GetNavigationPropertyImage();
                        })
                        );

                    // Set up like the LINQ to SQL name field, but as separate instances, so the
                    // two presets share no field objects.
                    TextField shapeName = new TextField
                    (
                        "Name"
                    );
                    shapeName.DefaultText = ORDesignerDomainModel.SingletonResourceManager.GetString("ClassShapeNameDefaultText");
                    shapeName.DefaultFocusable = true;
                    shapeName.DefaultAutoSize = true;
                    shapeName.AnchoringBehavior.MinimumHeightInLines = 1;
                    shapeName.AnchoringBehavior.MinimumWidthInCharacters = 1;
                    shapeName.DefaultAccessibleState = System.Windows.Forms.AccessibleStates.Invisible;
                    shapeName.DefaultFontId = new StyleSetResourceId(String.Empty, "ShapeTextBold8");


                    ChevronButtonField chevronButtonField = new ChevronButtonField("ExpandCollapse");
                    chevronButtonField.DefaultSelectable = false;
                    chevronButtonField.DefaultFocusable = false;

                    // Compartments are ordered scalar then navigation, with each description and
                    // mapping at the same index. ShowNavigationProperties and
                    // ShowAssociationDecorators are not set and stay false. The default size is
                    // 1.5 by 0.4, with a forward-diagonal gradient.
                    entityFramework = new ClassShapeStyle()
                    {
                        CompartmentDescriptions = new ElementListCompartmentDescription[]
                        {
                            propertiesDescription,
                            navigationPropertiesDescription
                        },
                        CompartmentMapping = new MyElementListCompartmentMapping[]
                        {
                            propertiesMapping,
                            navigationalPropertiesMapping
                        },
                        DefaultSize = new SizeD(1.5, 0.4),
                        ShapeFields = new ShapeField[]
                        {
                            shapeName,
                            chevronButtonField
                        },
                        BackgroundColor = Color.FromArgb(255, 193, 204, 193),
                        BackgroundGradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal,
                    };
                }
                return entityFramework;
            }
        }
        #endregion

        /// <summary>
        /// The default style of this ORDesigner ClassShape.
        /// </summary>
        public static ClassShapeStyle Instance
        {
            get
            {
                // Instance returns only the Entity Framework preset; code that needs the LINQ to
                // SQL preset must read LinqToSQL directly.
                return ClassShapeStyle.EntityFramework;
            }
        }

        /// <summary>
        /// Whether this ClassShape should show navigation properties within its list of 
        /// properties
        /// </summary>
        public bool ShowNavigationProperties { get; private set; }

        /// <summary>
        /// Whether this ClassShape should show ConnectionBuilder associations as decorators
        /// (relationship information to base and derived properties).
        /// </summary>
        public bool ShowAssociationDecorators { get; private set; }

        /// <summary>
        /// Defines the mapping for the Properties ElementListCompartment.
        /// </summary>
        public CompartmentDescription[] CompartmentDescriptions { get; private set; }

        /// <summary>
        /// Defines the description for the Properties ElementListCompartment.
        /// </summary>
        public CompartmentMapping[] CompartmentMapping { get; private set; }

        /// <summary>
        /// The default ClassShape size.
        /// </summary>
        public SizeD DefaultSize { get; private set; }

        /// <summary>
        /// The collection of ShapeFields which define the shape.
        /// </summary>
        public IList<ShapeField> ShapeFields
        {
            // Both presets store arrays here, so calling Add or Remove through this IList throws
            // NotSupportedException.
            get;
            private set;
        }

        /// <summary>
        /// The default ClassShape StyleSet.
        /// </summary>
        public StyleSet Style { get; private set; }

        /// <summary>
        /// The default Background Color of the ClassShape.
        /// </summary>
        public Color BackgroundColor { get; private set; }

        /// <summary>
        /// The default Background Gradient style of the ClassShape.
        /// </summary>
        public System.Drawing.Drawing2D.LinearGradientMode BackgroundGradientMode { get; private set; }
    }
}
