/*
 * Queries and changes Windows services, mostly through an IWindowsServiceHelper that handles
 * lookup, start mode, delayed start and elevation checks. The name-based methods first ask the
 * helper for the service and throw InvalidOperationException when it is missing. The Status,
 * StartMode and DelayedAutoStart properties apply those methods to the service held in Service.
 * Starting and stopping require an elevated process, open a fresh ServiceController on the local
 * machine and wait at most 60 seconds for the target state. The async variants run the same code
 * on the thread pool.
 */
using System;
using System.ServiceProcess;
using Torritix.Client.Framework.Helper.Helpers;
using Torritix.Client.Framework.Helper.Logging;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Helper
{
    public class WindowsServiceManager : IWindowsServiceManager, IServiceManager
    {
        /// <summary>
        /// Set by every constructor. The internal constructor accepts a substitute and creates a
        /// WindowsServiceHelper when given null.
        /// </summary>
        private readonly IWindowsServiceHelper _windowsServiceHelper;

        /// <summary>
        /// Used only by the properties. When it is null, Status throws ArgumentNullException and
        /// the other properties pass a null name on.
        /// </summary>
        public ServiceController Service { get; set; }

        public ServiceControllerStatus Status => GetServiceControllerStatus(Service);
        public ServiceStartMode StartMode
        {
            get
            {
                return GetServiceStartMode(Service?.ServiceName);
            }
            set
            {
                // Compares against the helper's current mode first, so assigning an unchanged
                // value writes nothing.
                if (value != this._windowsServiceHelper.GetServiceStartMode(Service?.ServiceName))
                {
                    SetServiceStartMode(Service?.ServiceName, value);
                }
            }
        }

        public bool DelayedAutoStart
        {
            get
            {
                return GetDelayedAutomaticStart(Service?.ServiceName);
            }
            set
            {
                SetDelayedAutomaticStart(Service?.ServiceName, value);
            }
        }

        public WindowsServiceManager()
        {
            _windowsServiceHelper = new WindowsServiceHelper();
        }

        public WindowsServiceManager(string serviceIdentity) : this()
        {
            if (string.IsNullOrWhiteSpace(serviceIdentity))
            {
                throw new ArgumentNullException(nameof(serviceIdentity));
            }

            Service = _windowsServiceHelper.GetService(serviceIdentity);
        }

        public WindowsServiceManager(ServiceController service) : this()
        {
            Service = service ?? throw new ArgumentNullException(nameof(service));
        }

        /// <summary>
        /// Leaves Service unset, so the name-based methods are usable but the properties are not
        /// until Service is assigned.
        /// </summary>
        internal WindowsServiceManager(IWindowsServiceHelper windowsServiceHelper)
        {
            _windowsServiceHelper = windowsServiceHelper ?? new WindowsServiceHelper();
        }

        public bool Exists(string serviceIdentity)
        {
            return (_windowsServiceHelper.GetService(serviceIdentity) != null);
        }

        public ServiceStartMode GetServiceStartMode(string serviceIdentity)
        {
            if (_windowsServiceHelper.GetService(serviceIdentity) == null)
            {
                throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
            }

            return _windowsServiceHelper.GetServiceStartMode(serviceIdentity);
        }

        public bool SetServiceStartMode(string serviceIdentity, ServiceStartMode serviceStartMode = ServiceStartMode.Automatic)
        {
            if (_windowsServiceHelper.GetService(serviceIdentity) == null)
            {
                throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
            }

            return _windowsServiceHelper.SetServiceStartMode(serviceIdentity, serviceStartMode);
        }

        public bool GetDelayedAutomaticStart(string serviceIdentity)
        {
            if (_windowsServiceHelper.GetService(serviceIdentity) == null)
            {
                throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
            }

            // Delayed start counts only for Automatic services, so a Manual service reports false
            // even if the helper's delayed flag is set.
            return _windowsServiceHelper.GetServiceStartMode(serviceIdentity) == ServiceStartMode.Automatic &&
                _windowsServiceHelper.GetDelayedAutomaticStart(serviceIdentity);
        }

        public void SetDelayedAutomaticStart(string serviceIdentity, bool delayed = false)
        {
            // The mode is forced to Automatic before the flag is written, so even turning delayed
            // start off makes a Disabled or Manual service automatic.
            SetServiceStartMode(serviceIdentity, ServiceStartMode.Automatic);
            _windowsServiceHelper.SetServiceDelayedStart(serviceIdentity, delayed);
        }

        public bool EnableService(string serviceIdentity)
        {
            return SetServiceStartMode(serviceIdentity, ServiceStartMode.Automatic);
        }

        public bool DisableService(string serviceIdentity)
        {
            if (_windowsServiceHelper.GetService(serviceIdentity) == null)
            {
                throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
            }

            return _windowsServiceHelper.SetServiceStartMode(serviceIdentity, ServiceStartMode.Disabled);
        }

        public bool StartService(string serviceIdentity, int maxSecondsToWait)
        {
            try
            {
                // TypeAccessException is not caught below, so it reaches the caller without the
                // log entry.
                if (!_windowsServiceHelper.IsElevated)
                {
                    throw new TypeAccessException("Windows Service Manager is required to run with elevated rights to access this functionality.");
                }

                if (_windowsServiceHelper.GetService(serviceIdentity) == null)
                {
                    throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
                }

                using (var svc = new ServiceController())
                {
                    // "." names the local computer.
                    svc.MachineName = ".";
                    svc.ServiceName = serviceIdentity;
                    // Start is skipped when the service is already running, so a repeated call
                    // only waits.
                    if (svc.Status != ServiceControllerStatus.Running)
                    {
                        svc.Start();
                    }

                    // Waits are capped at 60 seconds, so a request for 120 waits 60. WaitForStatus
                    // throws System.ServiceProcess.TimeoutException when the time runs out, and
                    // that exception is not an InvalidOperationException, so it passes the catch
                    // unlogged.
                    if (maxSecondsToWait > 60)
                    {
                        maxSecondsToWait = 60;
                    }

                    svc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, maxSecondsToWait));
                }
                return true;
            }
            catch (InvalidOperationException)
            {
                // The not-found check and ServiceController failures both end up here. They are
                // logged with the possibly capped wait and then rethrown.
                LogNotifier.Error(this, $"Could not start the service - {serviceIdentity} within {maxSecondsToWait} seconds.", null, nameof(StartService));
                throw;
            }
        }

        public async Task<bool> StartServiceAsync(string serviceIdentity, int maxSecondsToWait)
        {
            // Runs the blocking call on a thread-pool thread. ConfigureAwait(false) resumes
            // without the caller's context, and exceptions surface at the await.
            return await Task.Run(() =>
            {
                return StartService(serviceIdentity, maxSecondsToWait);

            }).ConfigureAwait(false);
        }

        public bool StopService(string serviceIdentity, int maxSecondsToWait)
        {
            try
            {
                if (!_windowsServiceHelper.IsElevated)
                {
                    throw new TypeAccessException("Windows Service Manager is required to run with elevated rights to access this functionality.");
                }

                if (_windowsServiceHelper.GetService(serviceIdentity) == null)
                {
                    throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
                }

                using (var svc = new ServiceController())
                {
                    svc.MachineName = ".";
                    svc.ServiceName = serviceIdentity;
                    // Mirrors StartService but targets Stopped: Stop is skipped when the service
                    // is already stopped, and the wait is capped the same way.
                    if (svc.Status != ServiceControllerStatus.Stopped)
                    {
                        svc.Stop();
                    }

                    if (maxSecondsToWait > 60)
                    {
                        maxSecondsToWait = 60;
                    }

                    svc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, maxSecondsToWait));
                }
                return true;
            }
            catch (InvalidOperationException)
            {
                LogNotifier.Error(this, $"Could not stop the service - {serviceIdentity} within {maxSecondsToWait} seconds.", null, nameof(StopService));
                throw;
            }
        }

        public async Task<bool> StopServiceAsync(string serviceIdentity, int maxSecondsToWait)
        {
            return await Task.Run(() =>
            {
                return StopService(serviceIdentity, maxSecondsToWait);

            }).ConfigureAwait(false);
        }

        public bool IsServiceDisabled(string serviceIdentity)
        {
            // A missing service throws through GetServiceStartMode instead of reporting false.
            return (GetServiceStartMode(serviceIdentity) == ServiceStartMode.Disabled);
        }

        public bool IsServiceRunning(string serviceIdentity)
        {
            if (_windowsServiceHelper.GetService(serviceIdentity) == null)
            {
                throw new InvalidOperationException("Service " + serviceIdentity + " is not found");
            }

            try
            {
                // A fresh controller reads the status at this moment, independent of the instance
                // held in Service.
                using (var service = new ServiceController(serviceIdentity))
                {
                    return service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (InvalidOperationException ie)
            {
                LogNotifier.Error(this, $"Exception getting service status - {ie.Message}", null, nameof(IsServiceRunning));
                throw;
            }
        }

        private static ServiceControllerStatus GetServiceControllerStatus(ServiceController service)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            return service.Status;
        }
    }
}
