namespace Example
{
    using System;
    using System.Diagnostics;
    using Torritix.Client.Framework.Helper;

    /// <summary>
    /// Shows the library at work: Example.exe [user name] [service name].
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // LogNotifier writes through Trace, so this shows its entries.
            Trace.Listeners.Add(new ConsoleTraceListener());

            ServicePointManagerSecurityProtocol.UseDefault();
            Console.WriteLine("TLS protocols: " + ServicePointManagerSecurityProtocol.Current);
            Console.WriteLine("Host: " + EnvironmentInfo.HostName);
            Console.WriteLine("Domain: " + EnvironmentInfo.DomainName);
            Console.WriteLine("Administrator: " + EnvironmentInfo.HasAdminPrivileges());

            if (args.Length > 0)
            {
                Console.WriteLine("SID of " + args[0] + ": " + NameToSid.Sid(args[0]));
                Console.WriteLine("DN of " + args[0] + ": " + NameTranslator.ToDistinguishName(args[0]));
            }

            if (args.Length > 1)
            {
                // The service controller needs Windows.
                var manager = new WindowsServiceManager();
                Console.WriteLine(args[1] + " running: " + manager.IsServiceRunning(args[1]));
                Console.WriteLine(args[1] + " start mode: " + manager.GetServiceStartMode(args[1]));
            }
        }
    }
}
