/*
 * Exposes which class in a data class's inheritance hierarchy is the default, reading and writing
 * it by class name.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using LannoTo.ORDesigner.Common;
    using LannoTo.ORDesigner.Resources;

    internal class ClassIsInheritanceDefaultPropertyDescriptor : NamedElementPropertyDescriptor
    {
        /// <summary>
        /// Reads and writes always go through this class's hierarchy; the component argument is not
        /// used.
        /// </summary>
        private readonly DataClass dataClass;
        public ClassIsInheritanceDefaultPropertyDescriptor(DataClass dataClass, Attribute[] attributes)
            : base(dataClass, attributes)
        {
            this.dataClass = dataClass;
        }

        public override object GetValue(object component)
        {
            // The first class in the hierarchy with IsInheritanceDefault set wins; null means none
            // is marked.
            foreach (DataClass item in dataClass.AllClassesInSameHierarchy)
            {
                if (item.IsInheritanceDefault)
                {
                    return item.Name;
                }
            }
            return null;
        }

        public override void SetValue(object component, object value)
        {
            // The transaction commits only when a class name matches; otherwise it is disposed
            // without commit and nothing changes.
            using (var transaction = dataClass.Store.TransactionManager.BeginTransaction(ResourceStrings.Trans_SetInheritanceDefault))
            {
                // A value that is not a string becomes null before it is compared.
                var nameValue = value as string;
                foreach (DataClass item in dataClass.AllClassesInSameHierarchy)
                {
                    if (StringUtil.EqualValue(item.Name, nameValue))
                    {
                        item.MakeInheritanceDefault();
                        transaction.Commit();
                        break;
                    }
                }
            }
        }
    }
}
