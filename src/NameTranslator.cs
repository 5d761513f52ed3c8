using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Torritix.Client.Framework.Helper.Interop;
using Torritix.Client.Framework.Helper.Logging;

namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// Class to translate UPN to Distinguished names
    /// </summary>
    public static class NameTranslator
    {
        /// <summary>
        /// The values match the Win32 EXTENDED_NAME_FORMAT enumeration that TranslateName takes.
        /// </summary>
        private enum ExtendedNameFormat
        {
            NameUnknown = 0,
            NameFullyQualifiedDn = 1,
            NameSamCompatible = 2,
            NameDisplay = 3,
            NameUniqueId = 6,
            NameCanonical = 7,
            NameUserPrincipal = 8,
            NameCanonicalEx = 9,
            NameServicePrincipal = 10,
            NameDnsDomain = 12
        }

        [ExcludeFromCodeCoverage]
        public static string ToDistinguishName(string upnName)
        {
            if (string.IsNullOrEmpty(upnName))
            {
                return string.Empty;
            }

            try
            {
                // The builder's 1024-character capacity is passed as the buffer size, which the
                // native call reads and may update.
                var result = new StringBuilder(1024);
                uint userNameSize = (uint)result.Capacity;


                if (TranslateName(upnName, (int)ExtendedNameFormat.NameUserPrincipal, (int)ExtendedNameFormat.NameFullyQualifiedDn, result, ref userNameSize))
                {
                    if (!string.IsNullOrWhiteSpace(result.ToString()))
                    {
                        return result.ToString();
                    }
                }

                string userName;
                // A UPN splits at its '@', so a dot in the user part stays in the user name.
                int separatorIndex = upnName.Contains("@") ? upnName.IndexOf('@') : upnName.IndexOf('.');

                string tld = string.Empty;

                // A separator at index 0, or no separator at all, leaves the whole input as the
                // user and tld empty. The two-argument overload then throws for the blank domain,
                // and the catch below turns that into an empty result.
                if (separatorIndex > 0)
                {
                    userName = upnName.Substring(0, separatorIndex);
                    tld = upnName.Substring(separatorIndex + 1);
                }
                else
                {
                    userName = upnName;
                }

                return ToDistinguishName(userName, tld);
            }
            catch (Exception ex)
            {
                LogNotifier.Exception(null,ex,"ToDistinguishName");
                return string.Empty;
            }
        }

        [ExcludeFromCodeCoverage]
        public static string ToDistinguishName(string user, string domain)
        {
            if (string.IsNullOrWhiteSpace(user))
            {
                throw new ArgumentNullException(nameof(user));
            }

            if (string.IsNullOrWhiteSpace(domain))
            {
                throw new ArgumentNullException(nameof(domain));
            }

            var result = new StringBuilder(1024);
            uint userNameSize = (uint)result.Capacity;

            // The SAM-compatible form is the upper-cased domain, a backslash, then the user.
            if (TranslateName(domain.ToUpperInvariant() + "\\" + user, (int)ExtendedNameFormat.NameSamCompatible, (int)ExtendedNameFormat.NameFullyQualifiedDn, result, ref userNameSize))
            {
                if (!string.IsNullOrWhiteSpace(result.ToString()))
                {
                    return result.ToString();
                }
            }

            // Fallback example: user u with domain a.b yields CN=u,DC=A,DC=B, since each dot in
            // the domain starts a new DC component.
            result.AppendFormat("CN={0}", user);

            if (!string.IsNullOrWhiteSpace(domain))
            {
                result.Append(",DC=" + domain.ToUpperInvariant().Replace(".", ",DC="));
            }

            return result.ToString();
        }

        /// <summary>
        /// Wraps the P/Invoke so that a nonzero native return reads as true.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static bool TranslateName(string accountName, int nameFormat, int desiredFormat, StringBuilder translatedName, ref uint userNameSize)
        {
            return NativeMethods.TranslateName(accountName, nameFormat, desiredFormat, translatedName, ref userNameSize) != 0;
        }
    }
}
