namespace Torritix.Client.Framework.Helper
{
    using System.ServiceProcess;

    /// <summary>
    /// Wrapper interface around the Windows Service Controller.
    /// </summary>
    public interface IWindowsServiceManager : IServiceManager
    {
        /// <summary>
        /// Gets or sets the windows service object.
        /// </summary>
        ServiceController Service { get; set; }

        /// <summary>
        /// Gets the status of the service.
        /// </summary>
        ServiceControllerStatus Status { get; }

        /// <summary>
        /// Gets or Sets the start mode of the service.
        /// </summary>
        ServiceStartMode StartMode { get; set; }

        /// <summary>
        /// Gets the service start mode.
        /// </summary>
        /// <param name="serviceIdentity">The service name.</param>
        /// <returns>ServiceStartMode enum value.</returns>
        ServiceStartMode GetServiceStartMode(string serviceIdentity);

        /// <summary>
        /// Set the start mode of the service.
        /// </summary>
        /// <param name="serviceIdentity">Service name.</param>
        /// <param name="serviceStartMode">Service startup mode.</param>
        /// <returns>True or False</returns>
        bool SetServiceStartMode(string serviceIdentity, ServiceStartMode serviceStartMode = ServiceStartMode.Automatic);

        /// <summary>
        /// Gets or Sets the delayed auto start mode for the service.
        /// </summary>
        bool DelayedAutoStart { get; set; }
    }
}
