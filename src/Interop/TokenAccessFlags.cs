namespace Torritix.Client.Framework.Helper.Interop
{
    using System;

    /// <summary> Defines the token access rights defined by ntsecapi.h
    /// Identifies a token as referring to a local client security context. This list is in addition to the access rights accepted by the CreateFile function. 
    /// SECURITY DELEGATION. NORMAL impersonation will let the impersonated client pass the access checks as the process specified in the call, 
    /// but will not allow it to connect to remote computers. Delegation level is needed. 
    /// </summary>
    [Flags]
    public enum TokenAccessFlags : uint
    {
        /// <summary> TOKEN_ASSIGN_PRIMARY: The right to assign the primary token of a process. Required to assign the primary token of a process </summary>
        TokenAssignPrimary = 0x0001,

        /// <summary> TOKEN_DUPLICATE: The right to duplicate an access token. </summary>
        TokenDuplicate = 0x0002,

        /// <summary>	TOKEN_IMPERSONATE: The right to attach an impersonation access token to a process. Required to attach an impersonation access token to a process. </summary>
        TokenImpersonate = 0x0004,

        /// <summary> TOKEN_QUERY: The right to query an access token. Required to query an access token</summary>
        TokenQuery = 0x0008,

        /// <summary> TOKEN_QUERY_SOURCE: The right to query the source of an access token</summary>
        TokenQuerySource = 0x0010,

        /// <summary> TOKEN_ADJUST_PRIVILEGES: The right to enable or disable the privileges in an access token.	Required to enable or disable the privileges in an access token</summary>
        TokenAdjustPrivileges = 0x0020,

        /// <summary> TOKEN_ADJUST_GROUPS: The right to adjust the attributes of the groups in an access token. Required to adjust the attributes of the groups in an access token</summary>
        TokenAdjustGroups = 0x0040,

        /// <summary> 	TOKEN_ADJUST_DEFAULT: The right to change the default owner, primary group, or DACL of an access token.
        /// Required to change the default owner, primary group, or DACL of an access token</summary>
        TokenAdjustDefault = 0x0080,

        /// <summary> 	TOKEN_ADJUST_SESSIONID: The right to adjust the session ID of an access token. The SE_TCB_NAME privilege is required to adjust the session ID of an access token.</summary>
        TokenAdjustSessionid = 0x0100,

        /// <summary>TOKEN_READ: Combines STANDARD_RIGHTS_READ and TOKEN_QUERY</summary>
        TokenRead = (uint)RightsFlags.StandardRightsRead | TokenQuery,

        /// <summary>TOKEN_ALL_ACCESS: Combines all possible access rights for a token</summary>
        TokenAllAccess = (uint)RightsFlags.StandardRightsRequired | TokenAssignPrimary | TokenDuplicate | TokenImpersonate | TokenQuery | TokenQuerySource | TokenAdjustPrivileges | TokenAdjustGroups | TokenAdjustDefault | TokenAdjustSessionid,
    }
}
