namespace Torritix.Client.Framework.Helper
{
    using Torritix.Client.Framework.Helper.Interop;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wrapper interface around the Service Controller.
    /// </summary>
    internal interface IWindowsServiceNativeMethods
    {
        /// <summary>
        /// OpenScManager
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="dwAccess">Access Type.</param>
        /// <returns>Tuple less than IntPtr, int greater than.</returns>
        Tuple<IntPtr, int> OpenScManager(string machineName, string databaseName, uint dwAccess);

        /// <summary>
        /// Open Service handle
        /// </summary>
        /// <param name="hScManager">SCManager handle.</param>
        /// <param name="lpServiceName">Name of the lp service.</param>
        /// <param name="dwDesiredAccess">Desired access.</param>
        /// <returns>Tuple.</returns>
        Tuple<IntPtr, int> OpenService(IntPtr hScManager, string lpServiceName, AccessTypeFlags dwDesiredAccess);

        /// <summary>
        /// Query Service Config
        /// </summary>
        /// <param name="hService">Handle to the service.</param>
        /// <param name="intPtrQueryConfig">Structure that contains info about service.</param>
        /// <param name="cbBufSize">Required buffer size.</param>
        /// <param name="pcbBytesNeeded">Actual bytes needed.</param>
        /// <returns>Query Service Config.</returns>
        Tuple<bool, int> QueryServiceConfig(
            IntPtr hService,
            IntPtr intPtrQueryConfig,
            int cbBufSize,
            out int pcbBytesNeeded);

        /// <summary>
        /// Change service config
        /// </summary>
        /// <param name="hService">Service handle.</param>
        /// <param name="dwServiceType">Service type</param>
        /// <param name="dwStartType">Service start type.</param>
        /// <param name="dwErrorControl">Error control.</param>
        /// <param name="lpBinaryPathName">BinaryPath name.</param>
        /// <param name="lpLoadOrderGroup">Load order group.</param>
        /// <param name="lpdwTagId">Tag Id.</param>
        /// <param name="lpDependencies">Dependencies.</param>
        /// <param name="lpServiceStartName">Service start name.</param>
        /// <param name="lpPassword">Password.</param>
        /// <param name="lpDisplayName">Display name.</param>
        /// <returns>True</returns>
        Tuple<bool, int> ChangeServiceConfig(
            IntPtr hService,
            int dwServiceType,
            int dwStartType,
            int dwErrorControl,
            [MarshalAs(UnmanagedType.LPWStr)] string lpBinaryPathName,
        [MarshalAs(UnmanagedType.LPWStr)] string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            [MarshalAs(UnmanagedType.LPWStr)] string lpDependencies,
            [MarshalAs(UnmanagedType.LPWStr)] string lpServiceStartName,
            [MarshalAs(UnmanagedType.LPWStr)] string lpPassword,
            [MarshalAs(UnmanagedType.LPWStr)] string lpDisplayName);

        /// <summary>
        /// Change the configuration of a service and set the parameterized structure.
        /// </summary>
        /// <param name="hService">Service handle.</param>
        /// <param name="dwInfoLevel">Information level.</param>
        /// <param name="lpInfo">The configuration info to be set.</param>
        /// <returns>True</returns>
        Tuple<bool, int> ChangeServiceConfig2(
            IntPtr hService,
            NativeMethods.InfoLevel dwInfoLevel,
            IntPtr lpInfo);
    }
}
