/*
 * Drives WindowsServiceManager against FakeServiceHelper, which knows only the services in its
 * StartModes table; the constructor seeds that table with Spooler. Name-based calls on a service
 * the fake does not know are expected to throw InvalidOperationException. The fake logs each
 * setter call in Calls, so tests can assert the order of steps, such as setting Automatic before
 * the delayed-start flag. Start and stop require IsElevated. With it set, failures on a missing
 * service are expected to be traced as errors, which a temporary TraceListener captures.
 */
namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ServiceProcess;
    using System.Threading.Tasks;
    using Xunit;

    public class WindowsServiceManagerTests
    {
        private const string Missing = "NoSuchService";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh fake and its
        /// changes to StartModes or IsElevated don't reach others.
        /// </summary>
        private readonly FakeServiceHelper _helper = new FakeServiceHelper();
        private readonly WindowsServiceManager _manager;

        public WindowsServiceManagerTests()
        {
            // StartModes ignores case, so this entry also makes "spooler" known to Exists.
            _helper.StartModes["Spooler"] = ServiceStartMode.Manual;
            _manager = new WindowsServiceManager(_helper);
        }

        [Fact]
        public void Exists_AsksTheHelper()
        {
            Assert.True(_manager.Exists("spooler"));
            Assert.False(_manager.Exists(Missing));
        }

        [Fact]
        public void NameMethods_ForAMissingService_Throw()
        {
            Assert.Throws<InvalidOperationException>(() => _manager.GetServiceStartMode(Missing));
            Assert.Throws<InvalidOperationException>(() => _manager.SetServiceStartMode(Missing));
            Assert.Throws<InvalidOperationException>(() => _manager.DisableService(Missing));
            Assert.Throws<InvalidOperationException>(() => _manager.IsServiceDisabled(Missing));
            Assert.Throws<InvalidOperationException>(() => _manager.IsServiceRunning(Missing));
            // Calls logs only the two setters, so an empty log shows that no start mode or delayed
            // flag was written for the missing service.
            Assert.Empty(_helper.Calls);
        }

        [Fact]
        public void EnableAndDisable_SetTheStartMode()
        {
            Assert.True(_manager.DisableService("Spooler"));
            Assert.Equal(ServiceStartMode.Disabled, _helper.StartModes["Spooler"]);
            Assert.True(_manager.IsServiceDisabled("Spooler"));

            // EnableService ends at Automatic, not at the Manual that Spooler started with.
            Assert.True(_manager.EnableService("Spooler"));
            Assert.Equal(ServiceStartMode.Automatic, _manager.GetServiceStartMode("Spooler"));
            Assert.False(_manager.IsServiceDisabled("Spooler"));
        }

        /// <summary>
        /// Delayed start counts only when the mode is Automatic and the flag is set; the Manual row
        /// shows the flag alone is not enough.
        /// </summary>
        [Theory]
        [InlineData(ServiceStartMode.Automatic, true, true)]
        [InlineData(ServiceStartMode.Automatic, false, false)]
        [InlineData(ServiceStartMode.Manual, true, false)]
        public void GetDelayedAutomaticStart_NeedsAutomaticAndTheFlag(ServiceStartMode startMode, bool delayed, bool expected)
        {
            _helper.StartModes["Spooler"] = startMode;
            _helper.Delayed["Spooler"] = delayed;

            Assert.Equal(expected, _manager.GetDelayedAutomaticStart("Spooler"));
        }

        [Fact]
        public void SetDelayedAutomaticStart_SetsAutomaticFirstThenTheFlag()
        {
            _helper.StartModes["Spooler"] = ServiceStartMode.Disabled;

            _manager.SetDelayedAutomaticStart("Spooler", true);

            // The mode moves from Disabled to Automatic first and the flag follows, with no other
            // setter call in between.
            Assert.Equal(new[] { "SetServiceStartMode Spooler Automatic", "SetServiceDelayedStart Spooler True" }, _helper.Calls);
        }

        [Fact]
        public void StartAndStop_WhenNotElevated_Throw()
        {
            // IsElevated defaults to false in the fake, so both calls are expected to throw
            // TypeAccessException.
            Assert.Throws<TypeAccessException>(() => _manager.StartService("Spooler", 5));
            Assert.Throws<TypeAccessException>(() => _manager.StopService("Spooler", 5));
        }

        [Fact]
        public async Task StartAndStop_OfAMissingService_LogAnErrorAndThrow()
        {
            _helper.IsElevated = true;
            var listener = new CapturingListener();
            // Trace.Listeners is process-wide, so the listener is removed in finally even if an
            // assertion fails, which keeps it out of other tests.
            Trace.Listeners.Add(listener);
            try
            {
                Assert.Throws<InvalidOperationException>(() => _manager.StartService(Missing, 5));
                Assert.Throws<InvalidOperationException>(() => _manager.StopService(Missing, 5));
                await Assert.ThrowsAsync<InvalidOperationException>(() => _manager.StartServiceAsync(Missing, 5));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // Only the synchronous start and stop messages are checked; each must appear as a
            // captured line starting with "Error: " that names the method and the service.
            Assert.Contains(listener.Lines, line => line.StartsWith("Error: ") && line.Contains("StartService: Could not start the service - " + Missing));
            Assert.Contains(listener.Lines, line => line.StartsWith("Error: ") && line.Contains("StopService: Could not stop the service - " + Missing));
        }

        [Fact]
        public void Status_WithNoService_Throws()
        {
            // With no service selected, reading Status is expected to throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => _manager.Status);
        }

        /// <summary>
        /// Stands in for the Windows service control manager: knows the services in StartModes.
        /// </summary>
        private sealed class FakeServiceHelper : IWindowsServiceHelper
        {
            public Dictionary<string, ServiceStartMode> StartModes { get; } = new Dictionary<string, ServiceStartMode>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Unlike StartModes this table is case-sensitive, so tests write and read it with the
            /// same spelling.
            /// </summary>
            public Dictionary<string, bool> Delayed { get; } = new Dictionary<string, bool>();

            /// <summary>
            /// Each entry has the form "Method name value", which lets tests compare exact call
            /// sequences.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public bool IsElevated { get; set; }

            public ServiceController GetService(string serviceIdentity)
            {
                // Null for a null or unknown name, which the manager is expected to report as
                // InvalidOperationException.
                return serviceIdentity != null && StartModes.ContainsKey(serviceIdentity) ? new ServiceController(serviceIdentity) : null;
            }

            public ServiceStartMode GetServiceStartMode(string serviceName)
            {
                // Indexing throws KeyNotFoundException for unknown names; the missing-service
                // tests expect InvalidOperationException instead.
                return StartModes[serviceName];
            }

            public bool SetServiceStartMode(string serviceName, ServiceStartMode startMode = ServiceStartMode.Automatic)
            {
                Calls.Add($"SetServiceStartMode {serviceName} {startMode}");
                StartModes[serviceName] = startMode;
                return true;
            }

            public void SetServiceDelayedStart(string serviceName, bool autoDelayedStart)
            {
                Calls.Add($"SetServiceDelayedStart {serviceName} {autoDelayedStart}");
                Delayed[serviceName] = autoDelayedStart;
            }

            public bool GetDelayedAutomaticStart(string serviceName)
            {
                return Delayed[serviceName];
            }
        }

        private sealed class CapturingListener : TraceListener
        {
            public List<string> Lines { get; } = new List<string>();

            public override void Write(string message)
            {
                // Forwarding to WriteLine makes every written fragment its own entry in Lines.
                WriteLine(message);
            }

            public override void WriteLine(string message)
            {
                // The lock serialises additions in case tracing happens on more than one thread,
                // as it may with StartServiceAsync.
                lock (Lines)
                {
                    Lines.Add(message);
                }
            }
        }
    }
}
