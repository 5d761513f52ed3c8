namespace Torritix.Client.Framework.Helper.Extensions
{
    using Torritix.Client.Framework.Helper.Interop;
    using System;
    using System.Diagnostics;
    using System.Security.Principal;

    /// <summary>
    /// The Process class extensions.
    /// </summary>
    public static class ProcessExtension
    {
        /// <summary>
        /// Get the SID of Process owner.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <returns>The SID of Process owner.</returns>
        /// <exception cref="ArgumentNullException">Thrown when process object reference is null.</exception>
        public static string OwnerSid(this Process process)
        {
            if (process == null)
            {
                throw new ArgumentNullException("Process object reference is null.");
            }

            // A null identity or null user yields a null SID string rather than an exception.
            using (WindowsIdentity processOwner = process.WindowsIdentityProcess())
            {
                return processOwner?.User?.ToString();
            }
        }

        /// <summary>
        /// Get Process WindowsIdentity.
        /// Caller is expected to check validate the parameters passed for process.
        /// The process handle requires TOKEN_DUPLICATE | TOKEN_IMPERSONATE | QUERY permission.
        /// Caller is responsible for disposing the object returned by this method.
        /// </summary>
        /// <param name="process">Windows process to find the owner for.</param>
        /// <returns>Windows idenity object that represents owner of process.</returns>
        /// <exception cref="ArgumentNullException">Thrown when process object reference is null.</exception>
        public static WindowsIdentity WindowsIdentityProcess(this Process process)
        {
            WindowsIdentity processOwner = null;

            if (process == null)
            {
                throw new ArgumentNullException("Process object reference is null.");
            }

            // OpenProcessToken needs a handle with query rights on the target process, and
            // process.Handle throws if the process has exited or access is denied.
            if (NativeMethods.OpenProcessToken(process.Handle, (TokenAccessFlags.TokenDuplicate | TokenAccessFlags.TokenImpersonate | TokenAccessFlags.TokenQuery), out var intPtrProcessToken))
            {
                try
                {
                    // The wrapper is created with ownsHandle false, so disposing it never closes
                    // the token; the finally block is what closes it.
                    using (var accessToken = new SafeUserTokenHandle(intPtrProcessToken, false))
                    {
                        bool safeHandleAddRef = false;
                        // Taking a reference keeps the handle from being released while
                        // WindowsIdentity reads it; when no reference is taken the method returns
                        // null.
                        accessToken.DangerousAddRef(ref safeHandleAddRef);
                        if (safeHandleAddRef)
                        {
                            // WindowsIdentity duplicates the token, so the identity stays valid
                            // after the raw handle is closed below.
                            processOwner = new WindowsIdentity(accessToken.DangerousGetHandle());
                            accessToken.DangerousRelease();
                        }
                    }
                }
                finally
                {
                    if (intPtrProcessToken != IntPtr.Zero)
                    {
                        NativeMethods.CloseHandle(intPtrProcessToken);
                    }
                }
            }

            return processOwner;
        }
    }
}
