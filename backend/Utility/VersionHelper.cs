using System;
using System.Net;

using VDAAssistant.Backend.LogFile;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Asks Settings.xml's VersionUrl for the newest version, as plain text.
    /// </summary>
    public class VersionHelper : IVersion
    {
        #region Properties
        public bool IsFinished { get; private set; }

        /// <summary>
        /// False only when the served version is newer than this one.
        /// </summary>
        public bool Result { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Compares the served version with this one; an error is logged and leaves Result true.
        /// IsFinished is set last.
        /// </summary>
        public void Check()
        {
            Result = true;
            try
            {
                using (var client = new WebClient())
                {
                    var newest = new Version(client.DownloadString(XMLHelper.Run(XMLHelper.GetNodeText, "VersionUrl", string.Empty)).Trim());
                    Result = newest <= GetType().Assembly.GetName().Version;
                }
            }
            catch (Exception ex)
            {
                FileLog.Instance.Error(ResourceHelper.TranslateMessage("Hint_Exception", ex.Message));
            }
            IsFinished = true;
        }
        #endregion
    }
}
