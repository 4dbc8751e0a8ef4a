using System;
using System.Data;

namespace LannoTo.VSDesigner.Common {
    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Exception class that corresponds to ERR_UserCanceled error.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:AddSerializableAttributeToTypeCorrectly")]
    internal class UserCanceledException : Exception {

        /// <summary>
        /// Indicates whether a custom message, other than the erro message, should be used for this exception instance.
        /// </summary>
        bool hasCustomMessage;

        /// <summary>
        /// Public constructor.
        /// </summary>
        internal UserCanceledException() : base(SR.GetString(SR.ERR_UserCanceled)) {
        }

        /// <summary>
        /// Public constructor that takes a custom message.
        /// </summary>
        internal UserCanceledException(string message) : base(message) {
            // Every constructor taking a message sets the flag, even if the message equals the
            // default text.
            this.hasCustomMessage = true;
        }

        /// <summary>
        /// Public constructor that takes a custom message and an inner exception.
        /// </summary>
        internal UserCanceledException(string message, Exception innerException) : base(message, innerException) {
            this.hasCustomMessage = true;
        }

        /// <summary>
        /// Public constructor that takes a custom message and a 'help link'.
        /// </summary>
        internal UserCanceledException(string message, string helpLink) : base(message) {
            this.hasCustomMessage = true;
            this.HelpLink = helpLink;
        }

        /// <summary>
        /// Indicates whether a custom message, other than the erro message, should be used for this exception instance.
        /// </summary>
        internal bool HasCustomMessage {
            // False only for the parameterless constructor, which uses the ERR_UserCanceled
            // resource text.
            get { 
                return this.hasCustomMessage; 
            }
        }
    }
}
