namespace Torritix.Client.Framework.Helper.Tests
{
    using Xunit;

    /// <summary>
    /// NameToSid and Name2Sid read the same IdentityStore keys, so they share this class and its
    /// registry entries.
    /// </summary>
    [Collection(LocalMachineCollection.Name)]
    public class NameToSidTests : IClassFixture<NameToSidTests.IdentityStoreEntries>
    {
        private const string AliceSid = "S-1-5-21-1000-2000-3000-1101";
        private const string BobSid = "S-1-5-21-1000-2000-3000-1102";

        [Theory]
        [InlineData(false, "ALICE@corp.example", AliceSid)]
        [InlineData(true, "ALICE@corp.example", AliceSid)]
        [InlineData(false, "Bob.Smith@CORP.example", BobSid)]
        [InlineData(true, "Bob.Smith@CORP.example", BobSid)]
        [InlineData(false, "corp\\BOB", BobSid)]
        [InlineData(true, "corp\\BOB", BobSid)]
        [InlineData(false, "carol@corp.example", "")]
        [InlineData(true, "carol@corp.example", "")]
        [InlineData(false, " ", "")]
        [InlineData(true, null, "")]
        public void Sid_FindsTheCachedUser(bool useName2Sid, string userName, string expectedSid)
        {
            string sid = useName2Sid ? Name2Sid.Sid(userName) : NameToSid.Sid(userName);

            Assert.Equal(expectedSid, sid);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Sid_WhenTheRegistryReadThrows_ReturnsEmpty(bool useName2Sid)
        {
            using (var entries = new LocalMachineEntries())
            {
                // A Sid longer than a key name may be makes the IdentityCache lookup throw.
                entries.Write("SOFTWARE\\Microsoft\\IdentityStore\\LogonCache\\{OtherProducer}\\Name2Sid\\dave", "IdentityName", "dave@corp.example", "Sid", "S-1-5-21-" + new string('1', 300));

                Assert.Equal(string.Empty, useName2Sid ? Name2Sid.Sid("carol@corp.example") : NameToSid.Sid("carol@corp.example"));
            }
        }

        /// <summary>
        /// A logon cache with two users, the second findable only by its cached UserName or
        /// SAMName.
        /// </summary>
        public sealed class IdentityStoreEntries : LocalMachineEntries
        {
            public IdentityStoreEntries()
            {
                const string IdentityStore = "SOFTWARE\\Microsoft\\IdentityStore";
                Write(IdentityStore + "\\LogonCache\\{TestProducer}\\Name2Sid\\alice", "IdentityName", "alice@corp.example", "Sid", AliceSid);
                Write(IdentityStore + "\\LogonCache\\{TestProducer}\\Name2Sid\\bob", "IdentityName", "robert@corp.example", "Sid", BobSid);
                Write(IdentityStore + "\\Cache\\" + BobSid + "\\IdentityCache\\" + BobSid, "UserName", "bob.smith@corp.example", "SAMName", "CORP\\bob");
            }
        }
    }
}
