/*
 * Defines an internal, serializable exception that carries a message and, optionally, the
 * exception that caused it.
 */
using System;
using System.Runtime.Serialization;

namespace CalreMex.EvneRo.Services.EntityAction
{
    [Serializable]
    internal class DocumentOpenException : Exception
    {
        public DocumentOpenException(string message) : base(message) { }


        public DocumentOpenException(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// The serialization runtime calls this to rebuild the exception from stored data.
        /// </summary>
        protected DocumentOpenException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
