namespace Torritix.Client.Framework.Helper
{
    /// <summary>
    /// Plugin state.
    /// </summary>
    public enum PluginState
    {
        /// <summary>
        /// Starting
        /// </summary>
        Starting = 0,

        /// <summary>
        /// Running
        /// </summary>
        Running = 1,

        /// <summary>
        /// Waiting
        /// </summary>
        Waiting = 2,

        /// <summary>
        /// Paused
        /// </summary>
        Paused = 3,

        /// <summary>
        /// Is busy doing something.
        /// </summary>
        Busy = 4,

        /// <summary>
        /// Stopping
        /// </summary>
        Stopping = 5,

        /// <summary>
        /// Stopped
        /// </summary>
        Stopped = 6
    }
}
