/*
 * Defines an exception for an invalid ADO.NET provider with the usual constructor shapes; all are
 * internal, so only this assembly can create it.
 */
using System;

namespace LannoTo.VSDesigner.Data {
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Exception that indicates an invalid ADO.NET provider.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:AddSerializableAttributeToTypeCorrectly")]
    internal class InvalidAdoNetProviderException : Exception {
        internal InvalidAdoNetProviderException() {
        }

        internal InvalidAdoNetProviderException(string message) : base(message) {
        }

        internal InvalidAdoNetProviderException(string message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// The help link goes through the inherited HelpLink property once the base constructor has
        /// stored the message.
        /// </summary>
        internal InvalidAdoNetProviderException(string message, string helpLink) : base(message) {
            this.HelpLink = helpLink;
        }
    }
}
