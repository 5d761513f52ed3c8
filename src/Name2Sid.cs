/*
 * Finds a user's SID by name by reading the identity store caches in the 64-bit view of
 * HKEY_LOCAL_MACHINE. For each producer subkey of LogonCache it walks the Name2Sid entries and
 * returns the entry's Sid when its IdentityName matches. Failing that, it opens the IdentityCache
 * for that entry's SID and returns the SID if any cached user's UserName or SAMName matches. The
 * first match in enumeration order wins; no match, bad input or an exception gives an empty
 * string. The class is static and keeps no state between calls, so no call order is required.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using Torritix.Client.Framework.Helper.Logging;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    ///  Helper to get user sid from name.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Name2Sid
    {
        /// <summary>
        /// Get user sid via cached username and sid from the identity store logon cache registry.
        /// </summary>
        /// <param name="username">username</param>
        /// <returns>converted user sid</returns>
        public static string Sid(string username)
        {
            // Null, empty or whitespace-only names return empty before the registry is touched.
            if (string.IsNullOrWhiteSpace(username))
            {
                return string.Empty;
            }

            try
            {
                // The 64-bit view is requested explicitly so a 32-bit process reads the same keys
                // as a 64-bit one instead of the redirected WOW6432Node branch.
                using (var users = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    //SOFTWARE\Microsoft\IdentityStore\LogonCache
                    using var logonCache = users.OpenSubKey(@"SOFTWARE\Microsoft\IdentityStore\LogonCache", false);
                    // A missing LogonCache key is treated as "not found", not as an error.
                    if (logonCache == null)
                    {
                        return string.Empty;
                    }

                    var producerKeys = logonCache.GetSubKeyNames();
                    if (producerKeys == null)
                    {
                        return string.Empty;
                    }

                    // Producers are tried in the order the registry enumerates them, and the first
                    // match in any of them ends the search.
                    foreach (var key in producerKeys)
                    {
                        if (string.IsNullOrEmpty(key))
                        {
                            continue;
                        }

                        // The path is relative to LogonCache, so producer "X" opens
                        // LogonCache\X\Name2Sid; producers without that subkey are skipped.
                        using (var consumerKeys = logonCache.OpenSubKey($@"{key}\Name2Sid", false))
                        {
                            if (consumerKeys == null)
                            {
                                continue;
                            }

                            var consumerSubKeys = consumerKeys.GetSubKeyNames();
                            if (consumerSubKeys == null)
                            {
                                continue;
                            }

                            foreach (var ck in consumerSubKeys)
                            {
                                using (var consumer = consumerKeys.OpenSubKey(ck, false))
                                {
                                    if (consumer == null)
                                    {
                                        continue;
                                    }

                                    // Missing values default to an empty string, which never
                                    // equals the non-blank username checked earlier.
                                    var identityName = consumer.GetValue("IdentityName", string.Empty);
                                    var sid = consumer.GetValue("Sid", string.Empty) as string;

                                    // The comparison ignores case, so an IdentityName of "Alice"
                                    // matches the input "alice".
                                    if (string.Compare(identityName as string, username, true) == 0)
                                    {
                                        return sid;
                                    }

                                    // if not found, try to get user principle name from user cached info.
                                    if (!string.IsNullOrEmpty(sid))
                                    {
                                        // SOFTWARE\Microsoft\IdentityStore\Cache\{user_name_sid}\IdentityCache\
                                        using (var cachedUsers = users.OpenSubKey(
                                            $@"SOFTWARE\Microsoft\IdentityStore\Cache\{sid}\IdentityCache",
                                            false))
                                        {
                                            // This continue and the ones below inside this block
                                            // move on to the next Name2Sid entry, since it is the
                                            // innermost enclosing loop.
                                            if (cachedUsers == null)
                                            {
                                                continue;
                                            }

                                            var user = cachedUsers.GetSubKeyNames();
                                            if (user == null)
                                            {
                                                continue;
                                            }

                                            // Any cached user entry under this SID can confirm the
                                            // match; the SID returned is the one read from the
                                            // Name2Sid entry, not a value from this cache.
                                            foreach (var u in user)
                                            {
                                                using (var cachedUser = cachedUsers.OpenSubKey(u, false))
                                                {
                                                    if (cachedUser == null)
                                                    {
                                                        continue;
                                                    }

                                                    var userName = cachedUser.GetValue("UserName", string.Empty);
                                                    var samName = cachedUser.GetValue("SAMName", string.Empty);

                                                    // Either name form may match case-insensitively, for
                                                    // example a SAMName of "bob" for the input "BOB".
                                                    if (string.Compare(userName as string, username, true) == 0
                                                        || string.Compare(samName as string, username, true) == 0)
                                                    {
                                                        return sid;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and return the same empty string as "not found", so the
                // exception text is never taken for a SID.
                LogNotifier.Exception(null, ex, nameof(Sid));
                return string.Empty;
            }

            // Reached only after every producer and entry has been checked without a match.
            return string.Empty;
        }
    }
}
