/*
 * Turns a stream into a byte array, copying a MemoryStream's buffer directly and otherwise
 * draining the stream into a temporary MemoryStream.
 */
namespace Torritix.Client.Framework.Helper.Extensions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    /// <summary>
    /// The Stream class extensions.
    /// </summary>
    public static class StreamExtension
    {
        /// <summary>
        /// Converts the stream to a byteray.
        /// </summary>
        /// <returns>An array of byte.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Checking arguments in the method")]
        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("Stream object is null.");
            }

            // MemoryStream.ToArray returns the whole contents whatever the current Position, so an
            // already-read memory stream still yields every byte.
            MemoryStream memoryStream = stream as MemoryStream;
            if (memoryStream != null)
            {
                return memoryStream.ToArray();
            }

            using (MemoryStream copyStream = new MemoryStream())
            {
                // CopyTo reads only from the current position to the end, so bytes consumed
                // earlier are left out.
                stream.CopyTo(copyStream);
                return copyStream.ToArray();
            }
        }
    }
}
