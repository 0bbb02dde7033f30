namespace VDAAssistant.Backend.Global
{
    /// <summary>
    /// The check options shared by the pages, the command line and the check process.
    /// </summary>
    public static class Variable
    {
        #region Properties
        public static bool RemoteCheckEnabled { get; set; }

        public static bool LocalCheckEnabled { get; set; } = true;

        public static bool StartCheckEnabled { get; set; }

        public static bool UploadCISEnabled { get; set; }

        public static string RemoteVDAName { get; set; }

        public static string RemoteUserName { get; set; }

        /// <summary>
        /// The password taken from InputPassword when a check starts.
        /// </summary>
        public static string RemotePassword { get; set; }

        /// <summary>
        /// What the password box holds now.
        /// </summary>
        public static string InputPassword { get; set; }
        #endregion
    }
}
