/*
 * Wraps an object supplied by the caller and forwards each IDBSchemaConstraint member to it by
 * name. It uses GetPublicProperty, SetPulicProperty and InvokePublicMethod, all inherited from
 * ReflectObject. Each result is cast to the member's declared type, so a missing member or one of
 * another type shows up only at run time.
 */
namespace LannoTo.VSDesigner.Data.Schema
{
    /// <summary>
    /// MdsSchemaConstraint - constraint wrapper
    /// </summary>
    internal class MdsSchemaConstraint : ReflectObject, IDBSchemaConstraint
    {
        /// <summary>
        /// Set once, when the class is initialized, from a type name that is also repeated in
        /// TypeName below; change both together.
        /// </summary>
        internal static System.Type SourceType =
            Assemblies.VSDesigner.GetType("Microsoft.VSDesigner.Data.Schema.IDBSchemaConstraint");

        private const string TypeName = "Microsoft.VSDesigner.Data.Schema.IDBSchemaConstraint";

        /// <summary>
        /// The source object goes to the base class, and every member below reads or writes it.
        /// </summary>
        internal MdsSchemaConstraint(object source) : base(source) {}

        #region IDBSchemaConstraint Members

        /// <summary>
        /// Constraint name
        /// </summary>
        public string Name
        {
            get { return (string) GetPublicProperty("Name"); }
            set { SetPulicProperty("Name", value); }
        }

        /// <summary>
        /// Displayable name of constraint
        /// </summary>
        public string IdentifierToString(IdentifierFormat format)
        {
            // The format value is passed unchanged as the only argument.
            return (string) InvokePublicMethod("IdentifierToString", new object[] {format});
        }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName
        {
            // Read by invoking a member called DisplayName with no arguments, not by reading a
            // property.
            get { return (string) InvokePublicMethod("DisplayName", new object[] {}); }
        }


        /// <summary>
        /// Mapped identifier
        /// </summary>
        public Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier Identifier
        {
            // Read by invoking a member called Identifier with a null argument list.
            get { return (Microsoft.VisualStudio.Data.Services.IVsDataObjectIdentifier) InvokePublicMethod("Identifier", null); }
        }

        public Microsoft.VisualStudio.Data.Services.IVsDataMappedObject MdsObject
        {
            get { return (Microsoft.VisualStudio.Data.Services.IVsDataMappedObject) GetPublicProperty("MdsObject"); }
        }

        public string QuotedShortName
        {
            get { return (string) GetPublicProperty("QuotedShortName"); }
        }

        public string ShortName
        {
            get { return (string) GetPublicProperty("ShortName"); }
        }

        #endregion
    }
}
