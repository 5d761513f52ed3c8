namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using Xunit;

    public class NameTranslatorTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void ToDistinguishName_OfNoUpn_ReturnsEmpty(string upnName)
        {
            Assert.Equal(string.Empty, NameTranslator.ToDistinguishName(upnName));
        }

        [Theory]
        [InlineData(" ", "corp.example", "user")]
        [InlineData("alice", null, "domain")]
        [InlineData("alice", "", "domain")]
        public void ToDistinguishName_OfBlankUserOrDomain_Throws(string user, string domain, string expectedParameter)
        {
            var exception = Assert.Throws<ArgumentNullException>(() => NameTranslator.ToDistinguishName(user, domain));

            Assert.Equal(expectedParameter, exception.ParamName);
        }
    }
}
