/*
 * Small argument checks: two extension methods that throw ArgumentNullException or
 * ArgumentException, and two plain null tests.
 */
using System;

namespace Torritix.Client.Framework.Helper
{
    public static class ValidationUtils
    {
        public static void ThrowIfArgumentNull(this object thisObject, string parameterName, string customMessage = null)
        {
            if (thisObject == null)
            {
                // A blank customMessage falls back to the text "<parameterName> cannot be null".
                if (string.IsNullOrWhiteSpace(customMessage))
                {
                    throw new ArgumentNullException(parameterName, parameterName + " cannot be null");
                }
                else
                {
                    throw new ArgumentNullException(parameterName, customMessage);
                }
            }
        }

        public static void ThrowIfNullOrEmptyString(this string str, string parameterName, string emptyStringMessage = null)
        {
            if (str == null)
            {
                throw new ArgumentNullException(parameterName, parameterName + " cannot be null");
            }

            // Null was handled above, so this catches empty and whitespace-only strings. The
            // ArgumentException carries only a message, not parameterName.
            if (string.IsNullOrWhiteSpace(str))
            {
                throw new ArgumentException(string.IsNullOrWhiteSpace(emptyStringMessage) ? parameterName + " cannot be empty" : emptyStringMessage);
            }
        }

        public static bool IsNotNull(object obj)
        {
            return obj != null;
        }

        public static bool IsNull(object obj)
        {
            return obj == null;
        }

    }
}
