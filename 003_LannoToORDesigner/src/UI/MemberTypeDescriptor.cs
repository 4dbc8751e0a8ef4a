/*
 * Gives every member property grid one shared help keyword and nests a descriptor that edits a
 * member's access modifier. That descriptor reads the value straight from the Member. It writes
 * the value inside a store transaction that it opens and commits itself. It offers no reset and
 * never asks for the value to be serialized.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using System.ComponentModel;
    using Microsoft.VisualStudio.Modeling;

    /// <summary>
    /// Property grid descriptor shared by the members of a data class.
    /// </summary>
    internal abstract class MemberTypeDescriptor : DesignerElementTypeDescriptorBase
    {
        protected MemberTypeDescriptor(ModelElement instance)
            : base(instance)
        {
        }

        protected MemberTypeDescriptor(ICustomTypeDescriptor parent, ModelElement instance)
            : base(parent, instance)
        {
        }

        protected override string HelpKeyword
        {
            // Every member descriptor derived from this class reports this same keyword, so a help
            // lookup from any member row uses one topic.
            get { return "Microsoft.VisualStudio.LinqSQLDesigner.Property"; }
        }

        /// <summary>
        /// The access modifier of a member, set in a transaction of its store.
        /// </summary>
        internal class AccessModifierDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// The converter attribute makes the grid show and parse the value through
            /// AccessModifierConverter.
            /// </summary>
            public AccessModifierDescriptor()
                : base("AccessModifier", new Attribute[] { new TypeConverterAttribute(typeof(AccessModifierConverter)) })
            {
            }

            public override Type ComponentType
            {
                get { return typeof(Member); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return typeof(global::LannoTo.CodeGenerator.AccessModifier); }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return ((Member)component).AccessModifier;
            }

            public override void SetValue(object component, object value)
            {
                Member member = (Member)component;
                // The cast throws for anything that is not a Member. The store accepts model
                // changes only inside a transaction, so the change is committed here before
                // returning.
                using (Transaction transaction = member.Store.TransactionManager.BeginTransaction("AccessModifier"))
                {
                    member.AccessModifier = (global::LannoTo.CodeGenerator.AccessModifier)value;
                    transaction.Commit();
                }
            }
        }
    }
}
