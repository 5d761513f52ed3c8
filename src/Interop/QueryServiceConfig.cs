namespace Torritix.Client.Framework.Helper.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The query service configuration structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal unsafe struct QueryServiceConfig
    {
        /// <summary>
        /// Service Type.
        /// </summary>
        public int dwServiceType;

        /// <summary>
        /// Service Start Type.
        /// </summary>
        public int dwStartType;

        /// <summary>
        /// Error Control.
        /// </summary>
        public int dwErrorControl;

        /// <summary>
        /// Binary Path.
        /// </summary>
        public char* lpBinaryPathName;

        /// <summary>
        /// Load Order Group.
        /// </summary>
        public char* lpLoadOrderGroup;

        /// <summary>
        /// Tag (ID).
        /// </summary>
        public int dwTagId;

        /// <summary>
        /// Dependencies.
        /// </summary>
        public char* lpDependencies;

        /// <summary>
        /// Start Name.
        /// </summary>
        public char* lpServiceStartName;

        /// <summary>
        /// Display Name.
        /// </summary>
        public char* lpDisplayName;
    }
}
