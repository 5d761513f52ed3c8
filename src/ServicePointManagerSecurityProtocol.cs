/*
 * Keeps a cached set of allowed protocols in _current and pushes it into
 * ServicePointManager.SecurityProtocol before every read and after every write. Changes made to
 * that global elsewhere are therefore overwritten at the next call. Add and Set drop SSL 3, TLS
 * 1.0 and TLS 1.1 from their input, and an input left empty changes nothing. All members take one
 * lock, and because Monitor locks are re-entrant, the Current property works inside the other
 * locked methods.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace Torritix.Client.Framework.Helper
{
    public static class ServicePointManagerSecurityProtocol
    {
        public static SecurityProtocolType Current
        {
            get
            {
                lock (_syncObj)
                {
                    Resync();
                    return _current;
                }
            }
            private set
            {
                lock (_syncObj)
                {
                    _current = value;
                    Resync();
                }
            }
        }

        public static void UseDefault(bool keepExisting = true)
        {
            lock (_syncObj)
            {
                Resync();

                // Example: with Current set to Tls13, keepExisting gives Tls12|Tls13, while false
                // gives Tls12 alone.
                SecurityProtocolType value = DefaultApprovedList;
                if (keepExisting)
                {
                    value |= Current;
                }

                Current = value;
            }
        }

        public static void Add(SecurityProtocolType protocols, bool throwOnError = false)
        {
            lock (_syncObj)
            {
                Resync();

                protocols = Filter(protocols);
                // Example: Add(Tls11) filters down to nothing, so Current stays as it is, and only
                // throwOnError leads to an exception.
                if (protocols != SecurityProtocolNone)
                {
                    Current |= protocols;
                }
                else if (throwOnError)
                {
                    throw new InvalidEnumArgumentException(message: $"Missing security protocol enumeration value. (protocols: {protocols})");
                }
            }
        }

        public static void Remove(SecurityProtocolType protocols, bool throwOnError = false)
        {
            lock (_syncObj)
            {
                Resync();

                // Removal is not filtered. If it would leave nothing, Current is kept, so at least
                // one protocol stays enabled.
                var newValue = Current & ~protocols;
                if (newValue != SecurityProtocolNone)
                {
                    Current = newValue;
                }
                else if (throwOnError)
                {
                    throw new InvalidOperationException($"Removing security protocols {protocols} from current applicable protocols {Current} results in no security.)");
                }
            }
        }

        public static void Set(SecurityProtocolType protocols, bool throwOnError = false)
        {
            lock (_syncObj)
            {
                Resync();

                protocols = Filter(protocols);
                if (protocols != SecurityProtocolNone)
                {
                    Current = protocols;
                }
                else if (throwOnError)
                {
                    throw new InvalidEnumArgumentException(message: $"Invalid security protocol enumeration value (protocols: {protocols})");
                }
            }
        }

        public static bool HasNewer(SecurityProtocolType protocols)
        {
            lock (_syncObj)
            {
                Resync();

                if (protocols == SecurityProtocolNone)
                {
                    return false;
                }

                var result = false;
                // Enum values come back sorted by value, and the loop scans from highest to
                // lowest, stopping at the first value set in either protocols or Current. The
                // result is true only if that highest value is in protocols but not enabled.
                // Example: Current Tls12 with protocols Tls13 gives true. Protocols Tls12 with
                // Current Tls12|Tls13 gives false, because Tls13 is reached first.
                var allValues = (SecurityProtocolType[])Enum.GetValues(typeof(SecurityProtocolType));
                var currentProtocols = Current;
                for (var i = allValues.Length - 1; i >= 0; i--)
                {
                    var protocol = allValues[i];
                    var isProtocolTarget = protocols.HasFlag(protocol);
                    var isCurrentEnabled = currentProtocols.HasFlag(protocol);
                    if (isProtocolTarget)
                    {
                        result = !isCurrentEnabled;
                        break;
                    }
                    if (isCurrentEnabled)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }
        }

        public static void Reset(SecurityProtocolType protocols)
        {
            lock (_syncObj)
            {
                // The cache gets the filtered value, or Tls12 when filtering empties it.
                // ServicePointManager receives protocols unchanged until the next call resyncs it
                // from the cache.
                _current = FilterOrDefault(protocols);
                ServicePointManager.SecurityProtocol = protocols;
            }
        }

        private static SecurityProtocolType Filter(SecurityProtocolType protocols)
        {
            // Removes exactly the protocols listed in DefaultRestrictedList.
            return protocols & ~(SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11);
        }

        private static SecurityProtocolType FilterOrDefault(SecurityProtocolType protocols)
        {
            protocols = Filter(protocols);
            if (protocols == SecurityProtocolNone)
            {
                protocols = DefaultApprovedList;
            }

            return protocols;
        }

        private static void Resync()
        {
            ServicePointManager.SecurityProtocol = _current;
        }
    
        private const SecurityProtocolType SecurityProtocolNone = (SecurityProtocolType)0;

        public const SecurityProtocolType DefaultApprovedList = SecurityProtocolType.Tls12;
        public const SecurityProtocolType DefaultRestrictedList = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11;

        /// <summary>
        /// Initialised once from the process-wide setting, filtered, so the class starts from
        /// whatever was configured before its first use.
        /// </summary>
        private static SecurityProtocolType _current = FilterOrDefault(ServicePointManager.SecurityProtocol);
        private static readonly object _syncObj = new object();
    }
}
