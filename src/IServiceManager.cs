namespace Torritix.Client.Framework.Helper
{
    using System.Threading.Tasks;

    /// <summary>
    /// The service manager interface.
    /// </summary>
    public interface IServiceManager
    {
        /// <summary>
        /// Check if the service exists.
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <returns>True or false.</returns>
        bool Exists(string serviceIdentity);

        /// <summary>
        /// Set service startup to Delayed.
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <returns>True or False.</returns>
        bool EnableService(string serviceIdentity);

        /// <summary>
        /// Disable service.
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <returns>True or False.</returns>
        bool DisableService(string serviceIdentity);

        /// <summary>
        /// Start the service
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <param name="maxSecondsToWait">Maximum amount of time to wait for service to start, in milli seconds.</param>
        /// <returns>True or False.</returns>
        bool StartService(string serviceIdentity, int maxSecondsToWait);

        /// <summary>
        /// Start the service asynchronously.
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <param name="maxSecondsToWait">Maximum amount of time to wait for service to start, in milli seconds.</param>
        /// <returns>True or False.</returns>
        Task<bool> StartServiceAsync(string serviceIdentity, int maxSecondsToWait);

        /// <summary>
        /// Stop the service
        /// </summary>
        /// <param name="serviceIdentity">The service Name</param>
        /// <param name="maxSecondsToWait">Maximum amount of time to wait for service to stop, in milli seconds.</param>
        /// <returns>True or False.</returns>
        bool StopService(string serviceIdentity, int maxSecondsToWait);

        /// <summary>
        /// Stop the service.
        /// </summary>
        /// <param name="serviceIdentity">Name of the service to be stopped.</param>
        /// <param name="maxSecondsToWait">Maximum amount of time to wait for service to stop, in milli seconds.</param>
        /// <returns>True or False</returns>
        Task<bool> StopServiceAsync(string serviceIdentity, int maxSecondsToWait);

        /// <summary>
        /// Check if service is disabled or not.
        /// </summary>
        /// <param name="serviceIdentity">Service name.</param>
        /// <returns>True or false</returns>
        bool IsServiceDisabled(string serviceIdentity);

        /// <summary>
        /// Check if service is currently running.
        /// </summary>
        /// <param name="serviceIdentity">Service name.</param>
        /// <returns>True or False.</returns>
        bool IsServiceRunning(string serviceIdentity);
    }
}
