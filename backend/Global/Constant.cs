using System;
using System.IO;

namespace VDAAssistant.Backend.Global
{
    /// <summary>
    /// Paths beside the program, and the VDA's registry names and ports that the check reads.
    /// </summary>
    public static class Constant
    {
        #region Paths
        public static readonly string LogFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        public static readonly string LogFilePath = Path.Combine(LogFolderPath, "VDAAssistant.log");

        /// <summary>
        /// The result log: one line a finished step, uploaded to the Insight Service.
        /// </summary>
        public static readonly string UploadCISLogPath = Path.Combine(LogFolderPath, "Result.log");

        public static readonly string SettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.xml");

        public static readonly string ProgramPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VDAAssistant.exe");
        #endregion

        #region Registry and ports
        public const string VDARegistryKey = @"SOFTWARE\Obrotro\VirtualDesktopAgent";

        public const string ControllerListValue = "ListOfDDCs";

        public const string ControllerPortValue = "ControllerRegistrarPort";

        public const int DefaultControllerPort = 80;

        public const int SessionPort = 1494;

        public const int SessionReliabilityPort = 2598;

        /// <summary>
        /// How long a TCP connection may take, in milliseconds.
        /// </summary>
        public const int ConnectTimeout = 3000;
        #endregion
    }
}
