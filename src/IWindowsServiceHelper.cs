namespace Torritix.Client.Framework.Helper
{
    using System.ServiceProcess;

    /// <summary>
    /// Pure Win32 service manipulation methods.
    /// </summary>
    internal interface IWindowsServiceHelper
    {
        /// <summary>
        /// Gets a value indicating whether cala is elevated or not.
        /// </summary>
        bool IsElevated { get; }

        /// <summary>
        /// Set the start mode of the service.
        /// </summary>
        /// <param name="serviceName">Service name.</param>
        /// <param name="startMode">Service startup mode.</param>
        /// <returns>True or False</returns>
        bool SetServiceStartMode(string serviceName, ServiceStartMode startMode = ServiceStartMode.Automatic);

        /// <summary>
        /// Get the service startup mode.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        /// <returns>Service startup mode.</returns>
        ServiceStartMode GetServiceStartMode(string serviceName);

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="serviceIdentity">Service name.</param>
        /// <returns>The service controller object of the windows service.</returns>
        ServiceController GetService(string serviceIdentity);

        /// <summary>
        /// Sets the service start mode to backgound mode.
        /// </summary>
        /// <param name="serviceName">The service name.</param>
        /// <param name="autoDelayedStart">Whether to start service in backgound.</param>
        void SetServiceDelayedStart(string serviceName, bool autoDelayedStart);

        /// <summary>
        /// GetDelayedAutomaticStart
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>boolean - indicates whether the automatic service is delayed or not</returns>
        bool GetDelayedAutomaticStart(string serviceName);
    }
}
