namespace Torritix.Client.Framework.Helper
{
    using System;

    /// <summary>
    /// The enum that holds the process access flags.
    /// </summary>
    [Flags]
    internal enum ProcessAccessFlags : uint
    {
        /// <summary>
        /// All process right.
        /// </summary>
        All = 0x001F0FFF,

        /// <summary>
        /// Terminates the process.
        /// </summary>
        Terminate = 0x00000001,

        /// <summary>
        /// Creates a thread.
        /// </summary>
        CreateThread = 0x00000002,

        /// <summary>
        /// Operations that allows modification of session.
        /// </summary>
        VirtualMemoryOperation = 0x00000008,

        /// <summary>
        /// Allows the reading to a session.
        /// </summary>
        VirtualMemoryRead = 0x00000010,

        /// <summary>
        /// Allows writing to a session.
        /// </summary>
        VirtualMemoryWrite = 0x00000020,

        /// <summary>
        /// Allows duplicating the handles.
        /// </summary>
        DuplicateHandle = 0x00000040,

        /// <summary>
        /// Allows creating processes.
        /// </summary>
        CreateProcess = 0x000000080,

        /// <summary>
        /// Allows setting quota.
        /// </summary>
        SetQuota = 0x00000100,

        /// <summary>
        /// Allows setting the information.
        /// </summary>
        SetInformation = 0x00000200,

        /// <summary>
        /// Allows modification to the process information.
        /// </summary>
        QueryInformation = 0x00000400,

        /// <summary>
        /// Process access right.
        /// </summary>
        QueryLimitedInformation = 0x00001000,

        /// <summary>
        /// Process access right.
        /// </summary>
        Synchronize = 0x00100000
    }
}
