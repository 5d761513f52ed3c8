namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Security.Principal;
    using Xunit;

    [Collection(LocalMachineCollection.Name)]
    public class InteractiveUserTests
    {
        [Fact]
        public void Constructor_OnNullSid_Throws()
        {
            var exception = Assert.Throws<ArgumentNullException>(() => new InteractiveUser((SecurityIdentifier)null));

            Assert.Equal("userSid", exception.ParamName);
            Assert.StartsWith("User Sid is null.", exception.Message);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FindCurrent_WithNoExplorerOfTheLastLoggedOnUser_ReturnsNull(bool logonUIKeyExists)
        {
            using (var entries = new LocalMachineEntries())
            {
                if (logonUIKeyExists)
                {
                    entries.Write("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\LogonUI", "LastLoggedOnUserSID", "S-1-5-21-1000-2000-3000-1101");
                }

                Assert.Null(InteractiveUser.FindCurrent());
            }
        }

        [Fact]
        public void FindOne_WithNoExplorer_ReturnsNull()
        {
            Assert.Null(InteractiveUser.FindOne());
        }
    }
}
