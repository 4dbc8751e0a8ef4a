using Microsoft.VisualStudio.Modeling.Design;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LannoTo.ORDesigner.Modeling.Shell
{

	/// <summary>
	/// Simple comparer for toolbox items using a comparison on the positions
	/// </summary>
	internal class ModelingToolboxItemComparer: IComparer<ModelingToolboxItem>
	{

        /// <summary>
        /// Arguments that are not ModelingToolboxItem become null and are ordered by the null rules
        /// below.
        /// </summary>
        public int Compare(object x, object y)
		{
			return ((IComparer<ModelingToolboxItem>)this).Compare(x as ModelingToolboxItem, y as ModelingToolboxItem);
		}

		int IComparer<ModelingToolboxItem>.Compare(ModelingToolboxItem toolboxItem1, ModelingToolboxItem toolboxItem2)
		{

			// A non-null item sorts before a null one in this branch.
			if ((toolboxItem2 == null) && (toolboxItem1 != null))
			{

				// Just toolboxItem1
				return -1;
			}
			else if ((toolboxItem1 == null) && (toolboxItem2 != null))
			{

				// Just toolboxItem2
				return 1;
			}
			else if ((toolboxItem1 == null) && (toolboxItem2 == null))
			{

				// Neither
				return 0;
			}

			// Both not null so compare by Positions first
			int retVal = toolboxItem1.Position.CompareTo(toolboxItem2.Position);
			// Equal positions fall back to an ordinal comparison of ids, so the order does not
			// depend on culture.
			if (retVal == 0)
			{
				// Same position so compare by ids to get a deterministic answer
				retVal = string.CompareOrdinal(toolboxItem1.Id, toolboxItem2.Id);
				// Two distinct items with the same position and id always give -1, so each sorts
				// before the other and the result depends on argument order.
				if ((retVal == 0) &&
					(!object.ReferenceEquals(toolboxItem1, toolboxItem2)))
				{
					// As a last result if the ids are still the same we must
					// be the same so return we are before on the toolbox
					retVal = -1;
				}
			}
			return retVal;
		}
	}
}
