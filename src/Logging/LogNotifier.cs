namespace Torritix.Client.Framework.Helper.Logging
{
    using System;

    /// <summary>
    /// Writes log entries through System.Diagnostics.Trace, one entry a call, with the entry type
    /// as its category.
    /// </summary>
    public static class LogNotifier
    {
        /// <summary>
        /// Logs an exception as an Error entry.
        /// </summary>
        /// <param name="source">The object that logs, or null.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="methodName">The method that logs.</param>
        public static void Exception(object source, Exception exception, string methodName)
        {
            Write(LogEntryType.Error, source, null, exception, methodName);
        }

        /// <summary>
        /// Logs an Error entry.
        /// </summary>
        /// <param name="source">The object that logs, or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception, or null.</param>
        /// <param name="methodName">The method that logs.</param>
        public static void Error(object source, string message, Exception exception, string methodName)
        {
            Write(LogEntryType.Error, source, message, exception, methodName);
        }

        /// <summary>
        /// Logs a Trace entry.
        /// </summary>
        /// <param name="source">The object that logs, or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception, or null.</param>
        /// <param name="methodName">The method that logs.</param>
        public static void Trace(object source, string message, Exception exception, string methodName)
        {
            Write(LogEntryType.Trace, source, message, exception, methodName);
        }

        private static void Write(LogEntryType entryType, object source, string message, Exception exception, string methodName)
        {
            // A null source is named by the method alone, e.g. "HostName: ...".
            string origin = source == null ? methodName : source.GetType().FullName + "." + methodName;
            string text = exception == null ? message : (message == null ? exception.ToString() : message + Environment.NewLine + exception);
            System.Diagnostics.Trace.WriteLine(origin + ": " + text, entryType.ToString());
        }
    }
}
