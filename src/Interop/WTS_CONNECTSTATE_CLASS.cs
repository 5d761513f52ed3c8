namespace Torritix.Client.Framework.Helper.Interop
{
    /// <summary>
    /// Defines possible states of a session.
    /// </summary>
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    public enum WTS_CONNECTSTATE_CLASS
    {
        /// <summary>
        /// A user is logged on to the session.
        /// </summary>
        WTSActive,

        /// <summary>
        /// A client is maintaining a connection to the session.
        /// </summary>
        WTSConnected,

        /// <summary>
        /// The session is in the process of connecting to a client.
        /// </summary>
        WTSConnectQuery,

        /// <summary>
        /// This session is a shadow session.
        /// </summary>
        WTSShadow,

        /// <summary>
        /// The session is active, but the client has returned to the select a session dialog box on the client, ready to connect to another session.
        /// </summary>
        WTSDisconnected,

        /// <summary>
        /// This session is waiting for a client to connect.
        /// </summary>
        WTSIdle,

        /// <summary>
        /// This session is listening for connections.
        /// </summary>
        WTSListen,

        /// <summary>
        /// The session is being reset.
        /// </summary>
        WTSReset,

        /// <summary>
        /// The session is down due to an error.
        /// </summary>
        WTSDown,

        /// <summary>
        /// The session is initializing.
        /// </summary>
        WTSInit,
    }
}
