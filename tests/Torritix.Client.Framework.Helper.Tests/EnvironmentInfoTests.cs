namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Net;
    using Xunit;

    public class EnvironmentInfoTests
    {
        [Fact]
        public void HostName_IsTheDnsHostName()
        {
            Assert.Equal(Dns.GetHostName(), EnvironmentInfo.HostName);
        }

        [Fact]
        public void DomainName_TakesUserDnsDomainAndFallsBackWhenBlank()
        {
            string saved = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
            try
            {
                Environment.SetEnvironmentVariable("USERDNSDOMAIN", "corp.example");
                Assert.Equal("corp.example", EnvironmentInfo.DomainName);

                Environment.SetEnvironmentVariable("USERDNSDOMAIN", " ");
                Assert.Equal(Environment.UserDomainName, EnvironmentInfo.DomainName);
            }
            finally
            {
                Environment.SetEnvironmentVariable("USERDNSDOMAIN", saved);
            }
        }
    }
}
