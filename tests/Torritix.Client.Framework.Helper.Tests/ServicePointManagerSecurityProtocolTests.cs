namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using Xunit;

    /// <summary>
    /// The protocol set is process-wide, so all its tests stay in this one class, which xunit
    /// never runs in parallel with itself.
    /// </summary>
    public class ServicePointManagerSecurityProtocolTests
    {
        [Fact]
        public void Set_DropsRestrictedProtocolsAndAppliesTheRest()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls | SecurityProtocolType.Tls12);

            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
        }

        [Fact]
        public void SetAndAdd_OfRestrictedProtocolsOnly_ChangeNothingOrThrow()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls12);

            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls11);
            ServicePointManagerSecurityProtocol.Add(SecurityProtocolType.Tls | SecurityProtocolType.Ssl3);

            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
            Assert.Throws<InvalidEnumArgumentException>(() => ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls11, true));
            Assert.Throws<InvalidEnumArgumentException>(() => ServicePointManagerSecurityProtocol.Add(SecurityProtocolType.Tls, true));
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
        }

        [Fact]
        public void Add_AddsOnlyApprovedProtocols()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls12);

            ServicePointManagerSecurityProtocol.Add(SecurityProtocolType.Tls | SecurityProtocolType.Tls13);

            Assert.Equal(SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13, ServicePointManagerSecurityProtocol.Current);
        }

        [Fact]
        public void Remove_ThatLeavesNone_KeepsTheSetOrThrows()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13);

            ServicePointManagerSecurityProtocol.Remove(SecurityProtocolType.Tls12);
            Assert.Equal(SecurityProtocolType.Tls13, ServicePointManagerSecurityProtocol.Current);

            ServicePointManagerSecurityProtocol.Remove(SecurityProtocolType.Tls13);
            Assert.Equal(SecurityProtocolType.Tls13, ServicePointManagerSecurityProtocol.Current);
            Assert.Throws<InvalidOperationException>(() => ServicePointManagerSecurityProtocol.Remove(SecurityProtocolType.Tls13, true));
        }

        [Fact]
        public void UseDefault_GivesTls12AndKeepsExistingOnlyWhenAsked()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls13);
            ServicePointManagerSecurityProtocol.UseDefault();
            Assert.Equal(SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13, ServicePointManagerSecurityProtocol.Current);

            ServicePointManagerSecurityProtocol.UseDefault(false);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
        }

        [Fact]
        public void HasNewer_TellsWhetherANewerProtocolIsMissing()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls12);

            Assert.True(ServicePointManagerSecurityProtocol.HasNewer(SecurityProtocolType.Tls13));
            Assert.False(ServicePointManagerSecurityProtocol.HasNewer(SecurityProtocolType.Tls12));
            Assert.False(ServicePointManagerSecurityProtocol.HasNewer(SecurityProtocolType.Tls11));
        }

        [Fact]
        public void Reset_StoresTheFilteredValue()
        {
            ServicePointManagerSecurityProtocol.Reset(SecurityProtocolType.Tls | SecurityProtocolType.Tls13);
            Assert.Equal(SecurityProtocolType.Tls13, ServicePointManagerSecurityProtocol.Current);

            ServicePointManagerSecurityProtocol.Reset(SecurityProtocolType.Tls11);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
        }

        [Fact]
        public void Current_ReplacesADirectWrite()
        {
            ServicePointManagerSecurityProtocol.Set(SecurityProtocolType.Tls12);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;

            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManagerSecurityProtocol.Current);
            Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol);
        }
    }
}
