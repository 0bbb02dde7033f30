using System;
using System.IO;
using System.Net;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.LogFile;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Checks the remote check's input and uploads the result log to the Insight Service.
    /// </summary>
    public static class NetworkHelper
    {
        #region Methods
        /// <summary>
        /// "" when the remote VDA name is empty, a host name or an IPv4 address; else a message.
        /// </summary>
        public static string CheckMachineFormat()
        {
            string name = Variable.RemoteVDAName;
            if (string.IsNullOrEmpty(name) || Uri.CheckHostName(name) == UriHostNameType.Dns || Uri.CheckHostName(name) == UriHostNameType.IPv4)
            {
                return string.Empty;
            }
            return ResourceHelper.TranslateMessage("Input_BadFormat", name);
        }

        /// <summary>
        /// Whether the remote input is complete: name, user and password filled in, and the name
        /// well formed.
        /// </summary>
        public static bool IsCheckButtonEnabled()
        {
            return !string.IsNullOrEmpty(Variable.RemoteVDAName) && !string.IsNullOrEmpty(Variable.RemoteUserName)
                && !string.IsNullOrEmpty(Variable.InputPassword) && CheckMachineFormat().Length == 0;
        }

        /// <summary>
        /// The first fault of the remote input, the name not found in DNS last; "" when there is
        /// none.
        /// </summary>
        public static string RemoteInputCheckUI()
        {
            if (string.IsNullOrEmpty(Variable.RemoteVDAName))
            {
                return ResourceHelper.TranslateMessage("Input_NoName");
            }
            string formatError = CheckMachineFormat();
            if (formatError.Length > 0)
            {
                return formatError;
            }
            if (string.IsNullOrEmpty(Variable.RemoteUserName))
            {
                return ResourceHelper.TranslateMessage("Input_NoUser");
            }
            if (string.IsNullOrEmpty(Variable.RemotePassword))
            {
                return ResourceHelper.TranslateMessage("Input_NoPassword");
            }
            if (!IsNameResolved(Variable.RemoteVDAName))
            {
                return ResourceHelper.TranslateMessage("Input_NotFound", Variable.RemoteVDAName);
            }
            return string.Empty;
        }

        /// <summary>
        /// Whether the name resolves in DNS.
        /// </summary>
        public static bool IsNameResolved(string name)
        {
            try
            {
                return Dns.GetHostAddresses(name).Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the result log to Settings.xml's InsightServiceUrl. Failure, logged, when the
        /// file is missing or the service refuses it.
        /// </summary>
        public static UploadStatus UploadLogToCIS()
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.UploadData(XMLHelper.Run(XMLHelper.GetNodeText, "InsightServiceUrl", string.Empty), File.ReadAllBytes(Constant.UploadCISLogPath));
                }
                return UploadStatus.Success;
            }
            catch (Exception ex)
            {
                FileLog.Instance.Error(ResourceHelper.TranslateMessage("Hint_Exception", ex.Message));
                return UploadStatus.Failure;
            }
        }
        #endregion
    }
}
