using System;

using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Checks the remote check's input and uploads the result log to the Insight Service.
    /// </summary>
    public static class NetworkHelper
    {
        #region Methods
        public static string CheckMachineFormat()
        {
            throw new NotImplementedException();
        }

        public static bool IsCheckButtonEnabled()
        {
            throw new NotImplementedException();
        }

        public static string RemoteInputCheckUI()
        {
            throw new NotImplementedException();
        }

        public static UploadStatus UploadLogToCIS()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
