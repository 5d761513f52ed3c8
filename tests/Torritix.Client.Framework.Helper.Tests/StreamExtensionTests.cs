/*
 * Checks the stream-to-bytes conversion. A MemoryStream is expected back whole whatever its
 * position, any other stream only from its current position on, and a null stream raises
 * ArgumentNullException.
 */
namespace Torritix.Client.Framework.Helper.Tests
{
    using System;
    using System.IO;
    using Torritix.Client.Framework.Helper.Extensions;
    using Xunit;

    public class StreamExtensionTests
    {
        [Fact]
        public void ToByteArray_CopiesMemoryStreamWholeWhateverItsPosition()
        {
            var stream = new MemoryStream(new byte[] { 1, 2, 3, 4 });
            // Position 2 would skip bytes 1 and 2 if copying started here, yet the expected result
            // still holds all four.
            stream.Position = 2;

            Assert.Equal(new byte[] { 1, 2, 3, 4 }, stream.ToByteArray());
        }

        [Fact]
        public void ToByteArray_CopiesOtherStreamFromItsPosition()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4 });
                using (var stream = File.OpenRead(path))
                {
                    // From position 1 of the four-byte file, only the first byte, 1, is dropped.
                    stream.Position = 1;

                    Assert.Equal(new byte[] { 2, 3, 4 }, stream.ToByteArray());
                }
            }
            finally
            {
                // Deleting in finally removes the temp file even when the assertion fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void ToByteArray_OnNull_Throws()
        {
            Assert.Throws<ArgumentNullException>(() => ((Stream)null).ToByteArray());
        }
    }
}
