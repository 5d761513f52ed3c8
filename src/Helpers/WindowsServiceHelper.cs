namespace Torritix.Client.Framework.Helper.Helpers
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;
    using Microsoft.Win32;
    using Torritix.Client.Framework.Helper.Interop;

    /// <summary>
    /// Reads and changes a service's configuration through the service control manager.
    /// </summary>
    internal class WindowsServiceHelper : IWindowsServiceHelper
    {
        /// <summary>
        /// ERROR_INSUFFICIENT_BUFFER, the error of a QueryServiceConfig call that asks for the size.
        /// </summary>
        private const int ErrorInsufficientBuffer = 122;

        private readonly IWindowsServiceNativeMethods _nativeMethods = new WindowsServiceNativeMethods();

        /// <summary>
        /// Gets a value indicating whether the process runs with administrator rights.
        /// </summary>
        public bool IsElevated => EnvironmentInfo.HasAdminPrivileges();

        /// <summary>
        /// Returns the installed service whose name matches, ignoring case, or null.
        /// </summary>
        public ServiceController GetService(string serviceIdentity)
        {
            ServiceController found = null;
            foreach (ServiceController service in ServiceController.GetServices())
            {
                if (found == null && string.Equals(service.ServiceName, serviceIdentity, StringComparison.OrdinalIgnoreCase))
                {
                    found = service;
                }
                else
                {
                    service.Dispose();
                }
            }

            return found;
        }

        public ServiceStartMode GetServiceStartMode(string serviceName)
        {
            return UseService(serviceName, AccessTypeFlags.ServiceQueryConfig, service =>
            {
                // The first call only asks for the size, so it fails with ERROR_INSUFFICIENT_BUFFER
                // by design.
                var sizeResult = _nativeMethods.QueryServiceConfig(service, IntPtr.Zero, 0, out int bytesNeeded);
                if (!sizeResult.Item1 && sizeResult.Item2 != ErrorInsufficientBuffer)
                {
                    throw new Win32Exception(sizeResult.Item2);
                }

                IntPtr buffer = Marshal.AllocHGlobal(bytesNeeded);
                try
                {
                    var queryResult = _nativeMethods.QueryServiceConfig(service, buffer, bytesNeeded, out bytesNeeded);
                    if (!queryResult.Item1)
                    {
                        throw new Win32Exception(queryResult.Item2);
                    }

                    // SERVICE_AUTO_START (2), SERVICE_DEMAND_START (3) and SERVICE_DISABLED (4)
                    // have the same numbers in ServiceStartMode.
                    unsafe
                    {
                        return (ServiceStartMode)((QueryServiceConfig*)buffer)->dwStartType;
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            });
        }

        public bool SetServiceStartMode(string serviceName, ServiceStartMode startMode = ServiceStartMode.Automatic)
        {
            return UseService(serviceName, AccessTypeFlags.ServiceChangeConfig, service =>
                _nativeMethods.ChangeServiceConfig(service, Constants.ServiceNoChange, (int)startMode, Constants.ServiceNoChange, null, null, IntPtr.Zero, null, null, null, null).Item1);
        }

        public void SetServiceDelayedStart(string serviceName, bool autoDelayedStart)
        {
            UseService(serviceName, AccessTypeFlags.ServiceChangeConfig, service =>
            {
                // SERVICE_DELAYED_AUTO_START_INFO holds a single 4-byte BOOL.
                IntPtr info = Marshal.AllocHGlobal(sizeof(int));
                try
                {
                    Marshal.WriteInt32(info, autoDelayedStart ? 1 : 0);
                    var result = _nativeMethods.ChangeServiceConfig2(service, NativeMethods.InfoLevel.ServiceConfigDelayedAutoStartInfo, info);
                    if (!result.Item1)
                    {
                        throw new Win32Exception(result.Item2);
                    }

                    return true;
                }
                finally
                {
                    Marshal.FreeHGlobal(info);
                }
            });
        }

        public bool GetDelayedAutomaticStart(string serviceName)
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = hklm.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + serviceName, false))
            {
                // A missing key or value means the service does not start delayed.
                return key?.GetValue("DelayedAutostart") is int delayed && delayed == 1;
            }
        }

        /// <summary>
        /// Opens the service control manager and the service, runs the action on the service
        /// handle and closes both handles.
        /// </summary>
        private T UseService<T>(string serviceName, AccessTypeFlags access, Func<IntPtr, T> action)
        {
            var scManager = _nativeMethods.OpenScManager(null, null, Constants.ScManagerConnect);
            if (scManager.Item1 == IntPtr.Zero)
            {
                throw new Win32Exception(scManager.Item2);
            }

            try
            {
                var service = _nativeMethods.OpenService(scManager.Item1, serviceName, access);
                if (service.Item1 == IntPtr.Zero)
                {
                    throw new Win32Exception(service.Item2);
                }

                try
                {
                    return action(service.Item1);
                }
                finally
                {
                    NativeMethods.CloseServiceHandle(service.Item1);
                }
            }
            finally
            {
                NativeMethods.CloseServiceHandle(scManager.Item1);
            }
        }
    }
}
