namespace Torritix.Client.Framework.Helper.Interop
{
    using System;

    /// <summary> Defines the specific and standard advance right.
    /// </summary>
    [Flags]
    public enum RightsFlags : uint
    {
        /// <summary>
        /// The standard rights required.
        /// </summary>
        StandardRightsRequired = 0xf0000,

        /// <summary>
        /// The standard read rights.
        /// </summary>
        StandardRightsRead = 0x00020000,
    }
}
