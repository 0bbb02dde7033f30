using System;
using System.IO;

using VDAAssistant.Backend.Global;

namespace VDAAssistant.Backend.LogFile
{
    /// <summary>
    /// The program's log file in the Log folder.
    /// </summary>
    public class FileLog
    {
        #region Properties
        public static FileLog Instance { get; } = new FileLog();
        #endregion

        #region Methods
        /// <summary>
        /// Appends a timed line; a log that can't be written is left alone.
        /// </summary>
        public void Error(string text)
        {
            try
            {
                lock (this)
                {
                    Directory.CreateDirectory(Constant.LogFolderPath);
                    File.AppendAllText(Constant.LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} ERROR {1}{2}", DateTime.Now, text, Environment.NewLine));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
