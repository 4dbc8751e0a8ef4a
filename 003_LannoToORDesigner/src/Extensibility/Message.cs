/*
 * Represents a diagnostic as an exception together with a severity, an optional object reference
 * and an optional keyed bag of extra values. A plain text message is wrapped in a private
 * exception type, so Description always reads its text from Exception.Message whichever
 * constructor was used. The property bag does not exist until InitProperties is called.
 */
namespace LannoTo.ORDesigner.Extensibility{
    using System;
    using System.Collections.Generic;

    public class Message
    {
        private System.Exception exception;
        private object objectReference;
        private Dictionary<string, object> properties;
        private Severity severity;

        public Message()
        {
        }

        public Message(Exception exception) : this()
        {
            this.exception = exception;
        }

        /// <summary>
        /// Wrapping the text in MessageException lets Description treat text messages and real
        /// exceptions the same way.
        /// </summary>
        public Message(string message) : this()
        {
            this.exception = new MessageException(message);
        }

        /// <summary>
        /// Replaces any existing dictionary with an empty one. Capacity is only a sizing hint, and
        /// a negative value makes the Dictionary constructor throw.
        /// </summary>
        public void InitProperties(int capacity)
        {
            this.properties = new Dictionary<string, object>(capacity);
        }

        public string Description
        {
            get
            {
                // Returns an empty string rather than null when no exception is set, for example
                // after the parameterless constructor.
                if (this.Exception != null)
                {
                    return this.Exception.Message;
                }
                return string.Empty;
            }
        }

        public Exception Exception
        {
            get
            {
                return this.exception;
            }
            set
            {
                this.exception = value;
            }
        }

        /// <summary>
        /// Reads straight from the property dictionary. It fails until InitProperties has run, and
        /// a key that was never added throws KeyNotFoundException instead of returning null.
        /// </summary>
        public object this[string index]
        {
            get
            {
                return this.properties[index];
            }
        }

        public object ObjectReference
        {
            get
            {
                return this.objectReference;
            }
            set
            {
                this.objectReference = value;
            }
        }

        /// <summary>
        /// Exposes the live dictionary, so callers add entries through it; it is null until
        /// InitProperties is called.
        /// </summary>
        public Dictionary<string, object> Properties
        {
            get
            {
                return this.properties;
            }
        }

        public Severity Severity
        {
            get
            {
                return this.severity;
            }
            set
            {
                this.severity = value;
            }
        }

        private class MessageException : Exception
        {
            public MessageException(string message) : base(message)
            {
            }
        }
    }
}
