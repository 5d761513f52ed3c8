/*
 * Looks up the SID of a cached user name in two registry stores under the 64-bit HKLM view. Each
 * Name2Sid entry under every LogonCache subkey is checked first by its IdentityName. Failing that,
 * the entry's SID opens the matching IdentityStore cache, whose subkeys are checked by UserName
 * and SAMName. The first match returns that SID. Blank input, missing keys, no match or an
 * exception give an empty string, and an exception is also logged.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Helper.Logging;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// Methods to convert the Username to SID
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class NameToSid
    {
        public static string Sid(string username)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                return string.Empty;
            }

            try
            {
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using RegistryKey logonCache = hklm.OpenSubKey("SOFTWARE\\Microsoft\\IdentityStore\\LogonCache", false);
                    if (logonCache == null)
                    {
                        return string.Empty;
                    }

                    string[] logonCacheSubkeyNames = logonCache.GetSubKeyNames();

                    if (logonCacheSubkeyNames == null)
                    {
                        return string.Empty;
                    }

                    // Each LogonCache subkey is tried in turn, and one without a Name2Sid child is
                    // skipped rather than ending the search.
                    foreach (var parentSubKey in logonCacheSubkeyNames)
                    {
                        if (string.IsNullOrEmpty(parentSubKey))
                        {
                            continue;
                        }

                        using (RegistryKey name2Sid = logonCache.OpenSubKey($"{parentSubKey}\\Name2Sid", false))
                        {
                            if (name2Sid == null)
                            {
                                continue;
                            }

                            string[] name2SidSubKeys = name2Sid.GetSubKeyNames();
                            if (name2SidSubKeys == null)
                            {
                                continue;
                            }

                            foreach (var childSubkey in name2SidSubKeys)
                            {
                                using (RegistryKey usernameKey = name2Sid.OpenSubKey(childSubkey, false))
                                {
                                    if (usernameKey == null)
                                    {
                                        continue;
                                    }

                                    // Missing values default to empty strings. A value that is not
                                    // a string becomes null through the as casts, and
                                    // string.Compare never reports null equal to a non-null
                                    // username.
                                    object identityName = usernameKey.GetValue("IdentityName", string.Empty);
                                    var sidOfCachedUsername = usernameKey.GetValue("Sid", string.Empty) as string;

                                    // The comparison uses the current culture and ignores case, so
                                    // "Name" and "NAME" match. On a match the Sid value is
                                    // returned at once, before the IdentityStore fallback is
                                    // tried.
                                    if (string.Compare(identityName as string, username, StringComparison.CurrentCultureIgnoreCase) == 0)
                                    {
                                        return sidOfCachedUsername;
                                    }

                                    // Fallback: the cached SID names a key under
                                    // IdentityStore\Cache, whose IdentityCache subkeys may record
                                    // the same account under another form of its name.
                                    if (!string.IsNullOrEmpty(sidOfCachedUsername))
                                    {
                                        using RegistryKey identityStoreCacheKey = hklm.OpenSubKey($"SOFTWARE\\Microsoft\\IdentityStore\\Cache\\{sidOfCachedUsername}\\IdentityCache", false);
                                        if (identityStoreCacheKey != null)
                                        {
                                            var subkeys = identityStoreCacheKey.GetSubKeyNames();

                                            if (subkeys == null)
                                            {
                                                // This continue moves on to the next Name2Sid entry,
                                                // not the next IdentityCache subkey.
                                                continue;
                                            }

                                            foreach (var subkey in subkeys)
                                            {
                                                using (RegistryKey loginId = identityStoreCacheKey.OpenSubKey(subkey, false))
                                                {
                                                    if (loginId != null)
                                                    {
                                                        var userNameValue = loginId.GetValue("UserName", string.Empty);
                                                        var samNameValue = loginId.GetValue("SAMName", string.Empty);
                                                        // Either the UserName or the SAMName value may
                                                        // match, using the same culture-aware,
                                                        // case-insensitive test as above.
                                                        if (string.Compare(userNameValue as string, username, StringComparison.CurrentCultureIgnoreCase) == 0 || string.Compare(samNameValue as string, username, StringComparison.CurrentCultureIgnoreCase) == 0)
                                                        {
                                                            return sidOfCachedUsername;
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
            }
            catch (Exception ex)
            {
                // Any exception, such as a registry access failure, is logged and ends the whole
                // search with an empty string.
                LogNotifier.Exception(null, ex, nameof(Sid));
                return string.Empty;
            }

            return string.Empty;
        }
    }
}
