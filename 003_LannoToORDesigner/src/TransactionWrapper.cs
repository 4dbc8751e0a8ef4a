using System;
using Microsoft.VisualStudio.Modeling;
using LannoTo.ORDesigner.Extensibility;

namespace LannoTo.ORDesigner
{
	/// <summary>
	/// Default implementation of ITransaction delegating to Microsoft.VisualStudio.Modeling.Transaction.
	/// </summary>
	internal class TransactionWrapper : LannoTo.ORDesigner.Extensibility.ITransaction
	{
		readonly Microsoft.VisualStudio.Modeling.Transaction t;

		public TransactionWrapper(Microsoft.VisualStudio.Modeling.Transaction t)
		{
			this.t = t;
		}

		#region ITransaction Members

		public void Commit()
		{
			// Commit is skipped when the transaction recorded no changes, so an empty step is
			// never added to the undo history; the transaction is still ended by Dispose.
			if (t.HasPendingChanges) t.Commit();
		}

		public void Dispose()
		{
			t.Dispose();
		}

		public void Rollback()
		{
			t.Rollback();
		}

		#endregion
	}


	/// <summary>
	/// ModelBuilder-specific transaction implementation used to inspect model-building exceptions and
	/// rollback the current transaction if necessary.
	/// </summary>
	internal class ModelBuilderTransactionWrapper : TransactionWrapper, LannoTo.ORDesigner.Extensibility.ITransaction
	{
		readonly ModelBuilder mb;

		public ModelBuilderTransactionWrapper(Microsoft.VisualStudio.Modeling.Transaction t, ModelBuilder mb)
			: base(t)
		{
			this.mb = mb;

			// Errors left from an earlier step are dropped, so only errors raised inside this
			// transaction decide whether Commit rolls back.
			if (mb != null) mb.Errors.Clear();
		}

		/// <summary>
		/// Hides the base Commit rather than overriding it: a call through a TransactionWrapper
		/// reference or the ITransaction interface mapped on the base type skips the error checks.
		/// With no builder, the base Commit runs without any error checks.
		/// </summary>
		new public void Commit()
		{
			if (mb != null)
			{
				try
				{
					// The checks run in a fixed order and only the first matching error type is
					// reported, so when several kinds of error were collected the user sees one
					// message and the whole step is rolled back once.
					if (ErrorsContainType(typeof(UnsupportedDatabaseObjectTypeException)))
					{
						mb.UI.UnsupportedDatabaseObjectType();
						Rollback();
					}
					else if (ErrorsContainType(typeof(DataMethodSchemaMismatchException)))
					{
						mb.UI.DataMethodDoesNotMatchSchema();
						Rollback();
					}
					else if (ErrorsContainType(typeof(DataNoSchemaInfoException)))
					{
						// Cannot be null here, because the branch above already found an error
						// assignable to this type.
						DataNoSchemaInfoException dnsie = FirstErrorOfType<DataNoSchemaInfoException>();
						mb.UI.NoSchemaInfo(dnsie.ObjectName);
						Rollback();
					}
					else
						base.Commit();
				}
				finally
				{
					// Errors are cleared even when a UI call or Rollback throws, so errors from
					// this step never leak into the next transaction on the same builder.
					mb.Errors.Clear();
				}
			}
			else
				base.Commit();
		}

		bool ErrorsContainType(Type exceptionType)
		{
			foreach (Exception ex in mb.Errors)
				if (exceptionType.IsAssignableFrom(ex.GetType())) return true;
			return false;
		}

		T FirstErrorOfType<T>() where T : Exception
		{
			foreach (Exception ex in mb.Errors)
				if (typeof(T).IsAssignableFrom(ex.GetType())) return (ex as T);
			return null;
		}
	}


	/// <summary>
	/// Base class for DataNoSchemaInfoException and DataMethodSchemaMismatchException
	/// </summary>
	internal class DataObjectException : Exception
	{
		public string ObjectName;

		public DataObjectException(string objectName)
		{
			this.ObjectName = objectName;
		}
	}


	/// <summary>
	/// Indicates that schema information defining a data method is no longer valid.
	/// </summary>
	internal class DataMethodSchemaMismatchException : DataObjectException
	{
		public DataMethodSchemaMismatchException(string MethodName)
			: base(MethodName)
		{ }
	}
}
