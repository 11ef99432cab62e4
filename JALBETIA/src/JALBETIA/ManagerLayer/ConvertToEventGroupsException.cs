using System;
using System.Runtime.Serialization;

namespace JALBETIA.ManagerLayer
{
 [Serializable()]
    public class ConvertToEventGroupsException : System.Exception
    {
        /// <summary>
        /// What was read from the unit; the ids whose groups could not be interpreted have none.
        /// </summary>
        public System.Collections.Generic.Dictionary<byte, JALBETIA.HardwareLayer.Configuration> configurations;

        // The basic constructors.
        public ConvertToEventGroupsException() : base() { }
        public ConvertToEventGroupsException(string message) : base(message) { }
        /// <summary>
        /// Wrap the underlying cause so its stack trace is kept.
        /// </summary>
        public ConvertToEventGroupsException(string message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Used when deserializing; without this constructor, deserializing the exception fails.
        /// </summary>
        protected ConvertToEventGroupsException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
