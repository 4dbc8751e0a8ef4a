using System;
using LannoTo.ORDesigner.Resources;

namespace LannoTo.ORDesigner {
    /// <summary>
    ///  Represents the unsupported data base object exception
    /// </summary>
    internal class UnsupportedDatabaseObjectTypeException : Exception {

        /// <summary>
        /// Carries no message of its own, so the default Exception message applies.
        /// </summary>
        public UnsupportedDatabaseObjectTypeException() : base() { }
    }
}
