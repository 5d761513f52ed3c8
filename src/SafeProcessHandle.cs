/*
 * Owns a Win32 process handle and closes it with CloseHandle when released. Zero and -1 count as
 * invalid, so those values are never closed.
 */
using Microsoft.Win32.SafeHandles;
using Torritix.Client.Framework.Helper.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;

namespace Torritix.Client.Framework.Helper
{
    [SuppressUnmanagedCodeSecurity]
    [ExcludeFromCodeCoverage]
    public sealed class SafeProcessHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Holds zero, which the base class treats as invalid, so this shared instance never calls
        /// ReleaseHandle.
        /// </summary>
        internal static SafeProcessHandle InvalidHandle = new SafeProcessHandle(IntPtr.Zero);

        internal SafeProcessHandle() : base(true)
        {
        }

        internal SafeProcessHandle(IntPtr handle) : base(true)
        {
            this.SetHandle(handle);
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public SafeProcessHandle(IntPtr existingHandle, bool ownsHandle) : base(ownsHandle)
        {
            this.SetHandle(existingHandle);
        }

        /// <summary>
        /// Writes the raw handle field directly, bypassing SetHandle.
        /// </summary>
        internal void InitialSetHandle(IntPtr h)
        {
            this.handle = h;
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(this.handle);
        }
    }
}
