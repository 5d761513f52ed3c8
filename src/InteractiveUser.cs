/*
 * Wraps the WindowsIdentity of a logged-on user and offers three ways to pick that user from the
 * running explorer processes. FindCurrent takes the one owned by the SID the logon UI last
 * recorded, FindActive the one in the first active WTS session, and FindOne the first one found.
 * The finders dispose the Process objects they enumerate and return null when nothing qualifies. A
 * returned instance owns its identity, so the caller disposes it, after which Sid throws
 * ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using Torritix.Client.Framework.Helper.Interop;
using Torritix.Client.Framework.Helper.Logging;
using Torritix.Client.Framework.Helper.Extensions;
using Microsoft.Win32;

namespace Torritix.Client.Framework.Helper
{
    public class InteractiveUser : IDisposable
    {
        /// <summary>
        /// Owned by this instance and disposed together with it.
        /// </summary>
        private readonly WindowsIdentity _identity;

        private bool IsDisposed { get; set; }

        /// <summary>
        /// Translate throws IdentityNotMappedException when the SID has no account. Otherwise the
        /// identity is built from the translated account name.
        /// </summary>
        public InteractiveUser(SecurityIdentifier userSid)
        {
            userSid.ThrowIfArgumentNull("userSid", "User Sid is null.");

            var user = (NTAccount)userSid.Translate(typeof(NTAccount));
            _identity = new WindowsIdentity(user.Value);
        }

        /// <summary>
        /// The identity comes from the process through the WindowsIdentityProcess extension. The
        /// Process stays owned by the caller, and the finders dispose it afterwards.
        /// </summary>
        protected InteractiveUser(Process process)
        {
            if (process == null)
            {
                throw new ArgumentNullException("Process object reference is null.");
            }

            _identity = process.WindowsIdentityProcess();
        }

        public WindowsIdentity Identity
        {
            get { return _identity; }
        }

        public static InteractiveUser FindCurrent()
        {
            InteractiveUser iuser = null;

            string idOfLoggedOnUser = string.Empty;

            // The Registry64 view reads the 64-bit hive even from a 32-bit process, where SOFTWARE
            // keys would otherwise be redirected.
            using (var syshkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (var key = syshkey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\LogonUI", false))
                {
                    // A missing key leaves the SID empty, so no process matches.
                    idOfLoggedOnUser = (string)key?.GetValue("LastLoggedOnUserSID", string.Empty) ?? string.Empty;
                }
            }

            // Each explorer owner SID is compared with the registry SID, ignoring case, and the
            // first match becomes the result. Null-reference, disposed-object and Win32 errors
            // from a process are logged, and the loop moves on to the next process.
            foreach (Process process in Process.GetProcessesByName("explorer"))
            {
                string sid = string.Empty;
                try
                {
                    // After a match, the remaining processes are only disposed, in the finally block.
                    if (iuser != null)
                    {
                        continue;
                    }

                    sid = process.OwnerSid();

                    if (string.Compare(idOfLoggedOnUser, sid, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        iuser = new InteractiveUser(process);
                        LogNotifier.Trace(null, "Found User: " + iuser.Sid, null, nameof(FindCurrent));
                    }
                }
                catch (NullReferenceException refException)
                {
                    LogNotifier.Exception(null, refException, nameof(FindCurrent));
                }
                catch (ObjectDisposedException disposedException)
                {
                    LogNotifier.Exception(null, disposedException, nameof(FindCurrent));
                }
                catch (Win32Exception win32Exception)
                {
                    LogNotifier.Exception(null, win32Exception, nameof(FindCurrent));
                }
                finally
                {
                    process.Dispose();
                }
            }

            return iuser;
        }

        /// <summary>
        /// Picks the owner of the explorer process in the first WTS session whose state is active.
        /// With no active session it returns null without enumerating any processes.
        /// </summary>
        [SupportedOSPlatform("windows")]
        public static InteractiveUser FindActive()
        {
            InteractiveUser iuser = null;
            var sesId = GetActiveConsoleSessionId();
            if (sesId == uint.MaxValue)
            {
                LogNotifier.Trace(null, "Active user not found.", null, nameof(FindActive));
                return null;
            }

            foreach (Process process in Process.GetProcessesByName("explorer"))
            {
                try
                {
                    // SessionId is an int and sesId a uint, so both widen to long for the
                    // comparison. Once iuser is set, later processes are only disposed.
                    if (iuser == null && process.SessionId == sesId)
                    {
                        iuser = new InteractiveUser(process);
                        LogNotifier.Trace(null, "Found User: " + iuser.Sid, null, nameof(FindActive));
                    }
                }
                catch (NullReferenceException refException)
                {
                    LogNotifier.Exception(null, refException, nameof(FindActive));
                }
                catch (ObjectDisposedException disposedException)
                {
                    LogNotifier.Exception(null, disposedException, nameof(FindActive));
                }
                catch (Win32Exception win32Exception)
                {
                    LogNotifier.Exception(null, win32Exception, nameof(FindActive));
                }
                finally
                {
                    process.Dispose();
                }
            }

            return iuser;
        }

        /// <summary>
        /// Takes the first explorer process returned, with no check on owner or session, so with
        /// several users signed in the result depends on enumeration order. It returns null when
        /// explorer is not running.
        /// </summary>
        public static InteractiveUser FindOne()
        {
            InteractiveUser iuser = null;

            Process[] targetProcesses = Process.GetProcessesByName("explorer");
            if (targetProcesses.Length >= 1)
            {
                // The identity is taken before the processes are disposed, because the constructor
                // reads it from the live Process.
                iuser = new InteractiveUser(targetProcesses[0]);

                foreach (Process process in targetProcesses)
                {
                    process.Dispose();
                }
            }
            return iuser;
        }

        /// <summary>
        /// Gives the identity's user SID as a string, or empty if there is none. Throws
        /// ObjectDisposedException after Dispose.
        /// </summary>
        public string Sid
        {
            get
            {
                ThrowIfDisposed();

                try
                {
                    return _identity.User.ToString();
                }
                catch (ObjectDisposedException) { }
                catch (NullReferenceException) { }

                return string.Empty;
            }
        }


        /// <summary>
        /// Returns the ID of the first session in state WTSActive. Returns uint.MaxValue if
        /// none is found or the enumeration throws.
        /// </summary>
        static uint GetActiveConsoleSessionId()
        {
            IntPtr wtsSessions = IntPtr.Zero;
            try
            {
                // Looking for the active Windows session
                IntPtr serverHandle = IntPtr.Zero;
                uint activeConsoleSessId = uint.MaxValue;
                int sessionCount = 0;
                // IntPtr.Zero selects the local server, 0 is the reserved argument and 1 is the
                // structure version. A zero return means enumeration failed, and the sentinel
                // stays.
                if (0 != NativeMethods.WTSEnumerateSessions(serverHandle, 0, 1, ref wtsSessions, ref sessionCount))
                {
                    int dataSize = Marshal.SizeOf(typeof(NativeMethods.WTS_SESSION_INFO));
                    IntPtr currentSession = wtsSessions;
                    // The buffer holds sessionCount WTS_SESSION_INFO structures back to back.
                    // Session i therefore starts i × dataSize bytes past wtsSessions, and the
                    // pointer advances by dataSize each step.
                    for (int i = 0; i < sessionCount; i++)
                    {
                        NativeMethods.WTS_SESSION_INFO si = (NativeMethods.WTS_SESSION_INFO)Marshal.PtrToStructure(currentSession, typeof(NativeMethods.WTS_SESSION_INFO));
                        if (si.State == WTS_CONNECTSTATE_CLASS.WTSActive)
                        {
                            activeConsoleSessId = si.SessionID;
                            break;
                        }
                        currentSession += dataSize;
                    }
                }
                // PtrToStructure has already copied SessionID into managed memory, so the finally
                // block can free the native buffer after the return value is fixed.
                return activeConsoleSessId;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (wtsSessions != IntPtr.Zero)
                {
                    NativeMethods.WTSFreeMemory(wtsSessions);
                }
            }
            return uint.MaxValue;
        }

        protected void ThrowIfDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("InteractiveUser");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IsDisposed takes the disposing flag, so only a call through Dispose() marks the instance
        /// disposed, and the identity is released only on that path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = disposing;

            if (disposing && _identity != null)
            {
                _identity.Dispose();
            }
        }
    }
}
