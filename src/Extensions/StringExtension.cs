namespace Torritix.Client.Framework.Helper.Extensions
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using Microsoft.Win32;

    /// <summary>
    /// The String class extensions.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Converts strings to camelCase form.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>camelCased string to the caller.</returns>
        public static string ToCamelCase(this string str)
        {
            if (!string.IsNullOrEmpty(str) && str.Length > 0)
            {
                TextInfo textInfo = new CultureInfo("en-us", true).TextInfo;
                // Title-casing the lowered text capitalises each word before underscores and
                // spaces are removed, e.g. "MY_value name" becomes "MyValueName".
                string strName = textInfo.ToTitleCase(str.ToLower()).Replace("_", string.Empty).Replace(" ", string.Empty);
                // The first character is then lowered, e.g. "MyValueName" becomes "myValueName"; a
                // string made only of underscores or spaces ends up empty here and is returned so.
                return strName.Length == 0 ? strName : strName[0].ToString().ToLowerInvariant() + strName.Remove(0, 1);
            }

            return str;
        }

        /// <summary>
        /// Parse the hive & path from registry path.
        /// </summary>
        /// <param name="path"> The path. <path> string. </path></param>
        /// <param name="baseHive">  The base hive to host. </param>
        /// <returns>
        /// Path to host.
        /// </returns>
        public static string ParseRegistryPath(this string path, ref Microsoft.Win32.RegistryHive baseHive)
        {
            // Null, empty and whitespace-only paths are rejected by this check.
            ValidationUtils.ThrowIfNullOrEmptyString(path, nameof(path), null);
            string hostPath = string.Empty;

            if (!string.IsNullOrWhiteSpace(path))
            {
                // Only the first backslash splits hive from subkey, e.g. "HKLM\Software\X" gives
                // hive "HKLM" and "Software\X".
                int i = path.IndexOf("\\", System.StringComparison.InvariantCulture);
                if (i != -1)
                {
                    string realHive = path.Substring(0, i);
                    hostPath = path.Substring(i + 1);
                    // An unrecognised hive prefix still returns the subkey but leaves baseHive at
                    // the value the caller passed in.
                    if (0 == string.Compare(realHive, "hklm", StringComparison.CurrentCultureIgnoreCase) ||
                         0 == string.Compare(realHive, "HKEY_LOCAL_MACHINE", StringComparison.CurrentCultureIgnoreCase))
                    {
                        baseHive = Microsoft.Win32.RegistryHive.LocalMachine;
                    }
                    else if (0 == string.Compare(realHive, "hkcu", StringComparison.CurrentCultureIgnoreCase) ||
                        0 == string.Compare(realHive, "HKEY_CURRENT_USER", StringComparison.CurrentCultureIgnoreCase))
                    {
                        baseHive = Microsoft.Win32.RegistryHive.CurrentUser;
                    }
                    else if (0 == string.Compare(realHive, "hku", StringComparison.CurrentCultureIgnoreCase) ||
                        0 == string.Compare(realHive, "HKEY_USERS", StringComparison.CurrentCultureIgnoreCase))
                    {
                        baseHive = Microsoft.Win32.RegistryHive.Users;
                    }
                    else if (0 == string.Compare(realHive, "hkcr", StringComparison.CurrentCultureIgnoreCase) ||
                        0 == string.Compare(realHive, "HKEY_CLASSES_ROOT", StringComparison.CurrentCultureIgnoreCase))
                    {
                        baseHive = Microsoft.Win32.RegistryHive.ClassesRoot;
                    }
                }
            }

            // A path with no backslash returns an empty string and baseHive is left unchanged.
            return hostPath;
        }

        /// <summary>
        /// Converts the array of bytes to hex string.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <returns>The string in hex format.</returns>
        public static string BytesToHexString(byte[] bytes)
        {
            var hexStringVal = BitConverter.ToString(bytes);
            // BitConverter separates bytes with dashes, so "21-F6" becomes "21F6"; letters come
            // out upper case.
            return hexStringVal.Replace("-", string.Empty);
        }

        /// <summary>
        /// Converts two character hex to Byte.
        /// e.g. From 21F6 to 0x21 and 0xF6.
        /// </summary>
        /// <param name="hex">The string.</param>
        /// <returns>Byte array.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the object is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the string passed is not even digits.</exception>
        public static byte[] HexStringToBytes(this string hex)
        {
            if (hex == null)
            {
                throw new ArgumentNullException("Object is null");
            }

            // An odd length can't be split into byte pairs, so it is rejected before parsing
            // begins.
            if (hex.Length % 2 == 1)
            {
                throw new ArgumentException("Hex string must have an even number of digits");
            }

            // Each even index starts a two-digit pair, so "21F6" yields 0x21 and 0xF6; a non-hex
            // pair makes Convert.ToByte throw.
            return Enumerable.Range(0, hex.Length)
             .Where(x => x % 2 == 0)
             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
             .ToArray();
        }

        /// <summary>
        /// Convert plain text string to Securestring.
        /// </summary>
        /// <param name="source">The source string.</param>
        /// <returns>Securestring string.</returns>
        /// <exception cref="ArgumentNullException">Thrown for null.</exception>
        public static SecureString ConvertToSecureString(this string source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("Object reference is null.");
            }

            unsafe
            {
                // Pinning gives SecureString a stable pointer to copy from; the source string
                // itself stays in managed memory.
                fixed (char* value = source)
                {
                    SecureString securePassword = new SecureString(value, source.Length);
                    // The result is read-only so callers can't append to or change the secret.
                    securePassword.MakeReadOnly();
                    return securePassword;
                }
            }
        }

        /// <summary>
        /// Convert SecureString to plain string.
        /// </summary>
        /// <param name="secureString">SecureString object.</param>
        /// <returns>Unsecure string.</returns>
        /// <exception cref="ArgumentNullException">Thrown for null.</exception>
        public static string ConvertToUnsecureString(this SecureString secureString)
        {
            if (secureString == null)
            {
                throw new ArgumentNullException("securePassword");
            }

            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                // This runs even when the conversion throws; a zero pointer is passed through
                // unchanged when allocation never happened.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        /// <summary>
        /// Checks if two SecureString objects are equal.
        /// </summary>
        /// <param name="secureString1">SecureString object 1.</param>
        /// <param name="secureString2">SecureString object 2.</param>
        /// <returns>True or false.</returns>
        /// <exception cref="ArgumentNullException">Thrown for null.</exception>
        public static bool IsSecureStringsEqual(this SecureString secureString1, SecureString secureString2)
        {
            if (secureString1 == null)
            {
                throw new ArgumentNullException(nameof(secureString1));
            }

            if (secureString2 == null)
            {
                return false;
            }

            if (secureString1.Length != secureString2.Length)
            {
                return false;
            }

            // Two empty strings are equal without any unmanaged copy being made.
            if (secureString1.Length == 0 && secureString2.Length == 0)
            {
                return true;
            }

            IntPtr unmanagedString1 = IntPtr.Zero;
            IntPtr unmanagedString2 = IntPtr.Zero;
            try
            {
                unmanagedString1 = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(secureString1);
                unmanagedString2 = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(secureString2);
                // A BSTR stores its byte length in the four bytes before the pointer, so the loop
                // compares bytes, not characters, e.g. 3 chars gives 6.
                int len1 = System.Runtime.InteropServices.Marshal.ReadInt32(unmanagedString1, -4);
                int len2 = System.Runtime.InteropServices.Marshal.ReadInt32(unmanagedString2, -4);
                if (len1 == len2)
                {
                    for (int i = 0; i < len1; ++i)
                    {
                        byte b1 = System.Runtime.InteropServices.Marshal.ReadByte(unmanagedString1, i);
                        // Each byte is zeroed in the unmanaged copy once it has been read, so less
                        // plaintext stays in memory before the copies are freed.
                        System.Runtime.InteropServices.Marshal.WriteByte(unmanagedString1, i, 0);
                        byte b2 = System.Runtime.InteropServices.Marshal.ReadByte(unmanagedString2, i);
                        System.Runtime.InteropServices.Marshal.WriteByte(unmanagedString2, i, 0);
                        // The comparison returns at the first differing byte, so how long it runs
                        // depends on where the strings differ.
                        if (b1 != b2)
                        {
                            b1 = 0;
                            b2 = 0;
                            return false;
                        }
                        else
                        {
                            b1 = 0;
                            b2 = 0;
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            finally
            {
                if (unmanagedString1 != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(unmanagedString1);
                }

                if (unmanagedString2 != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(unmanagedString2);
                }
            }
        }
    }
}
