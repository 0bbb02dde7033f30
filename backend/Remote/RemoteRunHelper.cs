namespace VDAAssistant.Backend.Remote
{
    /// <summary>
    /// Runs the check on a remote VDA.
    /// </summary>
    public static class RemoteRunHelper
    {
        #region Fields
        /// <summary>
        /// The remote check's phases: connecting, running the check there, collecting its results.
        /// </summary>
        public const int StepCount = 3;
        #endregion
    }
}
