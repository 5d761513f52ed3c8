/*
 * Owns a user token handle and closes it through CloseHandle on release, unless it was created
 * with ownsHandle set to false. Zero and -1 are treated as invalid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Helper.Interop;
using Microsoft.Win32.SafeHandles;

namespace Torritix.Client.Framework.Helper
{
    [ExcludeFromCodeCoverage]
    public class SafeUserTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeUserTokenHandle()
            : base(true)
        {
        }

        public SafeUserTokenHandle(IntPtr existingHandle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(existingHandle);
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(this.handle);
        }
    }
}
