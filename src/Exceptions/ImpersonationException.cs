namespace Torritix.Client.Framework.Helper.Exceptions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// The DCF Impersonation Exception
    /// </summary>
    [Serializable]
    public class ImpersonationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonationException"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private ImpersonationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonationException" /> class.
        /// </summary>
        /// <param name="message">Exception message string.</param>
        public ImpersonationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonationException" /> class.
        /// </summary>
        /// <param name="innerException">Inner Exception.</param>
        public ImpersonationException(Exception innerException)
        : base("Impersonation Failed", innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonationException" /> class.
        /// </summary>
        /// <param name="message">Exception message string.</param>
        /// <param name="innerException">Inner Exception.</param>
        public ImpersonationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImpersonationException"/> class.
        /// </summary>
        /// <param name="info">SerializationInfo object.</param>
        /// <param name="context">StreamingContext object.</param>
        [ExcludeFromCodeCoverage]
        protected ImpersonationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }
    }
}
