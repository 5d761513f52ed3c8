namespace Torritix.Client.Framework.Helper.Interop
{
    using System;

    /// <summary>
    ///  Determines access to the service.
    /// </summary>
    [Flags]
    public enum AccessTypeFlags
    {
        /// <summary>
        /// Required to call the QueryServiceConfig function to query the service configuration.
        /// </summary>
        ServiceQueryConfig = 0x00001,

        /// <summary>
        /// Required to call the ChangeServiceConfig function to change the service configuration.
        /// </summary>
        ServiceChangeConfig = 0x0002,

        /// <summary>
        /// Required to call the QueryServiceStatusEx function to ask the service control manager about the status of the service.
        /// Required to call the NotifyServiceStatusChange function to receive notification when a service changes status.
        /// </summary>
        ServiceQueryStatus = 0x0004,

        /// <summary>
        /// Required to call the EnumDependentServices function to enumerate all the services dependent on the service.
        /// </summary>
        ServiceEnumerateDependents = 0x0008,

        /// <summary>
        /// Required to call the StartService function to start the service.
        /// </summary>
        ServiceStart = 0x0010,

        /// <summary>
        /// Required to call the ControlService function to stop the service.
        /// </summary>
        ServiceStop = 0x0020,

        /// <summary>
        /// Required to call the ControlService function to pause or continue the service.
        /// </summary>
        ServicePauseContinue = 0x0040,

        /// <summary>
        /// Required to call the ControlService function to ask the service to report its status immediately.
        /// </summary>
        ServiceInterrogate = 0x00080,

        /// <summary>
        /// Required to call the ControlService function to specify a user-defined control code.
        /// </summary>
        ServiceUserDefinedControl = 0x00100,

        /// <summary>
        /// All flags.
        /// </summary>
        ServiceAllAccess = ((int)RightsFlags.StandardRightsRequired |
                      ServiceQueryConfig |
                      ServiceChangeConfig |
                      ServiceQueryStatus |
                      ServiceEnumerateDependents |
                      ServiceStart |
                      ServiceStop |
                      ServicePauseContinue |
                      ServiceInterrogate |
                      ServiceUserDefinedControl)
    }
}
