/*
 * Finds the association added between a parent and a child data class after a snapshot. The
 * constructor records the name of each association from parent to child existing at that moment.
 * NewAssociation later walks the current associations and returns the first whose name was not
 * recorded, or null. The helper must therefore be created before the association is added.
 */
using LannoTo.ORDesigner;
using System.Collections.Generic;

namespace LannoTo.ORDesigner
{
    internal class NewAssociationHelper
    {
        private readonly DataClass _childDataClass;
        private readonly Dictionary<string, Association> _existingAssociations;
        private readonly DataClass _parentDataClass;

        private NewAssociationHelper()
        {
        }

        public NewAssociationHelper(DataClass parent, DataClass child)
        {
            this._parentDataClass = parent;
            this._childDataClass = child;

            // If either class is null, no snapshot is taken and NewAssociation returns null.
            if (this._parentDataClass != null && this._childDataClass != null)
            {
                this._existingAssociations = new Dictionary<string, Association>();
                foreach (Association ass in this._parentDataClass.AssociationsToChild(this._childDataClass))
                {
                    // Dictionary.Add throws on a repeated key, so two existing associations with
                    // the same name make the constructor fail.
                    this._existingAssociations.Add(ass.Name, ass);
                }
            }
        }
        public Association NewAssociation
        {
            get
            {
                if (this._parentDataClass != null && this._childDataClass != null)
                {
                    foreach (Association ass in this._parentDataClass.AssociationsToChild(this._childDataClass))
                    {
                        // Matching is by name only: an existing association renamed after the
                        // snapshot is also reported as new.
                        if (this._existingAssociations == null || !this._existingAssociations.ContainsKey(ass.Name))
                        {
                            return ass;
                        }
                    }
                }
                return null;
            }
        }
    }
}
