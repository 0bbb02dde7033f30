using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Remote;
using VDAAssistant.Backend.Utility;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.WorkFlow
{
    /// <summary>
    /// The registration and session launch check. It runs on a background thread and changes its
    /// state only under PropertyLock, where the check page reads it.
    /// </summary>
    public class RegistrationCheckProcess : ICheckProcess
    {
        #region Fields
        public static readonly string RegistrationGroup = ResourceHelper.TranslateMessage("Group_Registration");
        public static readonly string SessionGroup = ResourceHelper.TranslateMessage("Group_Session");
        private string[] controllers = new string[0];
        private int controllerPort = Constant.DefaultControllerPort;
        #endregion

        #region Constructors
        public RegistrationCheckProcess()
        {
            TotalCheckSteps = 4;
        }
        #endregion

        #region Properties
        public object PropertyLock { get; } = new object();
        public int TotalCheckSteps { get; private set; }
        public int FinishCheckStepsCount { get; internal set; }
        public int FailureCheckStepsCount { get; private set; }
        public ICheckStep CurrentCheckStep { get; internal set; }
        public IList<ICheckStep> VDARegistrationCheckSteps { get; } = new List<ICheckStep>();
        public IList<ICheckStep> SessionLaunchCheckSteps { get; } = new List<ICheckStep>();
        public IList<ICheckStep> FinishedCheckSteps { get; } = new List<ICheckStep>();
        public string CurrentProgressBarMessage { get; internal set; }
        public string Message { get; internal set; }
        public bool IsFinished { get; internal set; }
        public CheckStatus Result { get; internal set; }
        public bool CancelFlag { get; set; }
        public bool RemoteErrorFlag { get; internal set; }
        public bool RemoteCancelFlag { get; internal set; }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the four steps on a background thread.
        /// </summary>
        public void StartCheck()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Starts the check of Variable.RemoteVDAName on a background thread.
        /// </summary>
        public void StartRemoteCheck()
        {
            new Thread(() => RemoteRunHelper.Run(this)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Starts the result log afresh.
        /// </summary>
        internal static void StartResultLog()
        {
            Directory.CreateDirectory(Constant.LogFolderPath);
            File.WriteAllText(Constant.UploadCISLogPath, string.Empty);
        }

        /// <summary>
        /// The step list of a group. Called under PropertyLock.
        /// </summary>
        internal IList<ICheckStep> GroupSteps(string group)
        {
            return group == RegistrationGroup ? VDARegistrationCheckSteps : SessionLaunchCheckSteps;
        }

        /// <summary>
        /// Adds a finished step to FinishedCheckSteps, counts a failure and writes its result log
        /// line. Called under PropertyLock.
        /// </summary>
        internal void AddFinishedStep(CheckStep step)
        {
            FinishedCheckSteps.Add(step);
            if (step.Result == CheckStatus.Failed)
            {
                FailureCheckStepsCount++;
            }
            File.AppendAllText(Constant.UploadCISLogPath, step.ResultLine + Environment.NewLine);
        }

        /// <summary>
        /// Error when a step failed, else Warning when one warned, else Success. Called under
        /// PropertyLock.
        /// </summary>
        internal CheckStatus OverallResult()
        {
            if (FailureCheckStepsCount > 0)
            {
                return CheckStatus.Error;
            }
            return FinishedCheckSteps.Any(step => step.Result == CheckStatus.Warning) ? CheckStatus.Warning : CheckStatus.Success;
        }

        private void Run()
        {
            StartResultLog();
            bool completed = RunStep(RegistrationGroup, 1, CheckControllerList)
                && RunStep(RegistrationGroup, 2, CheckControllerCommunication)
                && RunStep(SessionGroup, 3, () => CheckPort(Constant.SessionPort, CheckStatus.Failed))
                && RunStep(SessionGroup, 4, () => CheckPort(Constant.SessionReliabilityPort, CheckStatus.Warning));
            lock (PropertyLock)
            {
                if (completed)
                {
                    Result = OverallResult();
                }
                IsFinished = true;
            }
        }

        /// <summary>
        /// Runs one step unless the check was cancelled; false when it was.
        /// </summary>
        private bool RunStep(string group, int stepNumber, Func<(CheckStatus, string)> check)
        {
            var step = new CheckStep(group, stepNumber) { Result = CheckStatus.Running };
            lock (PropertyLock)
            {
                if (CancelFlag)
                {
                    Result = CheckStatus.Cancel;
                    return false;
                }
                GroupSteps(group).Add(step);
                CurrentCheckStep = step;
            }
            (CheckStatus result, string message) = check();
            lock (PropertyLock)
            {
                step.Result = result;
                step.Message = message;
                step.IsFinished = true;
                FinishCheckStepsCount++;
                AddFinishedStep(step);
            }
            return true;
        }

        /// <summary>
        /// Step 1: the controllers in the VDA's registry key.
        /// </summary>
        private (CheckStatus, string) CheckControllerList()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constant.VDARegistryKey))
            {
                if (key == null)
                {
                    return (CheckStatus.Failed, ResourceHelper.TranslateMessage("Step1_NotInstalled", Constant.VDARegistryKey));
                }
                controllers = Convert.ToString(key.GetValue(Constant.ControllerListValue)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                controllerPort = Convert.ToInt32(key.GetValue(Constant.ControllerPortValue, Constant.DefaultControllerPort));
            }
            if (controllers.Length == 0)
            {
                return (CheckStatus.Failed, ResourceHelper.TranslateMessage("Step1_NoController", Constant.ControllerListValue));
            }
            return (CheckStatus.Ok, ResourceHelper.TranslateMessage("Step1_Ok", string.Join(", ", controllers)));
        }

        /// <summary>
        /// Step 2: every controller resolves in DNS and accepts a connection on its port.
        /// </summary>
        private (CheckStatus, string) CheckControllerCommunication()
        {
            if (controllers.Length == 0)
            {
                return (CheckStatus.Skipped, ResourceHelper.TranslateMessage("Step2_Skipped"));
            }
            string[] unreachable = controllers.Where(controller => !CanConnect(controller, controllerPort)).ToArray();
            if (unreachable.Length > 0)
            {
                return (CheckStatus.Failed, ResourceHelper.TranslateMessage("Step2_Failed", string.Join(", ", unreachable), controllerPort));
            }
            return (CheckStatus.Ok, ResourceHelper.TranslateMessage("Step2_Ok", controllerPort));
        }

        /// <summary>
        /// Steps 3 and 4: a session port on this machine; closedResult when it is closed.
        /// </summary>
        private (CheckStatus, string) CheckPort(int port, CheckStatus closedResult)
        {
            if (CanConnect("localhost", port))
            {
                return (CheckStatus.Ok, ResourceHelper.TranslateMessage("Port_Open", port));
            }
            return (closedResult, ResourceHelper.TranslateMessage("Port_Closed", port));
        }

        /// <summary>
        /// Whether the host resolves and accepts a TCP connection on the port within the timeout.
        /// </summary>
        private static bool CanConnect(string host, int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    return client.ConnectAsync(host, port).Wait(Constant.ConnectTimeout) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
