namespace Torritix.Client.Framework.Helper.Interop
{
    /// <summary>
    /// Impersonation level flags.
    /// </summary>
    public enum ImpersonationLevel : uint
    {
        /// <summary>
        /// Specifies that the server process cannot obtain identification information about the client, and it cannot impersonate the client. It is defined with no value given, and thus, by ANSI C rules, defaults to a value of zero.
        /// </summary>
        SecurityAnonymous = 0,

        /// <summary>
        /// Specifies that the process can obtain information about the client, such as security identifiers and privileges, but it cannot impersonate the client. This is useful for servers that export their own objects, for example, database products that export tables and views.
        ///  Using the retrieved client-security information, the server can make access-validation decisions without being able to use other services that are using the client's security context.
        /// </summary>
        SecurityIdentification,

        /// <summary>
        /// Specifies that the server process can impersonate the client's security context on its local system. The server cannot impersonate the client on remote systems.
        /// </summary>
        SecurityImpersonation,

        /// <summary>
        /// Specifies that the server process can impersonate the client's security context on remote systems.
        /// NOTE: Windows NT:  This impersonation level is not supported.
        /// </summary>
        SecurityDelegation
    }
}
