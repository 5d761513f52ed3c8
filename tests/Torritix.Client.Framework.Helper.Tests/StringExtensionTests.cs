/*
 * Exercises the string helpers: camel-casing, splitting a registry path into hive and subkey, hex
 * encoding both ways, and converting to and from SecureString and comparing two of them. Each
 * group except camel-casing has a case where a null receiver raises ArgumentNullException;
 * camel-casing passes null through as null.
 */
namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.Security;
    using Microsoft.Win32;
    using Torritix.Client.Framework.Helper.Extensions;
    using Xunit;

    public class StringExtensionTests
    {
        /// <summary>
        /// Underscores and spaces act as separators: "MY_value name" gives "myValueName", so the
        /// first word is lower-cased whole and each later word starts with a capital. Input made
        /// only of separators ends up empty.
        /// </summary>
        [Theory]
        [InlineData("MY_value name", "myValueName")]
        [InlineData("value", "value")]
        [InlineData(null, null)]
        [InlineData("", "")]
        [InlineData("__", "")]
        [InlineData(" _ ", "")]
        public void ToCamelCase_GivesCamelCase(string value, string expected)
        {
            Assert.Equal(expected, value.ToCamelCase());
        }

        /// <summary>
        /// Short and long hive names are both accepted in any letter case, and the subkey is
        /// everything after the first backslash.
        /// </summary>
        [Theory]
        [InlineData("HKLM\\Software\\X", RegistryHive.LocalMachine, "Software\\X")]
        [InlineData("hkey_local_machine\\Software", RegistryHive.LocalMachine, "Software")]
        [InlineData("HKCU\\Console", RegistryHive.CurrentUser, "Console")]
        [InlineData("HKEY_CURRENT_USER\\Console", RegistryHive.CurrentUser, "Console")]
        [InlineData("hku\\.DEFAULT", RegistryHive.Users, ".DEFAULT")]
        [InlineData("HKEY_USERS\\.DEFAULT", RegistryHive.Users, ".DEFAULT")]
        [InlineData("HkCr\\.txt", RegistryHive.ClassesRoot, ".txt")]
        [InlineData("HKEY_CLASSES_ROOT\\.txt", RegistryHive.ClassesRoot, ".txt")]
        [InlineData("HKXX\\Software", RegistryHive.PerformanceData, "Software")]
        [InlineData("HKLM", RegistryHive.PerformanceData, "")]
        public void ParseRegistryPath_SetsHiveAndReturnsSubkey(string path, RegistryHive expectedHive, string expectedSubkey)
        {
            // Starting from PerformanceData lets the last two rows show when the hive is left
            // alone. For the unknown prefix HKXX the text after the backslash is still returned.
            // For a bare "HKLM" with no backslash the hive is not set and the subkey is empty.
            RegistryHive hive = RegistryHive.PerformanceData;

            string subkey = path.ParseRegistryPath(ref hive);

            Assert.Equal(expectedSubkey, subkey);
            Assert.Equal(expectedHive, hive);
        }

        [Fact]
        public void ParseRegistryPath_OnNull_Throws()
        {
            RegistryHive hive = RegistryHive.LocalMachine;

            Assert.Throws<ArgumentNullException>(() => ((string)null).ParseRegistryPath(ref hive));
        }

        [Fact]
        public void HexString_RoundTripsInUpperCaseWithoutDashes()
        {
            // 0x0A checks that a small byte is padded to two characters, "0A".
            var bytes = new byte[] { 0x21, 0xF6, 0x0A };

            string hex = StringExtension.BytesToHexString(bytes);

            Assert.Equal("21F60A", hex);
            Assert.Equal(bytes, hex.HexStringToBytes());
            // Lower-case input decodes to the same bytes, so parsing ignores letter case.
            Assert.Equal(bytes, "21f60a".HexStringToBytes());
        }

        [Fact]
        public void HexStringToBytes_RejectsOddLengthAndNull()
        {
            // Three characters cannot form whole bytes, so the odd length is rejected instead of
            // giving a partial result.
            Assert.Throws<ArgumentException>(() => "21F".HexStringToBytes());
            Assert.Throws<ArgumentNullException>(() => ((string)null).HexStringToBytes());
        }

        [Fact]
        public void ConvertToSecureString_GivesReadOnlyCopyThatReadsBack()
        {
            using (SecureString secure = "pa$$w0rd".ConvertToSecureString())
            {
                // The result is expected to be read-only, and Length counts characters: eight for
                // "pa$$w0rd".
                Assert.True(secure.IsReadOnly());
                Assert.Equal(8, secure.Length);
                Assert.Equal("pa$$w0rd", secure.ConvertToUnsecureString());
            }
        }

        [Fact]
        public void SecureStringConversions_OnNull_Throw()
        {
            Assert.Throws<ArgumentNullException>(() => ((string)null).ConvertToSecureString());
            Assert.Throws<ArgumentNullException>(() => ((SecureString)null).ConvertToUnsecureString());
        }

        [Theory]
        [InlineData("secret", "secret", true)]
        [InlineData("", "", true)]
        [InlineData("secret", "secreT", false)]
        [InlineData("secret", "secrets", false)]
        [InlineData("secret", null, false)]
        public void IsSecureStringsEqual_ComparesContent(string first, string second, bool expected)
        {
            using (SecureString secure1 = first.ConvertToSecureString())
            using (SecureString secure2 = second?.ConvertToSecureString())
            {
                Assert.Equal(expected, secure1.IsSecureStringsEqual(secure2));
            }
        }

        [Fact]
        public void IsSecureStringsEqual_OnNullFirst_Throws()
        {
            using (SecureString secure = "secret".ConvertToSecureString())
            {
                Assert.Throws<ArgumentNullException>(() => ((SecureString)null).IsSecureStringsEqual(secure));
            }
        }
    }
}
