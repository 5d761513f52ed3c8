namespace Torritix.Client.Framework.Helper.Interop
{
    /// <summary>
    /// The constant class
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The service no change constant .
        /// </summary>
        public const int ServiceNoChange = -1;

        /// <summary>
        /// The standard rights required constant.
        /// </summary>
        public const uint StandardRightsRequired = 0xF0000;

        /// <summary>
        /// Windows NT and later: Required to connect to the service control manager.
        /// </summary>
        public const uint ScManagerConnect = 0x00001;

        /// <summary>
        /// Windows NT and later: Required to call the CreateService function to create a service object and add it to the database.
        /// </summary>
        public const uint ScManagerCreateService = 0x0002;

        /// <summary>
        /// Windows NT and later: Required to call the EnumServicesStatusEx function to list the services that are in the database.
        /// </summary>
        public const uint ScManagerEnumerateService = 0x0004;

        /// <summary>
        /// Windows NT and later: Required to call the LockServiceDatabase function to acquire a lock on the database.
        /// </summary>
        public const uint ScManagerLock = 0x0008;

        /// <summary>
        /// Windows NT and later: Required to call the QueryServiceLockStatus function to retrieve the lock status information for the database.
        /// </summary>
        public const uint ScManagerQueryLockStatus = 0x00010;

        /// <summary>
        /// Windows Server 2003 and Windows XP:  Required to call the NotifyBootConfigStatus function.
        /// </summary>
        public const uint ScManagerModifyBootConfig = 0x00020;

        /// <summary>
        /// Includes STANDARD_RIGHTS_REQUIRED, in addition to all access rights in this table.
        /// </summary>
        public const uint ScManagerAllAccess = StandardRightsRequired |
                                               ScManagerConnect |
                                               ScManagerLock |
                                               ScManagerQueryLockStatus |
                                               ScManagerEnumerateService |
                                               ScManagerCreateService |
                                               ScManagerModifyBootConfig;
    }
}
