using System;
using System.Runtime.Serialization;

namespace LannoTo.ORDesigner.Extensibility
{
    /// <summary>
    /// exception thrown when an item cannot be found
    /// </summary>
    [Serializable]
    public class ItemNotFoundException : Exception
    {
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        public ItemNotFoundException()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">format message</param>
        public ItemNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="info">serialization information</param>
        /// <param name="context">streaming context</param>
        protected ItemNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="message">format message</param>
        /// <param name="exception">threw exception</param>
        public ItemNotFoundException(string message, Exception exception) : base(message, exception)
        {
        }
        #endregion
    }
}
