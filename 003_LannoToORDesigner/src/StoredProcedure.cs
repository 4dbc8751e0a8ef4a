using System;
using System.Collections.Generic;
using LannoTo.CodeGenerator;
using LannoTo.CodeGenerator.Linq;
namespace LannoTo.ORDesigner {


	/// <summary>
	///  This class represents a member on a data context.  There are several
	///  different types of members, including tables, stored procedures, and functions.
	/// 
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.StoredProcedure.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.StoredProcedure.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("00535f0c-6859-4b8e-bfca-8ce8663bafa9")]
	internal class StoredProcedure : RelatedMethod, IFunction, ITableFunction, INode {

		#region Constructors, domain class Id

		/// <summary>
		/// StoredProcedure domain class Id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x00535f0c, 0x6859, 0x4b8e, 0xbf, 0xca, 0x8c, 0xe8, 0x66, 0x3b, 0xaf, 0xa9);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="store">Store where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public StoredProcedure(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments) {
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="partition">Partition where new element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public StoredProcedure(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments) {
		}

		#endregion

		/// <summary>
		/// Base name used when a new element needs a default name.
		/// </summary>
		internal override string defaultName {
			get { return "FunctionId"; }
		}

		#region DBSProcName domain property code

		/// <summary>
		/// DBSProcName domain property Id.
		/// </summary>
		public static readonly Guid DBSProcNameDomainPropertyId = new Guid(0x58ee7fb1, 0x4ad3, 0x47e9, 0xab, 0x84, 0xb7, 0x94, 0xe0, 0x77, 0xcb, 0x48);

		/// <summary>
		/// Storage for DBSProcName
		/// </summary>
		private string dBSProcNamePropertyStorage = string.Empty;

		/// <summary>
		/// Gets or sets the value of DBSProcName domain property.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.StoredProcedure/DBSProcName.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.StoredProcedure/DBSProcName.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("58ee7fb1-4ad3-47e9-ab84-b794e077cb48")]
		public string DBSProcName {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				return dBSProcNamePropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set {
				DBSProcNamePropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the StoredProcedure.DBSProcName domain property.
		/// </summary>
		internal sealed class DBSProcNamePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<StoredProcedure, string> {
			private DBSProcNamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the StoredProcedure.DBSProcName domain property value handler.
			/// </summary>
			public static readonly DBSProcNamePropertyHandler Instance = new DBSProcNamePropertyHandler();

			/// <summary>
			/// Gets the Id of the StoredProcedure.DBSProcName domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId {
				[System.Diagnostics.DebuggerStepThrough]
				get {
					return DBSProcNameDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override string GetValue(StoredProcedure element) {
				if (element == null) throw new ArgumentNullException("element");
				return element.dBSProcNamePropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(StoredProcedure element, string newValue) {
				if (element == null) throw new ArgumentNullException("element");

				string oldValue = GetValue(element);
				// The change events fire only when the value really differs; ordinal string
				// equality, so a change in case alone still counts as a change.
				if (newValue != oldValue) {
					// Changing must come before the store write and Changed after it, so the
					// modeling store can record the old value for undo and notify rules.
					ValueChanging(element, oldValue, newValue);
					element.dBSProcNamePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region IsFunction domain property code

		/// <summary>
		/// IsFunction domain property Id.
		/// </summary>
		public static readonly Guid IsFunctionDomainPropertyId = new Guid(0xd93a3e5b, 0x8fe0, 0x43f4, 0xb3, 0x35, 0xe0, 0x0b, 0xd4, 0xe7, 0xa7, 0x5d);

		/// <summary>
		/// Storage for IsFunction
		/// </summary>
		private bool isFunctionPropertyStorage;

		/// <summary>
		/// Gets or sets the value of IsFunction domain property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("LannoTo.ORDesigner.StoredProcedure/IsFunction.DisplayName", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("LannoTo.ORDesigner.StoredProcedure/IsFunction.Description", typeof(ORDesignerDomainModel), "LannoTo.ORDesigner.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("d93a3e5b-8fe0-43f4-b335-e00bd4e7a75d")]
		public bool IsFunction {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				return isFunctionPropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set {
				IsFunctionPropertyHandler.Instance.SetValue(this, value);
			}
		}

		/// <summary>
		/// Value handler for the StoredProcedure.IsFunction domain property.
		/// </summary>
		internal sealed class IsFunctionPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<StoredProcedure, bool> {
			private IsFunctionPropertyHandler() { }

			/// <summary>
			/// Gets the singleton instance of the StoredProcedure.IsFunction domain property value handler.
			/// </summary>
			public static readonly IsFunctionPropertyHandler Instance = new IsFunctionPropertyHandler();

			/// <summary>
			/// Gets the Id of the StoredProcedure.IsFunction domain property.
			/// </summary>
			public sealed override Guid DomainPropertyId {
				[System.Diagnostics.DebuggerStepThrough]
				get {
					return IsFunctionDomainPropertyId;
				}
			}

			/// <summary>
			/// Gets a strongly-typed value of the property on specified element.
			/// </summary>
			public sealed override bool GetValue(StoredProcedure element) {
				if (element == null) throw new ArgumentNullException("element");
				return element.isFunctionPropertyStorage;
			}

			/// <summary>
			/// Sets property value on an element.
			/// </summary>
			public sealed override void SetValue(StoredProcedure element, bool newValue) {
				if (element == null) throw new ArgumentNullException("element");

				bool oldValue = GetValue(element);
				// Setting the same flag again raises no change events and adds nothing to the undo
				// history.
				if (newValue != oldValue) {
					ValueChanging(element, oldValue, newValue);
					element.isFunctionPropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

        #region ITableFunction Members

        AccessModifier ITableFunction.AccessModifier
        {
            get { return this.AccessModifier; }
        }

        IEnumerable<ITableFunctionParameter> ITableFunction.Arguments
        {
            // The generator must not ask a stored procedure for table-function arguments; this
            // always throws.
            get { throw new NotSupportedException(); }
        }

        IFunction ITableFunction.MappedFunction
        {
            // The backing method is cast to StoredProcedure, so it must be one; any other
            // RelatedMethod here throws InvalidCastException when the generator reads this
            // mapping.
            get { return (StoredProcedure)this.BackingMethod; }

        }

        ITableFunctionReturn ITableFunction.Return
        {
            // Always null, so callers of the table-function view must cope with a missing return.
            get { return null; }
        }

        #endregion

        #region IFunction Members

        public bool IsComposable
        {
            get
            {
                // A function is composable only when it is flagged as a function and yields
                // something: either a data class or a scalar return type. A stored procedure with
                // neither is never composable.
                return this.IsFunction && (this.DataClass != null || this.ReturnType != null);
            }
        }

        public string Method
        {
            // This goes through the inherited Name, so Method is the element name, not the
            // database name.
            get { return base.Name; }
            set { base.Name = value; }
        }

        public MemberModifier Modifier
        {
            get { return this.InheritanceModifier; }
            set { this.InheritanceModifier = value; }
        }

        IEnumerable<IParameter> IFunction.Parameters
        {
            get
            {
                // Each parameter is yielded lazily, so the model collection is read when the
                // caller enumerates, not when the property is fetched.
                foreach (MethodParameter param in this.MethodParameters)
                    yield return param;
            }

        }

        /// <summary>
        /// Only code typed as IFunction reads and writes the database name (DBSProcName) here;
        /// code typed as StoredProcedure still sees the model element name.
        /// </summary>
        string IFunction.Name
        {
            get { return this.DBSProcName; }
            set { this.DBSProcName = value; }
        }

        IReturn IFunction.Return
        {
            get { 
                // Without a return type there is no return object; a fresh Return wraps the type
                // on each read.
                if (this.ReturnType != null)
                    return new LannoTo.CodeGenerator.ObjectModel.Return(this.ReturnType);
                return null;
            }
        }

        IEnumerable<IType> IFunction.Types
        {
            // A new empty list on every read: a stored procedure reports no types of its own.
            get { return new List<IType>(); }
        }

        AccessModifier IFunction.AccessModifier
        {
            get
            {
                return this.AccessModifier;
            }
            set
            {
                this.AccessModifier = value;
            }
        }

        #endregion

        #region INode Members

        #endregion
    }
}
