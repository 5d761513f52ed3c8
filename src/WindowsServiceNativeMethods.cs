namespace Torritix.Client.Framework.Helper
{
    using Torritix.Client.Framework.Helper.Interop;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Calls the Win32 service functions; each result comes with the last Win32 error code.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class WindowsServiceNativeMethods : IWindowsServiceNativeMethods
    {
        public Tuple<IntPtr, int> OpenScManager(string machineName, string databaseName, uint dwAccess)
        {
            IntPtr handle = NativeMethods.OpenSCManager(machineName, databaseName, dwAccess);
            return Tuple.Create(handle, Marshal.GetLastWin32Error());
        }

        public Tuple<IntPtr, int> OpenService(IntPtr hScManager, string lpServiceName, AccessTypeFlags dwDesiredAccess)
        {
            IntPtr handle = NativeMethods.OpenService(hScManager, lpServiceName, dwDesiredAccess);
            return Tuple.Create(handle, Marshal.GetLastWin32Error());
        }

        public Tuple<bool, int> QueryServiceConfig(IntPtr hService, IntPtr intPtrQueryConfig, int cbBufSize, out int pcbBytesNeeded)
        {
            bool result = NativeMethods.QueryServiceConfig(hService, intPtrQueryConfig, cbBufSize, out pcbBytesNeeded);
            return Tuple.Create(result, Marshal.GetLastWin32Error());
        }

        public Tuple<bool, int> ChangeServiceConfig(
            IntPtr hService,
            int dwServiceType,
            int dwStartType,
            int dwErrorControl,
            string lpBinaryPathName,
            string lpLoadOrderGroup,
            IntPtr lpdwTagId,
            string lpDependencies,
            string lpServiceStartName,
            string lpPassword,
            string lpDisplayName)
        {
            bool result = NativeMethods.ChangeServiceConfig(hService, dwServiceType, dwStartType, dwErrorControl, lpBinaryPathName, lpLoadOrderGroup, lpdwTagId, lpDependencies, lpServiceStartName, lpPassword, lpDisplayName);
            return Tuple.Create(result, Marshal.GetLastWin32Error());
        }

        public Tuple<bool, int> ChangeServiceConfig2(IntPtr hService, NativeMethods.InfoLevel dwInfoLevel, IntPtr lpInfo)
        {
            bool result = NativeMethods.ChangeServiceConfig2(hService, dwInfoLevel, lpInfo);
            return Tuple.Create(result, Marshal.GetLastWin32Error());
        }
    }
}
