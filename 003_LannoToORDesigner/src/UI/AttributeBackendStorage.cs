/*
 * Holds an editable copy of CLR attributes as two parallel lists: attribute names, and each
 * attribute's staged name/value parameters. The lists stay index-aligned because every add and
 * remove touches both, so one index identifies an attribute in each. The constructor copies the
 * supplied attributes, and later calls edit only this copy.
 */
namespace LannoTo.ORDesigner.UI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    internal class AttributeBackendStorage
    {
        // Fields
        private readonly StringCollection attributeNameCollection;
        /// <summary>
        /// Entry i holds the staged parameters of the attribute named at index i in
        /// attributeNameCollection.
        /// </summary>
        private readonly List<List<StagedParameter>> attributParameterNameCollection;
        // Methods
        internal AttributeBackendStorage(IEnumerable<ClrAttribute> attributes)
        {
            if (attributes == null)
            {
                // A null sequence is rejected, while null items within it are skipped by
                // AddAttributeDefintion.
                throw new ArgumentNullException("attributes");
            }
            this.attributeNameCollection = new StringCollection();
            this.attributParameterNameCollection = new List<List<StagedParameter>>();
            foreach (ClrAttribute attribute in attributes)
            {
                this.AddAttributeDefintion(attribute);
            }
        }
        /// <summary>
        /// Copies the name and every parameter's value and name as a StagedParameter, appending one
        /// entry to each list.
        /// </summary>
        private void AddAttributeDefintion(ClrAttribute clrAttr)
        {
            if (clrAttr != null)
            {
                this.attributeNameCollection.Add(clrAttr.Name);
                List<StagedParameter> list = new List<StagedParameter>();
                foreach (AttributeParameter parameter in clrAttr.Parameters)
                {
                    list.Add(new StagedParameter(parameter.Value, parameter.Name));
                }
                this.attributParameterNameCollection.Add(list);
            }
        }
        /// <summary>
        /// Starts the attribute with no parameters and returns its index; for example, with three
        /// attributes stored this returns 3.
        /// </summary>
        internal int AddNewAttributeDefintion(string newAttributeName)
        {
            this.attributeNameCollection.Add(newAttributeName);
            this.attributParameterNameCollection.Add(new List<StagedParameter>());
            return (this.attributParameterNameCollection.Count - 1);
        }

        /// <summary>
        /// An index at or beyond Count returns null.
        /// </summary>
        internal string GetAttributeName(int indexPos)
        {
            if (indexPos < this.attributeNameCollection.Count)
            {
                return this.attributeNameCollection[indexPos];
            }
            return null;
        }

        internal List<StagedParameter> GetAttributeParameter(int indexPos)
        {
            // Returns the stored list itself, so changes the caller makes to it are kept here;
            // out-of-range indexes give null.
            if ((indexPos < this.attributParameterNameCollection.Count) && (indexPos >= 0))
            {
                return this.attributParameterNameCollection[indexPos];
            }
            return null;
        }

        internal void RemoveAttributeDefintion(int row)
        {
            // Removes from both lists so they stay aligned; an index at or beyond Count is
            // ignored.
            if (row < this.attributeNameCollection.Count)
            {
                this.attributeNameCollection.RemoveAt(row);
                this.attributParameterNameCollection.RemoveAt(row);
            }
        }

        internal void UpdateAttributeName(int indexPos, string attributeName)
        {
            // An index at or beyond Count is ignored, and the parameters are left unchanged.
            if (indexPos < this.attributeNameCollection.Count)
            {
                this.attributeNameCollection[indexPos] = attributeName;
            }
        }



        // Properties
        internal int Count
        {
            get
            {
                return this.attributeNameCollection.Count;
            }
        }
    }
}
