#pragma warning disable 1591

using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections;
using Microsoft.VisualStudio.Modeling;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// Rule to update diagram if any DataClassHasProperties target is removed
    /// </summary>
    [RuleOn(typeof(DataClassHasProperties), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
    internal sealed class CompartmentItemDeleteRule : DeleteRule
    {
        /// <summary>
        /// Called by this rule when a DataClassHasProperties is deleted.
        /// </summary>
        /// <param name="e">Event arguments for deletion.</param>
        public override void ElementDeleted(ElementDeletedEventArgs e)
        {
            // The rule entry point always does a full compartment update; the repaint-only path is
            // reached only through the static overload.
            CompartmentItemDeleteRule.ElementDeleted(e, false);
        }

        /// <summary>
        /// Called by this rule when a DataClassHasProperties is deleted.
        /// </summary>
        /// <param name="e">Event arguments for deletion.</param>
        /// <param name="repaintOnly">Indicates if the compartment item should only be repainted</param>
        internal static void ElementDeleted(ElementDeletedEventArgs e, bool repaintOnly)
        {
            // Callers outside the rule engine reach this static overload directly, so the argument
            // is checked here as well as by the framework.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // The link is already deleted, so the owning class is found from the link's last known
            // state rather than by navigating the live model.
            DataClassHasProperties elementLink = e.ModelElement as DataClassHasProperties;
            if (elementLink != null)
            {
                // The ClassShape instances to refresh come from the removed link, because the
                // property it pointed to may no longer be reachable from its class.
                ICollection targetEnumerable = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasPropertiesFromLastLink(elementLink);
                CompartmentItemAddRule.UpdateCompartments(targetEnumerable, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
            }
        }
    }

    /// <summary>
    /// Rule to update named element compartment based on changes to MemberProperty 
    /// </summary>
    [RuleOn(typeof(MemberProperty), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
    internal sealed class CompartmentItemChangeRule : ChangeRule
    {
        /// <summary>
        /// Called by this rule when a MemberProperty is changed.
        /// </summary>
        /// <param name="e">Event arguments for changes.</param>
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            // The rule entry point always asks for a full update; repaint-only is reserved for
            // callers of the static overload.
            CompartmentItemChangeRule.ElementPropertyChanged(e, false);
        }

        /// <summary>
        /// Called by this rule when a MemberProperty is changed.
        /// </summary>
        /// <param name="e">Event arguments for changes.</param>
        /// <param name="repaintOnly">Indicates if the compartment item should only be repainted</param>
        internal static void ElementPropertyChanged(ElementPropertyChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Only MemberProperty changes matter here; other element types fall through with no
            // effect.
            MemberProperty namedElement = e.ModelElement as MemberProperty;

            // For compartment items Name is inherited from NamedElement
            if (namedElement != null && e.DomainProperty.Id == NamedElement.NameDomainPropertyId)
            {
                // Only a Name change alters the compartment text, so other property changes are
                // ignored to avoid needless redraws.
                IEnumerable targetEnumerable = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasProperties(namedElement);
                CompartmentItemAddRule.UpdateCompartments(targetEnumerable, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
            }
        }
    }

    /// <summary>
    /// Rule to update class compartment if DataClassHasProperties target is changed
    /// </summary>
    [RuleOn(typeof(DataClassHasProperties), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled = true)]
    internal sealed class CompartmentItemRolePlayerChangeRule : RolePlayerChangeRule
    {
        /// <summary>
        /// Called by this rule when a DataClassHasProperties is changed.
        /// </summary>
        /// <param name="e">Event arguments for role player changes.</param>
        public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
        {
            // The rule entry point always asks for a full update rather than a repaint only.
            CompartmentItemRolePlayerChangeRule.RolePlayerChanged(e, false);
        }

        /// <summary>
        /// Called by this rule when a DataClassHasProperties is changed.
        /// </summary>
        /// <param name="e">Event arguments for role player changes.</param>
        /// <param name="repaintOnly">Indicates if the compartment item should only be repainted</param>
        internal static void RolePlayerChanged(RolePlayerChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // The rule is registered on DataClassHasProperties, but the relationship is checked
            // again so derived relationships are handled and anything else is ignored.
            if (typeof(DataClassHasProperties).IsAssignableFrom(e.DomainRelationship.ImplementationClass))
            {
                // When the source role changed, the property moved to another class, so the shapes
                // are found from the link itself.
                if (e.DomainRole.IsSource)
                {
                    // for any change we get this call for the source can never be anything but a DataClassHasProperties
                    IEnumerable targetEnumerable = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasPropertiesFromLastLink((DataClassHasProperties)e.ElementLink);
                    CompartmentItemAddRule.UpdateCompartments(targetEnumerable, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
                }
                else
                {
                    // When the target role changed, the link now points at a different property,
                    // so the shapes are found from that new MemberProperty.
                    IEnumerable targetEnumerable = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasProperties((MemberProperty)e.NewRolePlayer);
                    CompartmentItemAddRule.UpdateCompartments(targetEnumerable, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
                }
            }
        }
    }

    /// <summary>
    /// Rule to update compartment if the order of fields in a class is changed
    /// </summary>
    [RuleOn(typeof(DataClassHasProperties),
     FireTime = TimeToFire.TopLevelCommit,       // Actions run at end of transaction
     InitiallyDisabled = true)]                // We'll switch this on in code when a Class designer is loaded.
    internal sealed class CompartmentItemRolePlayerPositionChangeRule : RolePlayerPositionChangeRule
    {
        /// <summary>
        /// Called by this rule when a DataClassHasProperties order has been changed.
        /// </summary>
        /// <param name="e">Event arguments for order changes.</param>
        public override void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e)
        {
            // The rule entry point always asks for a full update rather than a repaint only.
            CompartmentItemRolePlayerPositionChangeRule.RolePlayerPositionChanged(e, false);
        }
        /// <summary>
        /// Called by this rule when a DataClassHasProperties order has been changed.
        /// </summary>
        /// <param name="e">Event arguments for order changes.</param>
        /// <param name="repaintOnly">Indicates if the compartment item should only be repainted</param>
        internal static void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Reordering fires per relationship, so only DataClassHasProperties reorders affect
            // the property compartment.
            if (typeof(DataClassHasProperties).IsAssignableFrom(e.DomainRelationship.ImplementationClass))
            {
                // Only the case where the moved counterpart is the target is handled, because that
                // is when the MemberProperty order within a class changed.
                if (!e.CounterpartDomainRole.IsSource)
                {
                    IEnumerable targetEnumerable = CompartmentItemAddRule.GetDataClassForClassShapeDataClassHasProperties((MemberProperty)e.CounterpartRolePlayer);
                    CompartmentItemAddRule.UpdateCompartments(targetEnumerable, typeof(ClassShape), "DataClassHasProperties", repaintOnly);
                }
            }
        }
    }

    /// <summary>
    /// Rule to update the association connector decorators if the name of an element is changed
    /// </summary>
    [RuleOn(typeof(NamedElement), InitiallyDisabled = true)]
    internal sealed class DecoratorPropertyChanged : ChangeRule
    {
        #region Rule methods
        /// <summary>
        /// Called by this rule when the Name property of a NamedElement is changed.
        /// </summary>
        /// <param name="e">Event arguments, holding the previous and new values of the Name property, among others.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Generated code.")]
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            // This rule has no TopLevelCommit fire time, so it runs inline with the change instead
            // of at the end of the transaction.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Only Name changes are handled, because the decorator text shows element names.
            if (e.DomainProperty.Id == NamedElement.NameDomainPropertyId)
            {
                // Both ends are refreshed separately, and a decorator that is not found is skipped
                // without error.
                Decorator parentDecorator = AssociationConnectorBase.FindAssociationConnectorDecorator("ParentDecorator");
                if (parentDecorator != null)
                {
                   parentDecorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
           		}
           		Decorator childDecorator = AssociationConnectorBase.FindAssociationConnectorDecorator("ChildDecorator");
           		if (childDecorator != null)
           		{
           		    childDecorator.UpdateDecoratorHostShapes(e.ModelElement, Association.DomainClassId);
           		}
            }
        }
        #endregion // Rule methods
    }
}
#pragma warning restore 1591
