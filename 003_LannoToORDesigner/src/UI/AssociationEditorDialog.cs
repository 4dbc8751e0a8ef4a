/*
 * Picks the association editor form for the current framework. Every Create overload sends Linq
 * and Linq2 to the Linq dialog and any other framework value to the NH dialog, passing its
 * arguments through. The framework is read on each call, and the caller owns the returned form and
 * must dispose it, as EditAssociation does with using.
 */
using System.Windows.Forms;

namespace LannoTo.ORDesigner.UI
{
	/// <summary>
	/// Creates an association editor appropriate to the current language/framework.
	/// </summary>
	public static class AssociationEditorDialog
	{
		internal static Form Create(DataClass topLevelShape, DataClass child)
		{
			switch (DslUtility.Framework)
			{
				case LannoTo.CodeGenerator.Framework.Linq:
				case LannoTo.CodeGenerator.Framework.Linq2:
					return new LinqAssociationEditorDialog(topLevelShape, child);
				default:
					return new NHAssociationEditorDialog(topLevelShape, child);
			}
		}
		internal static Form Create(DataClass topLevelShape)
		{
			switch (DslUtility.Framework)
			{
				case LannoTo.CodeGenerator.Framework.Linq:
				case LannoTo.CodeGenerator.Framework.Linq2:
					return new LinqAssociationEditorDialog(topLevelShape);
				default:
					return new NHAssociationEditorDialog(topLevelShape);
			}
		}

		/// <summary>
		/// Same selection as the other overloads; only the constructor argument differs.
		/// </summary>
		internal static Form Create(DataContext dataContext)
		{
			switch (DslUtility.Framework)
			{
				case LannoTo.CodeGenerator.Framework.Linq:
				case LannoTo.CodeGenerator.Framework.Linq2:
					return new LinqAssociationEditorDialog(dataContext);
				default:
					return new NHAssociationEditorDialog(dataContext);
			}
		}

		internal static Form Create(Association association)
		{
			switch (DslUtility.Framework)
			{
				case LannoTo.CodeGenerator.Framework.Linq:
				case LannoTo.CodeGenerator.Framework.Linq2:
					return new LinqAssociationEditorDialog(association);
				default:
					return new NHAssociationEditorDialog(association);
			}
		}
	}
}
