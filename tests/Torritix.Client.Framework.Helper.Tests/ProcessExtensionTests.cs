namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Diagnostics;
    using Torritix.Client.Framework.Helper.Extensions;
    using Xunit;

    public class ProcessExtensionTests
    {
        [Fact]
        public void OwnerSidAndIdentity_OfNullProcess_Throw()
        {
            Assert.Throws<ArgumentNullException>(() => ((Process)null).OwnerSid());
            Assert.Throws<ArgumentNullException>(() => ((Process)null).WindowsIdentityProcess());
        }
    }
}
