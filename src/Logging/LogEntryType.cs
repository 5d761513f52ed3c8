namespace Torritix.Client.Framework.Helper.Logging
{
    /// <summary>
    /// Log entry type.
    /// </summary>
    public enum LogEntryType
    {
        /// <summary>
        /// Dump
        /// </summary>
        Dump = 0,

        /// <summary>
        /// Fatal message
        /// </summary>
        Fatal = 1,

        /// <summary>
        /// Error Message
        /// </summary>
        Error = 3,

        /// <summary>
        /// Warning Message
        /// </summary>
        Warning = 5,

        /// <summary>
        /// Info Message
        /// </summary>
        Information = 10,

        /// <summary>
        /// Trace Message
        /// </summary>
        Trace = 14,

        /// <summary>
        /// Debug Message
        /// </summary>
        Debug = 15
    }
}
