/*
 * Checks the null and blank guards. Each throws with the given parameter name. When the custom
 * message is null or whitespace, a default of the form "<name> cannot be null" or "<name> cannot
 * be empty" is used instead.
 */
namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using Xunit;

    public class ValidationUtilsTests
    {
        [Theory]
        [InlineData(null, "value cannot be null")]
        [InlineData("  ", "value cannot be null")]
        [InlineData("Value is missing.", "Value is missing.")]
        public void ThrowIfArgumentNull_OnNull_ThrowsWithParameterNameAndMessage(string customMessage, string expectedMessage)
        {
            object value = null;

            var exception = Assert.Throws<ArgumentNullException>(() => value.ThrowIfArgumentNull("value", customMessage));

            Assert.Equal("value", exception.ParamName);
            // StartsWith rather than Equal because ArgumentNullException's Message appends the
            // parameter name after the text.
            Assert.StartsWith(expectedMessage, exception.Message);
        }

        [Fact]
        public void ThrowIfArgumentNull_OnObject_DoesNotThrow()
        {
            new object().ThrowIfArgumentNull("value");
        }

        [Fact]
        public void ThrowIfNullOrEmptyString_OnNull_ThrowsArgumentNullException()
        {
            var exception = Assert.Throws<ArgumentNullException>(() => ((string)null).ThrowIfNullOrEmptyString("name"));

            Assert.Equal("name", exception.ParamName);
        }

        [Theory]
        [InlineData("", null, "name cannot be empty")]
        [InlineData(" \t", null, "name cannot be empty")]
        [InlineData("", "Name is empty.", "Name is empty.")]
        public void ThrowIfNullOrEmptyString_OnBlank_ThrowsArgumentException(string value, string customMessage, string expectedMessage)
        {
            // Assert.Throws matches the exact type, so blank input must throw plain
            // ArgumentException and not its ArgumentNullException subclass.
            var exception = Assert.Throws<ArgumentException>(() => value.ThrowIfNullOrEmptyString("name", customMessage));

            // An exact match means this Message carries no parameter-name suffix.
            Assert.Equal(expectedMessage, exception.Message);
        }
    }
}
