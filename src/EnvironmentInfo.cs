/*
 * Reports the local host name, the user's domain name and whether the current process runs as an
 * administrator, reading each from the system on every call. The two name properties log a failure
 * and fall back to an Environment value instead of throwing.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using Torritix.Client.Framework.Helper.Logging;

namespace Torritix.Client.Framework.Helper
{
    public static class EnvironmentInfo
    {
        public static string HostName
        {
            get
            {
                try
                {
                    return Dns.GetHostName();
                }
                catch (SocketException socketException)
                {
                    // A failed DNS lookup is logged, and the NetBIOS machine name from Environment
                    // is returned instead.
                    LogNotifier.Exception(null, socketException, nameof(HostName));
                    return Environment.MachineName;
                }
            }
        }

        public static string DomainName
        {
            get
            {
                string domainName;
                try
                {
                    // USERDNSDOMAIN holds the DNS form of the logon domain. When it is unset or
                    // blank, the NetBIOS-style UserDomainName is used.
                    domainName = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
                    if (string.IsNullOrWhiteSpace(domainName))
                    {
                        domainName = Environment.UserDomainName;
                    }
                }
                catch (Exception ex)
                {
                    LogNotifier.Exception(null, ex, nameof(DomainName));
                    domainName = Environment.UserDomainName;
                }

                return domainName;
            }
        }

        public static bool HasAdminPrivileges()
        {
            // Under UAC a non-elevated process carries a filtered token that is not in the
            // Administrators role, so this reports false until the process is elevated.
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
